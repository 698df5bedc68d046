/*
 * Writes each request and its response to the logger as JSON. The method, path, query and headers
 * are logged before the rest of the pipeline runs; the status, content type and headers are logged
 * afterward. An exception from later middleware is logged with its stack trace and rethrown, and
 * the response is logged in either case. Credential and cookie header values are replaced by a
 * marker, and bodies are never read.
 */
using System.Text.Json;
using Microsoft.Net.Http.Headers;

namespace API_Access_Control.Middlewares;

public class LoggingMiddleware {
    private readonly RequestDelegate _next;
    private readonly ILogger<LoggingMiddleware> _logger;

    /// <summary>
    /// Lookups ignore case, so a header sent as "authorization" is still redacted.
    /// </summary>
    private static readonly HashSet<string> _redactedHeaders = new(StringComparer.OrdinalIgnoreCase) {
        HeaderNames.Authorization,
        HeaderNames.ProxyAuthorization,
        HeaderNames.Cookie,
        HeaderNames.SetCookie
    };

    public LoggingMiddleware(RequestDelegate next, ILogger<LoggingMiddleware> logger) {
        _next = next;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext context) {
        var request = context.Request;
        var log = new {
            timestamp = DateTime.UtcNow,
            request = new {
                method = request.Method,
                path = request.Path,
                queryString = request.QueryString.ToString(),
                headers = DescribeHeaders(request.Headers)
            }
        };

        _logger.LogInformation(JsonSerializer.Serialize(log));

        try {
            await _next(context);
        } catch (Exception ex) {
            var errorLog = new {
				error = ex.Message,
				stackTrace = ex.StackTrace,
				timestamp = DateTime.UtcNow
			};
			_logger.LogError(JsonSerializer.Serialize(errorLog));
			throw;
		} finally {
            var response = context.Response;
            var responseLog = new {
                timestamp = DateTime.UtcNow,
                response = new {
					statusCode = response.StatusCode,
                    contentType = response.ContentType,
					headers = DescribeHeaders(response.Headers)
				}
            };

            _logger.LogInformation(JsonSerializer.Serialize(responseLog));
        }
    }

    private static Dictionary<string, string> DescribeHeaders(IHeaderDictionary headers) {
        // Several values of one header are joined by StringValues.ToString into a single
        // comma-separated string.
        return headers.ToDictionary(x => x.Key, x => _redactedHeaders.Contains(x.Key) ? "[redacted]" : x.Value.ToString());
    }
}
