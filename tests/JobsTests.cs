using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using API_Access_Control.Models.Entities;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Testing;
using Xunit;

namespace API_Access_Control.Tests;

/// <summary>
/// Runs the service's jobs through the program as it starts, against the PostgreSQL database of database/cloud_jwt_test.sql.
/// </summary>
public class JobsTests : IDisposable
{
    private const int CallerId = 9001;
    private const int ApiId = 9002;
    private const int UnlinkedApiId = 9003;

    private readonly WebApplicationFactory<Program> _factory = new();

    public JobsTests()
    {
        using var context = new CloudJwtContext();
        RemoveRows(context);
        var api = new Api { ApiPk = ApiId, ClefSecrete = "api-secret" };
        context.Consommateurs.Add(new Consommateur { ConsommateurPk = CallerId, ClefSecrete = "caller-secret", CaPkApiFks = { api } });
        context.Apis.Add(new Api { ApiPk = UnlinkedApiId, ClefSecrete = "api-secret" });
        context.SaveChanges();
    }

    public void Dispose()
    {
        _factory.Dispose();
        using var context = new CloudJwtContext();
        RemoveRows(context);
    }

    private static void RemoveRows(CloudJwtContext context)
    {
        context.Set<Dictionary<string, object>>("CaConsommateurApi").Where(link => EF.Property<int>(link, "CaPkConsommateurFk") == CallerId).ExecuteDelete();
        context.Consommateurs.Where(c => c.ConsommateurPk == CallerId).ExecuteDelete();
        context.Apis.Where(a => a.ApiPk == ApiId || a.ApiPk == UnlinkedApiId).ExecuteDelete();
    }

    private static async Task<JsonElement> PostAsync(HttpClient client, string route, object body, HttpStatusCode expected)
    {
        var response = await client.PostAsJsonAsync(route, body);
        Assert.Equal(expected, response.StatusCode);
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    [Theory]
    [InlineData("/jwt/generator", "/jwt/validator")]
    [InlineData("/generateJWT", "/validateJWT")]
    public async Task GeneratedTokenIsValidAndAlteredTokenIsNot(string generatorRoute, string validatorRoute)
    {
        var client = _factory.CreateClient();

        var generated = await PostAsync(client, generatorRoute, new { callerId = CallerId, callerSecret = "caller-secret" }, HttpStatusCode.OK);
        var token = generated.GetProperty("access_token").GetString()!;
        Assert.Equal(3, token.Split('.').Length);
        Assert.Equal("Bearer", generated.GetProperty("token_type").GetString());
        Assert.Equal("1h", generated.GetProperty("expires_in").GetString());

        var signature = token.LastIndexOf('.') + 1;
        var altered = token[..signature] + (token[signature] == 'A' ? 'B' : 'A') + token[(signature + 1)..];
        foreach (var (apiId, candidate, validity) in new[] { (ApiId, token, true), (ApiId, altered, false), (UnlinkedApiId, token, false) })
        {
            var validated = await PostAsync(client, validatorRoute, new { apiId, apiSecret = "api-secret", token = candidate }, HttpStatusCode.OK);
            Assert.Equal(validity, validated.GetProperty("validity").GetBoolean());
        }
    }

    [Theory]
    [InlineData("/jwt/generator")]
    [InlineData("/generateJWT")]
    [InlineData("/jwt/validator")]
    [InlineData("/validateJWT")]
    public async Task WrongSecretAndMalformedJsonGiveBadRequest(string route)
    {
        var client = _factory.CreateClient();

        var error = await PostAsync(client, route, new { callerId = CallerId, callerSecret = "wrong", apiId = ApiId, apiSecret = "wrong", token = "x" }, HttpStatusCode.BadRequest);
        Assert.False(string.IsNullOrEmpty(error.GetProperty("message").GetString()));
        Assert.False(string.IsNullOrEmpty(error.GetProperty("details").GetString()));

        var malformed = await client.PostAsync(route, new StringContent("{\"callerId\":", System.Text.Encoding.UTF8, "application/json"));
        Assert.Equal(HttpStatusCode.BadRequest, malformed.StatusCode);
    }

    [Fact]
    public async Task LoggingMiddlewareRedactsAuthorizationAndPassesErrorsOn()
    {
        using var factory = _factory.WithWebHostBuilder(builder => builder.ConfigureServices(services => services.AddFakeLogging()));
        var client = factory.CreateClient();
        client.DefaultRequestHeaders.Add("Authorization", "Bearer header-value-never-logged");

        await PostAsync(client, "/jwt/generator", new { callerId = CallerId, callerSecret = "caller-secret" }, HttpStatusCode.OK);

        var messages = factory.Services.GetRequiredService<FakeLogCollector>().GetSnapshot()
            .Where(record => record.Category == "API_Access_Control.Middlewares.LoggingMiddleware")
            .Select(record => record.Message)
            .ToList();
        Assert.Contains(messages, message => message.Contains("\"Authorization\":\"[redacted]\""));
        Assert.Contains(messages, message => message.Contains("\"statusCode\":200"));
        Assert.DoesNotContain(messages, message => message.Contains("header-value-never-logged"));

        using var databaseDown = factory.WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:CLOUD_JWT_Connection", "Server=localhost,1;Connect Timeout=1"));
        var failed = await databaseDown.CreateClient().PostAsJsonAsync("/jwt/generator", new { callerId = CallerId, callerSecret = "caller-secret" });
        Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
    }

    [Fact]
    public async Task SwaggerListsTheFourRoutes()
    {
        var document = await _factory.CreateClient().GetFromJsonAsync<JsonElement>("/swagger/v1/swagger.json");

        var paths = document.GetProperty("paths");
        foreach (var route in new[] { "/generateJWT", "/validateJWT", "/jwt/generator", "/jwt/validator" })
        {
            Assert.True(paths.TryGetProperty(route, out _), route);
        }
        Assert.Equal(
            "Generates a JWT token for the consumer identified by the 'callerId' and 'callerSecret' pair",
            paths.GetProperty("/generateJWT").GetProperty("post").GetProperty("description").GetString());
    }

    [Fact]
    public void ContextMapsTheTablesOfItsDatabase()
    {
        using var sqlServer = new CloudJwtContext(new DbContextOptionsBuilder<CloudJwtContext>().UseSqlServer("Server=localhost").Options);
        Assert.Equal("Api", sqlServer.Model.FindEntityType(typeof(Api))!.GetTableName());
        Assert.Equal("Consommateur_Api", sqlServer.Model.FindEntityType("ConsommateurApi")!.GetTableName());

        using var postgres = new CloudJwtContext();
        Assert.Equal("api", postgres.Model.FindEntityType(typeof(Api))!.GetTableName());
    }
}
