/*
 * Builds and runs the web host. It registers Swagger, the database context and the two services,
 * then sets up the pipeline and the endpoints.
 */
using API_Access_Control.Endpoints;
using API_Access_Control.Middlewares;
using API_Access_Control.Models.Entities;
using API_Access_Control.Services;
using Microsoft.EntityFrameworkCore;

namespace API_Access_Control;

internal class Program {
    private static void Main(string[] args) {
        var builder = WebApplication.CreateBuilder(args);

        builder.Services.AddEndpointsApiExplorer();
        builder.Services.AddSwaggerGen();

        // When the connection string is missing or empty, no database provider is configured and
        // the context fails on first use.
        builder.Services.AddDbContext<CloudJwtContext>(options => {
            var connectionString = builder.Configuration.GetConnectionString("CLOUD_JWT_Connection");
            if (!string.IsNullOrEmpty(connectionString)) {
                options.UseSqlServer(connectionString);
            }
        },
            contextLifetime: ServiceLifetime.Scoped, optionsLifetime: ServiceLifetime.Scoped);

		// Each transient service receives the request's scoped context, so one request shares one
		// context.
		builder.Services.AddTransient<ConsommateurService>();
		builder.Services.AddTransient<ApiService>();

		var app = builder.Build();

        if (app.Environment.IsDevelopment()) {
            Console.WriteLine(">>> Environment = Development!");
			app.UseSwagger();
			app.UseSwaggerUI();
        }

		// Requests redirected to HTTPS are answered here and never reach the logging middleware
		// added next.
		app.UseHttpsRedirection();

		app.UseMiddleware<LoggingMiddleware>();

		app.MapEndpoints();
		app.MapJwtEndpoints();

		app.Run();
	}
}
