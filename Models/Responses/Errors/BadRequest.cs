using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Responses.Errors;

/// <summary>
/// Represents a generic bad request error response (HTTP 400).
/// </summary>
public class BadRequest
{
    /// <summary>A brief summary of the error.</summary>
    [JsonPropertyName("message")]
    public required string Message { get; set; }

    /// <summary>Detailed information about the cause of the error.</summary>
    [JsonPropertyName("details")]
    public required string Details { get; set; }
}
