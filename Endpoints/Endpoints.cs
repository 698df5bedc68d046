/*
 * Maps two POST routes that each buffer the request, deserialize its JSON body, pass it with an
 * injected service to a handler, and answer with the handler's result. A result that is already an
 * IResult is returned as is, and any other object is serialized as a 200 JSON response. A
 * JsonException from reading the body becomes a 400 carrying a BadRequest message and the parser's
 * text. The buffering call must come before ReadRequestBodyAsync, because that helper rewinds the
 * body stream.
 */
using API_Access_Control.Handlers;
using API_Access_Control.Models.Requests;
using API_Access_Control.Models.Responses;
using API_Access_Control.Models.Responses.Errors;
using API_Access_Control.Services;
using API_Access_Control.Middlewares;
using System.Text.Json;

namespace API_Access_Control.Endpoints;

public static partial class Endpoints
{
    public static void MapEndpoints(this WebApplication app)
    {
        // !CONTROLEUR
        app.MapPost("/generateJWT", async (HttpContext context, ConsommateurService consommateurService) =>
        {
            try
            {
                // Makes the body stream seekable so the reader can set its Position to zero;
                // without buffering, that assignment throws.
                context.Request.EnableBuffering();

                var requestBody = await ReadRequestBodyAsync<JWTGenerationRequest>(context);

                var result = GeneratorHandler.HandleRequest(requestBody, consommateurService);

                // Lets the handler choose its own status by returning an IResult; any other
                // object, such as a JWTGenerationResponse, is wrapped as 200 JSON.
                return result as IResult ?? Results.Json(
                    result,
                    JsonSerializerOptions.Web,
                    statusCode: StatusCodes.Status200OK
                );
            }
            catch (JsonException jsonEx)
            {
                // Also reached when callerId or callerSecret is absent, because required members
                // missing from the JSON make the deserializer throw a JsonException.
                return Results.Json(
                    new BadRequest
                    {
                        Message = "The provided JSON is invalid or not well formed.",
                        Details = jsonEx.Message
                    },
                    statusCode: StatusCodes.Status400BadRequest
                );
            }
        })
        .WithName("GenerateJWT")
        .WithDescription("Generates a JWT token for the consumer identified by the 'callerId' and 'callerSecret' pair")
        .Produces<JWTGenerationResponse>(StatusCodes.Status200OK)
        .ProducesProblem(StatusCodes.Status400BadRequest);
        
        app.MapPost("/validateJWT", async (HttpContext context, ApiService apiService) =>
        {
            try
            {
                context.Request.EnableBuffering();

                var requestBody = await ReadRequestBodyAsync<JWTValidationRequest>(context);
                
                // Same buffer, read and wrap sequence as /generateJWT, here with the validation
                // request and ApiService.
                var result = ValidatorHandler.HandleRequest(requestBody, apiService);

                return result as IResult ?? Results.Json(
                    result,
                    JsonSerializerOptions.Web,
                    statusCode: StatusCodes.Status200OK
                );
            }
            catch (JsonException jsonEx)
            {
                // A body missing apiId, apiSecret or token lands here too, since all three are
                // required members.
                return Results.Json(
                    new BadRequest
                    {
                        Message = "The provided JSON is invalid or not well formed.",
                        Details = jsonEx.Message
                    },
                    statusCode: StatusCodes.Status400BadRequest
                );
            }
        })
        .WithName("ValidateJWT")
        .WithDescription("Validates a JWT token for an API identified by the 'apiId' and  'apiSecret' pair")
        .Produces<JWTValidationResponse>(StatusCodes.Status200OK)
        .ProducesProblem(StatusCodes.Status400BadRequest);

    }
}
