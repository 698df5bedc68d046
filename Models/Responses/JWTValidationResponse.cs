using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Responses;

/// <summary>
/// Response returned when validating a JWT token against an API.
/// </summary>
public class JWTValidationResponse
{
    /// <summary>
    /// Indicates whether the JWT token is valid for the specified API.
    /// </summary>
    [JsonPropertyName("validity")]
    public required bool Validity { get; set; }
}
