using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Requests;

/// <summary>
/// Request payload used to generate a JWT token for an API consumer.
/// </summary>
public class JWTGenerationRequest
{
    /// <summary>
    /// The unique identifier of the consumer requesting the token.
    /// </summary>
    [JsonPropertyName("callerId")]
    public required int CallerId { get; set; }

    /// <summary>
    /// The secret used to authenticate the consumer.
    /// </summary>
    [JsonPropertyName("callerSecret")]
    public required string CallerSecret { get; set; }
}
