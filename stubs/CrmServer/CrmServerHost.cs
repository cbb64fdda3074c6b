// Stand-in for the CRM's LorbelioVT web service, written for this module's tests and example.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CrmServer
{
    /// <summary>
    /// Builds the stand-in CRM web service: the token login and token create on index.php, and the
    /// Basic-auth REST API under API/V2/vtiger, all backed by one <see cref="CrmStore"/>. The single
    /// user comes from the configuration keys User, Password and Key (e.g. <c>--user u</c>).
    /// </summary>
    public static class CrmServerHost
    {
        private const string Root = "/modules/LorbelioVT/ws";
        private const string Api = Root + "/API/V2/vtiger";

        private static readonly JsonSerializerOptions _writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Builds, but does not start, the app. Pass <c>--urls http://127.0.0.1:0</c> for a free port
        /// and read the real address from <c>app.Urls</c> after <c>StartAsync</c>.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.AddSingleton<CrmStore>();
            var app = builder.Build();

            var user = app.Configuration["User"];
            var password = app.Configuration["Password"];
            var key = app.Configuration["Key"];
            var store = app.Services.GetRequiredService<CrmStore>();

            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments(Api) && !IsAuthorized(context.Request, user, password, key))
                {
                    context.Response.Headers.WWWAuthenticate = "Basic realm=\"LorbelioVT\"";
                    await Fail("AUTHENTICATION_REQUIRED", "Basic credentials of the user with its access key or password are required.", 401)
                        .ExecuteAsync(context);
                    return;
                }

                await next(context);
            });

            app.MapPost(Root + "/index.php", async (HttpRequest request) =>
            {
                var module = request.Query["module"].ToString();
                if (module.Equals("Auth", StringComparison.OrdinalIgnoreCase))
                {
                    var loggedIn = request.Query.ContainsKey("key")
                        ? request.Query["key"] == key
                        : request.Query["login"] == user && request.Query["password"] == password;
                    return loggedIn ? Ok(store.IssueToken()) : Fail("INVALID_AUTH", "Wrong key or login and password.");
                }

                if (!store.IsToken(request.Query["token"]))
                {
                    return Fail("INVALID_TOKEN", "The token is missing or was not issued.");
                }

                if (string.IsNullOrWhiteSpace(module))
                {
                    return Fail("MANDATORY_FIELDS_MISSING", "module is required.");
                }

                var fields = await ReadObjectAsync(request);
                if (fields == null)
                {
                    return BadBody();
                }

                var id = store.Create(module, fields)["id"].GetValue<string>();
                return Ok(id.Substring(id.IndexOf('x') + 1));
            });

            app.MapGet(Api + "/default/query", (HttpRequest request) =>
            {
                var query = CrmQuery.Parse(request.Query["query"]);
                if (query == null)
                {
                    return Fail("QUERY_SYNTAX_ERROR", "The query could not be parsed.");
                }

                var found = store.Find(query.Module, query.Field, query.Value);
                var rows = new JsonArray();
                if (query.Kind == CrmQueryKind.Count)
                {
                    rows.Add(new JsonObject { ["count"] = found.Count });
                }
                else
                {
                    foreach (var record in found)
                    {
                        rows.Add(query.Kind == CrmQueryKind.Id ? new JsonObject { ["id"] = record["id"].DeepClone() } : record);
                    }
                }

                return Ok(rows);
            });

            app.MapPost(Api + "/default/create", async (HttpRequest request) =>
            {
                return CreateRecord(store, await ReadObjectAsync(request), "elementType", "element");
            });

            app.MapPost(Api + "/extended/createinventory", async (HttpRequest request) =>
            {
                return CreateRecord(store, await ReadObjectAsync(request), "element", "details");
            });

            app.MapPost(Api + "/default/revise", async (HttpRequest request) =>
            {
                return ReviseRecord(store, await ReadObjectAsync(request));
            });

            app.MapPost(Api + "/extended/updateinventory", async (HttpRequest request) =>
            {
                return ReviseRecord(store, await ReadObjectAsync(request));
            });

            app.MapPost(Api + "/default/retrieve", (HttpRequest request) =>
            {
                var record = store.Retrieve(request.Query["id"]);
                return record == null ? Fail("RECORD_NOT_FOUND", "No record has this id.") : Ok(record);
            });

            return app;
        }

        /// <summary>
        /// Creates a record from a body that names the module under <paramref name="moduleKey"/> and
        /// holds the fields under <paramref name="fieldsKey"/>.
        /// </summary>
        private static IResult CreateRecord(CrmStore store, JsonObject body, string moduleKey, string fieldsKey)
        {
            if (body == null)
            {
                return BadBody();
            }

            var module = Text(body[moduleKey]);
            if (string.IsNullOrWhiteSpace(module) || body[fieldsKey] is not JsonObject fields)
            {
                return Fail("MANDATORY_FIELDS_MISSING", $"{moduleKey} and a JSON object {fieldsKey} are required.");
            }

            return Ok(store.Create(module, fields));
        }

        private static IResult ReviseRecord(CrmStore store, JsonObject body)
        {
            if (body == null)
            {
                return BadBody();
            }

            if (body["element"] is not JsonObject fields)
            {
                return Fail("MANDATORY_FIELDS_MISSING", "element must be a JSON object holding the record id.");
            }

            var record = store.Revise(Text(fields["id"]), fields);
            return record == null ? Fail("RECORD_NOT_FOUND", "No record has this id.") : Ok(record);
        }

        private static bool IsAuthorized(HttpRequest request, string user, string password, string key)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }

            var colon = pair.IndexOf(':');
            if (colon < 0)
            {
                return false;
            }

            var secret = pair.Substring(colon + 1);
            return pair.Substring(0, colon) == user && secret.Length > 0 && (secret == key || secret == password);
        }

        /// <summary>
        /// Returns the body as a JSON object, or null when it is empty, not JSON, or another kind of
        /// JSON value.
        /// </summary>
        private static async Task<JsonObject> ReadObjectAsync(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body, Encoding.UTF8);
            var text = await reader.ReadToEndAsync();
            try
            {
                var options = new JsonDocumentOptions { AllowDuplicateProperties = false };
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, null, options) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string Text(JsonNode node)
        {
            return node is JsonValue value && value.TryGetValue<string>(out var text) ? text : null;
        }

        private static IResult BadBody()
        {
            return Fail("INVALID_BODY", "The body must be a JSON object.");
        }

        private static IResult Ok(JsonNode result)
        {
            return Json(new JsonObject { ["success"] = true, ["result"] = result }, 200);
        }

        private static IResult Fail(string code, string message, int status = 200)
        {
            var error = new JsonObject { ["code"] = code, ["message"] = message };
            return Json(new JsonObject { ["success"] = false, ["error"] = error }, status);
        }

        private static IResult Json(JsonObject body, int status)
        {
            return Results.Content(body.ToJsonString(_writeOptions), "application/json; charset=utf-8", Encoding.UTF8, status);
        }
    }
}
