// Stand-in for the account service that the overlay in src/Calnoro talks to (SAOBackEnd's six
// endpoints and SAOAsset's badge data and images): a small server on 127.0.0.1 that answers from
// the accounts in accounts.json and keeps sessions, registered games and sent events in memory.
// Run: dotnet run --project stubs/AccountService -- --port 5080 [--data FILE]
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

int port = 5080;
string dataPath = Path.Combine(AppContext.BaseDirectory, "accounts.json");
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--data") dataPath = args[i + 1];
}

var app = AccountServer.Build(port, dataPath);
await app.StartAsync();
Console.WriteLine($"Account service stand-in listening on http://127.0.0.1:{port}");
await app.WaitForShutdownAsync();

public static class AccountServer
{
    const long Hour = 3600L * 1000, Month = 30 * 24 * Hour;

    // A blank 1x1 PNG, the placeholder for every badge image.
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

    static readonly JsonSerializerOptions Options = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

    class Session
    {
        public string Email, RefreshToken;
        public long ExpireDate, RefreshTokenExpireDate;
    }

    record Reply(int code, string message, object data = null);

    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    static string Str(JsonNode body, string key) =>
        body is JsonObject o && o[key] is JsonValue v && v.TryGetValue(out string s) && s != "" ? s : null;

    public static WebApplication Build(int port, string dataPath)
    {
        var data = JsonNode.Parse(File.ReadAllText(dataPath), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
        var accounts = data["accounts"].AsArray().ToDictionary(a => (string)a["email"], a => a.AsObject());
        var games = data["games"].AsArray().Select(g => (string)g).ToHashSet();
        var badges = data["badges"].AsObject();
        var sessions = new Dictionary<string, Session>(); // by access token
        var registered = new HashSet<(string email, string game)>();
        var sent = new HashSet<(string email, string game, string evt)>();

        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        var app = builder.Build();

        app.Use(async (ctx, next) =>
        {
            await next();
            var code = ctx.Items["code"] is int c ? " " + c : "";
            Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path} {ctx.Response.StatusCode}{code}");
        });

        // Every endpoint answers HTTP 200; the result is the body's code (xx00 success).
        void Post(string path, Func<JsonNode, Reply> handle) => app.MapPost(path, async (HttpContext ctx) =>
        {
            JsonNode body = null;
            try { body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync()); }
            catch (JsonException) { }
            Reply reply;
            lock (sessions) reply = handle(body);
            ctx.Items["code"] = reply.code;
            return Results.Json(reply, Options);
        });

        Session Find(string accessToken) =>
            sessions.TryGetValue(accessToken, out var s) && s.ExpireDate > Now() ? s : null;

        Post("/login", b =>
        {
            string email = Str(b, "email"), password = Str(b, "password");
            if (email == null || password == null) return new(10501, "missing required arguments");
            if (!accounts.TryGetValue(email, out var account)) return new(10503, "invalid email");
            if ((string)account["password"] != password) return new(10504, "invalid password");
            var s = new Session { Email = email, RefreshToken = Guid.NewGuid().ToString("N"), ExpireDate = Now() + Hour, RefreshTokenExpireDate = Now() + Month };
            var accessToken = Guid.NewGuid().ToString("N");
            sessions[accessToken] = s;
            return new(10500, "log in successful",
                new { accessToken, expireDate = s.ExpireDate, refreshToken = s.RefreshToken, refreshTokenExpireDate = s.RefreshTokenExpireDate });
        });

        Post("/refreshtoken", b =>
        {
            string accessToken = Str(b, "accessToken"), refreshToken = Str(b, "refreshToken");
            if (accessToken == null || refreshToken == null) return new(10901, "missing required arguments");
            if (!sessions.TryGetValue(accessToken, out var s)) return new(10903, "invalid access token");
            if (s.RefreshToken != refreshToken || s.RefreshTokenExpireDate <= Now()) return new(10904, "invalid refresh token");
            s.ExpireDate = Now() + Hour;
            s.RefreshTokenExpireDate = Now() + Month;
            return new(10900, "token refresh successful", new { expireDate = s.ExpireDate, refreshTokenExpireDate = s.RefreshTokenExpireDate });
        });

        Post("/getprofile", b =>
        {
            var accessToken = Str(b, "accessToken");
            if (accessToken == null) return new(10601, "missing required arguments");
            var s = Find(accessToken);
            if (s == null) return new(10603, "invalid access token");
            var profile = accounts[s.Email].DeepClone().AsObject();
            profile.Remove("password");
            return new(10600, "get profile successful", profile);
        });

        Post("/registergame", b =>
        {
            string accessToken = Str(b, "accessToken"), game = Str(b, "game");
            if (accessToken == null || game == null) return new(10701, "missing required arguments");
            var s = Find(accessToken);
            if (s == null) return new(10703, "invalid access token");
            if (!games.Contains(game)) return new(10704, "game not found");
            if (!registered.Add((s.Email, game))) return new(10705, "game already registered");
            return new(10700, "register game successful");
        });

        // The reply names each event the account sends for the first time, so the overlay shows
        // a badge event's badge once.
        Post("/event", b =>
        {
            string accessToken = Str(b, "accessToken"), game = Str(b, "game");
            if (accessToken == null || game == null || b["events"] is not JsonArray events) return new(10801, "missing required arguments");
            var s = Find(accessToken);
            if (s == null) return new(10804, "invalid access token");
            if (!registered.Contains((s.Email, game))) return new(10805, "game not registered");
            var names = events.Select(e => Str(e, "event")).ToList();
            if (names.Contains(null)) return new(10807, "invalid game events");
            var firstTime = names.Where(n => sent.Add((s.Email, game, n))).ToList();
            return new(10800, "game event successful", new { firstTime });
        });

        Post("/sendcertificateemail", b =>
        {
            string email = Str(b, "email"), firstName = Str(b, "firstName"), skid = Str(b, "skid");
            if (email == null || firstName == null || skid == null) return new(12201, "missing required arguments");
            if (!accounts.ContainsKey(email)) return new(12203, "invalid email");
            return new(12200, "send certificate email successful");
        });

        // Badge data and image, at SAOAsset's root: /badges/{game}/{badge}.json and .png
        app.MapGet("/badges/{game}/{file}", (HttpContext ctx, string game, string file) =>
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (badges[name] is not JsonObject badge) return Results.NotFound();
            if (file == name + ".png") return Results.Bytes(BlankPng, "image/png");
            if (file != name + ".json") return Results.NotFound();
            var image = $"http://{ctx.Request.Host}/badges/{game}/{name}.png";
            return Results.Json(new { title = (string)badge["title"], description = (string)badge["description"], image });
        });

        return app;
    }
}
