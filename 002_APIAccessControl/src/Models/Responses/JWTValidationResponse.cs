using System.Text.Json.Serialization;

namespace API_Access_Control.Models.Responses;

public class JWTValidationResponse {
    [JsonPropertyName("validity")]
    public required bool Validity { get; set; }

}
