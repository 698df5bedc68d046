using API_Access_Control.Models.Requests;
using API_Access_Control.Models.Responses;
using API_Access_Control.Models.Responses.Errors;
using API_Access_Control.Services;
using API_Access_Control.Models.Entities;
namespace API_Access_Control.Handlers;

public class GeneratorHandler
{
    /// <summary>
    /// Handles the logic of a JWT generation request.
    /// </summary>
    public static object HandleRequest(JWTGenerationRequest request, ConsommateurService consommateurService)
    {
        var response = new JWTGenerationResponse
        {
            AccessToken = "va falloir generer in nouveau token",
            TokenType = "Bearer",
            ExpiresIn = "1h"
        };

        return response;
    }


}
