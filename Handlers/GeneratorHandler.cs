/*
 * Issues a signed JWT to a registered caller. The caller's id and secret are checked against the
 * consumer table. On a match, a token carrying the id as a claim is signed with HMAC-SHA256 and
 * returned in a JWTGenerationResponse. A failed check returns a 400 IResult, which the endpoint
 * passes through.
 */
using API_Access_Control.Models.Requests;
using API_Access_Control.Services;
using API_Access_Control.Models.Responses.Errors;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using System.Text;
using API_Access_Control.Models.Responses;

namespace API_Access_Control.Handlers;

public class GeneratorHandler {
    /// <summary>
    /// Handles the logic of a JWT generation request.
    /// </summary>
    public static object HandleRequest(JWTGenerationRequest request, ConsommateurService consommateurService) {
        int callerId = request.CallerId;
        string callerSecret = request.CallerSecret;

        if (!consommateurService.Exists(callerId, callerSecret)) {
            var jsonMsg = new BadRequest {
                Message = "Invalid request body",
                Details = "callerId and callerSecret combination invalid, not found or malformed"
            };
            return Results.BadRequest(jsonMsg);
        }

        var secretKey = GetSecretKey();
        return GenerateJWT(secretKey, callerId);
    }

    private static object GenerateJWT(string secretKey, int callerId) {
        // The token expires one hour after issue, in UTC, and the validator allows no clock skew
        // past that moment.
        DateTime nowPlusOneHour = DateTime.UtcNow.AddHours(1);

        var tokenHandler = new JwtSecurityTokenHandler();
        // The callerId claim is written as a decimal string, so 42 becomes "42", which
        // ValidatorHandler reads back with int.Parse.
        var tokenDescriptor = new SecurityTokenDescriptor {
            Subject = new ClaimsIdentity(new[] { new Claim("username", "john_doe"), new Claim("callerId", callerId.ToString()) }),
            Expires = nowPlusOneHour,
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretKey)), SecurityAlgorithms.HmacSha256Signature)
        };

        var token = tokenHandler.CreateToken(tokenDescriptor);
        var jwt = tokenHandler.WriteToken(token);
        return new JWTGenerationResponse {
            AccessToken = jwt
        };
    }

    /// <summary>
    /// ValidatorHandler verifies signatures with the UTF-8 bytes of its own GetSecretKey value, so
    /// both methods must return the same string or every token reads as invalid.
    /// </summary>
    private static string GetSecretKey() {
        return "PLACEHOLDER_JWT_SIGNING_KEY_0000000000";
    }
}
