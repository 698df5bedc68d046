/*
 * Checks consumer credentials. Exists is true only when a row has both the given id and the given
 * secret, and the check runs as one database query.
 */
using API_Access_Control.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace API_Access_Control.Services;

public class ConsommateurService {
    private readonly CloudJwtContext _context;

    public ConsommateurService(CloudJwtContext context) {
        this._context = context;
    }

    public bool Exists(int callerId, string callerSecret) {
        return _context.Consommateurs.Any(c => c.ConsommateurPk.Equals(callerId) && c.ClefSecrete.Equals(callerSecret));
    }
}
