/*
 * Reads the whole request body from its start as text and deserializes it into T with the web JSON
 * defaults (camel case, case-insensitive property names).
 */
using System.Text.Json;

namespace API_Access_Control.Endpoints;

public static partial class Endpoints
{
    private static async Task<T> ReadRequestBodyAsync<T>(HttpContext context) where T : class
    {
        using var reader = new StreamReader(context.Request.Body);
        context.Request.Body.Position = 0;

        var body = await reader.ReadToEndAsync();
        return JsonSerializer.Deserialize<T>(body, JsonSerializerOptions.Web)!;
    }
}
