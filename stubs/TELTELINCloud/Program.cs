// Stand-in for the TELTELIN cloud API (the vendor's server cannot be reached here). It takes the hard
// hat commands that the driver sends and checks each as the vendor's API does: unknown appid 401,
// sign that is not the lower-case md5 of the documented fields 405, no data 407, a timestamp more
// than five minutes from now 408, an IMEI it does not know 409, else 200. Its app ids with their
// secrets and its hard hat IMEIs come from appsettings.json.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace TELTELINCloud
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            app.MapPost("/api/device/uploadRate", (JsonElement body, IConfiguration configuration, ILogger<Program> logger)
                => Check(body, new[] { "appid", "data", "rate", "secret", "timestamp" }, configuration, logger));
            app.MapPost("/api/device/sendVoice", (JsonElement body, IConfiguration configuration, ILogger<Program> logger)
                => Check(body, new[] { "appid", "data", "secret", "timestamp", "type" }, configuration, logger));
            app.Run();
        }

        /// <summary>
        /// signed: the fields of the sign in their order, joined by "&amp;".
        /// </summary>
        private static IResult Check(JsonElement body, string[] signed, IConfiguration configuration, ILogger logger)
        {
            string Field(string name) => body.TryGetProperty(name, out var value) ? value.ToString() : string.Empty;

            var secret = configuration[$"Apps:{Field("appid")}"];
            if (string.IsNullOrEmpty(secret))
            {
                return Results.StatusCode(StatusCodes.Status401Unauthorized);
            }

            var text = string.Join("&", signed.Select(name => name == "secret" ? secret : Field(name)));
            if (Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text))) != Field("sign"))
            {
                return Results.StatusCode(StatusCodes.Status405MethodNotAllowed);
            }

            var data = Field("data");
            if (data.Length == 0)
            {
                return Results.StatusCode(StatusCodes.Status407ProxyAuthenticationRequired);
            }

            if (!long.TryParse(Field("timestamp"), out var timestamp) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - timestamp) > 300)
            {
                return Results.StatusCode(StatusCodes.Status408RequestTimeout);
            }

            if (data.Split(',').Except(configuration.GetSection("HardHats").Get<string[]>()).Any())
            {
                return Results.StatusCode(StatusCodes.Status409Conflict);
            }

            logger.LogInformation("Accepted {Body}", body.GetRawText());
            return Results.Ok();
        }
    }
}
