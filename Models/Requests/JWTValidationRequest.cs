using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Requests;

/// <summary>
/// Request payload used to validate a JWT token against a specific API.
/// </summary>
public class JWTValidationRequest
{
    /// <summary>
    /// The unique identifier of the API performing the validation.
    /// </summary>
    [JsonPropertyName("apiId")]
    public required int ApiId { get; set; }

    /// <summary>
    /// The secret used to authenticate the API.
    /// </summary>
    [JsonPropertyName("apiSecret")]
    public required string ApiSecret { get; set; }

    /// <summary>
    /// The JWT token to be validated.
    /// </summary>
    [JsonPropertyName("token")]
    public required string Token { get; set; }
}
