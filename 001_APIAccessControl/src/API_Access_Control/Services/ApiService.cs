using API_Access_Control.Models.Entities;

namespace API_Access_Control.Services;

public class ApiService
{
    public bool Exists(int apiId, string apiSecret)
    {
        using var context = new CloudJwtContext();
        
        bool exists = context.Apis.Any(api => api.ApiPk == apiId && api.ClefSecrete == apiSecret);

        return exists;
    }
}
