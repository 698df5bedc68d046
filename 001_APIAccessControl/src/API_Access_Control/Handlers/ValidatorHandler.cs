using API_Access_Control.Models.Requests;
using API_Access_Control.Models.Responses;
using API_Access_Control.Models.Responses.Errors;
using System.Text.Json;
using API_Access_Control.Services;

namespace API_Access_Control.Handlers;

public class ValidatorHandler
{
    /// <summary>
    /// Handles the logic of a JWT validation request.
    /// </summary>
    public static object HandleRequest(JWTValidationRequest request, ApiService apiService)
    {       
        var response = new JWTValidationResponse
        {
            Validity = true
        };

        return response;
    }
}
