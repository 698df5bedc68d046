using System.Diagnostics;

namespace API_Access_Control.Middlewares;

public class LoggingMiddleware
{
    public async Task InvokeAsync(HttpContext context)
    {
        try
        {
            Debug.WriteLine($"[LOG] {context.Request}");

            
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"[ERROR] {ex.Message}");
        }
    }
}
