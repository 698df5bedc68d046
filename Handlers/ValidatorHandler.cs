/*
 * Checks a JWT on behalf of a registered API. The API's id and secret must match a row, otherwise
 * a 400 IResult is returned. The token's signature and expiry are then verified. The answer is
 * whether the caller named in the token is linked to that API.
 */
using API_Access_Control.Models.Requests;
using API_Access_Control.Models.Responses;
using API_Access_Control.Models.Responses.Errors;
using API_Access_Control.Services;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Text;

namespace API_Access_Control.Handlers;

public class ValidatorHandler {
	/// <summary>
	/// Handles the logic of a JWT validation request.
	/// </summary>
	public static object HandleRequest(JWTValidationRequest request, ApiService apiService) {
		int apiId = request.ApiId;
		string apiSecret = request.ApiSecret;
		if (!apiService.Exists(apiId, apiSecret)) {
			var jsonMsg = new BadRequest {
				Message = "Invalid request body",
				Details = "apiId and apiSecret combination invalid, not found or malformed"
			};
			return Results.BadRequest(jsonMsg);
		}

		var jwt = request.Token;
		var secretKey = GetSecretKey();
		return ValidateJWT(jwt, secretKey, apiId, apiService);
	}

	private static object ValidateJWT(string token, string secretKey, int apiId, ApiService apiService) {
		var handler = new JwtSecurityTokenHandler();
		// Only signature and lifetime are checked. With ClockSkew at zero, a token is rejected
		// from the exact moment it expires instead of after the default five-minute grace.
		var validationParameters = new TokenValidationParameters {
			ValidateIssuerSigningKey = true,
			IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretKey)),
			ValidateIssuer = false,
			ValidateAudience = false,
			ValidateLifetime = true,
			ClockSkew = TimeSpan.Zero
		};

		try {
			var principal = handler.ValidateToken(token, validationParameters, out _);
			var callerId = int.Parse(principal.FindFirst("callerId")!.Value);
			return new JWTValidationResponse {
				Validity = apiService.IsLinked(apiId, callerId)
			};
		} catch {
			return new JWTValidationResponse {
				Validity = false
			};
		}
	}

	private static string GetSecretKey() {
		return "PLACEHOLDER_JWT_SIGNING_KEY_0000000000";
	}

}
