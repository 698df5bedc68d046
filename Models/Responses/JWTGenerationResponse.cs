using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Responses;

/// <summary>
/// Response model representing the result of a JWT generation request.
/// </summary>
/// <example>
/// {
///   "access_token": "eyJhbGciOiJIUzI1NiIsInR5...",
///   "token_type": "Bearer",
///   "expires_in": "1h"
/// }
/// </example>
public class JWTGenerationResponse
{
    /// <summary>
    /// The generated JWT access token.
    /// </summary>
    [JsonPropertyName("access_token")]
    public required string AccessToken { get; set; }

    /// <summary>
    /// The type of the generated token.
    /// </summary>
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; } = "Bearer";

    /// <summary>
    /// Expiration duration of the token.
    /// </summary>
    [JsonPropertyName("expires_in")]
    public string ExpiresIn { get; set; } = "1h";
}
