using API_Access_Control.Models.Entities;

namespace API_Access_Control.Services;

public class ConsommateurService
{
    public bool Exists(int callerId, string callerSecret)
    {
        using var context = new CloudJwtContext();
        
        var exists = context.Consommateurs.Any(consommateur => consommateur.ConsommateurPk == callerId && consommateur.ClefSecrete == callerSecret);

        return exists;
    }

}
