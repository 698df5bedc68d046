/*
 * Maps the two POST routes that issue and check JWTs. Each route reads its JSON body into a
 * request model and answers 400 when that fails. Otherwise it hands the model and an injected
 * service to a handler, which returns either a ready IResult for errors or a plain response object
 * to be sent with status 200.
 */
using API_Access_Control.Handlers;
using API_Access_Control.Models.Requests;
using API_Access_Control.Models.Responses.Errors;
using API_Access_Control.Services;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace API_Access_Control.Endpoints;

public static partial class Endpoints {
	/// <summary>
	/// Strict number handling rejects numbers written as JSON strings, so {"callerId":"5"} fails to
	/// bind while {"callerId":5} binds.
	/// </summary>
	private static readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions {
		NumberHandling = JsonNumberHandling.Strict
	};

	public static void MapJwtEndpoints(this WebApplication app) {
		app.MapPost("/jwt/generator", async (HttpContext context, ConsommateurService consommateurService) => {
			var request = await DeserializeRequest<JWTGenerationRequest>(context);
			if (request == null) {
				var jsonMsg = new BadRequest {
					Message = "Invalid request body",
					Details = "callerId (int) or callerSecret (string) are not present or malformed"
				};
				return Results.BadRequest(jsonMsg);
			}

			var result = GeneratorHandler.HandleRequest(request, consommateurService);

			// An IResult from the handler passes through unchanged; any other object becomes the
			// body of a 200.
			return result as IResult ?? Results.Ok(result);
		});

		app.MapPost("/jwt/validator", async (HttpContext context, ApiService apiService) => {
			var request = await DeserializeRequest<JWTValidationRequest>(context);
			if (request == null) {
				var jsonMsg = new BadRequest {
					Message = "Invalid request body",
					Details = "apiId (int) or apiSecret (string) are not present or malformed"
				};
				return Results.BadRequest(jsonMsg);
			}

			var result = ValidatorHandler.HandleRequest(request, apiService);

			return result as IResult ?? Results.Ok(result);
		});
	}

	/// <summary>
	/// Every read failure returns null, so callers treat them all as one 400 case. That covers
	/// malformed JSON and other exceptions, such as a non-JSON content type. A body that is the
	/// JSON literal null also yields null.
	/// </summary>
	private static async Task<T?> DeserializeRequest<T>(HttpContext context) where T : class {
		try {
			return await context.Request.ReadFromJsonAsync<T>(_jsonSerializerOptions);
		} catch (JsonException ex) {
			Console.WriteLine("Error deserializing request body: " + ex.Message);
			return null;
		} catch (Exception ex) {
			Console.WriteLine("Error deserializing request body: " + ex.Message);
			return null;
		}
	}
}
