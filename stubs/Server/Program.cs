// Stand-in for the association's web service, which can't be had here: the scripts the app calls,
// answered from data.json beside this program (the members, their passwords, the committee, the
// welfare rules and the constitution) and the seed photos in photos/. The client posts JSON as
// text/plain, so each body is read raw. Changes and uploaded photos are kept in memory only.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

Server.Create(args.FirstOrDefault() ?? "http://localhost:5080/").Run();

public static class Server
{
    public static WebApplication Create(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
        var members = data["members"]!.AsArray();
        var passwords = data["passwords"]!.AsObject();
        var photos = new ConcurrentDictionary<string, byte[]>();

        JsonObject? Member(JsonNode? id) =>
            members.Select(m => m!.AsObject()).FirstOrDefault(m => m["service_id"]!.ToString() == id?.ToString());

        // Copies each (key, from) pair's value from the request body into the member that idKey names.
        IResult Update(JsonNode body, string idKey, params (string key, string from)[] fields)
        {
            var member = Member(body[idKey]);
            if (member == null)
                return Results.Json(new { error = true });
            foreach (var (key, from) in fields)
                member[key] = body[from]?.DeepClone();
            return Results.Json(new { error = false });
        }

        async Task<IResult> Upload(HttpRequest request, string key)
        {
            var member = Member(request.Query["sid"].ToString());
            var file = (await request.ReadFormAsync()).Files["file"];
            if (member == null || file == null)
                return Results.Text("Photo not saved");
            var name = $"{member["service_id"]}-{key}{Path.GetExtension(file.FileName.Trim('"'))}";
            using var content = new MemoryStream();
            await file.CopyToAsync(content);
            photos[name] = content.ToArray();
            member[key] = $"{request.Scheme}://{request.Host}/photos/{name}";
            return Results.Text($"Photo saved: {member[key]}");
        }

        static JsonObject Rule(JsonNode? text) => new() { ["rule"] = new JsonArray(new JsonObject { ["details"] = text?.DeepClone() }) };

        app.MapPost("login.php", (Body body) =>
        {
            var member = Member(body.Json["userid"]);
            return member != null && passwords[member["service_id"]!.ToString()]?.ToString() == body.Json["password"]?.ToString()
                ? Results.Json(new { error = false, user = new[] { member } })
                : Results.Json(new { error = true });
        });
        app.MapGet("allUser.php", () => Results.Json(new { user = members }));
        app.MapGet("allDesignation.php", () => Results.Json(new { user = members.Select(m => new { designation = m!["designation"], name = m["name"] }) }));
        app.MapPost("Profile.php", (Body body) =>
            Member(body.Json["id"]) is { } member ? Results.Json(new { user = new[] { member } }) : Results.Text(""));
        app.MapPost("BasicInfo1.php", (Body body) => Update(body.Json, "service_id", ("name", "name"), ("designation", "desig")));
        app.MapPost("BasicInfo2.php", (Body body) => Update(body.Json, "id", ("post_name", "value")));
        app.MapPost("BasicInfo3.php", (Body body) =>
            Update(body.Json, "service_id", ("paddress", "present_address"), ("sp_name", "sp_name"), ("dob", "dob")));
        app.MapPost("BasicInfo4.php", (Body body) => Update(body.Json, "id", ("child_name", "child_name"), ("dow", "dow"),
            ("email", "email"), ("mobile_number", "mobile_number"), ("blood_group", "blood_group")));
        app.MapPost("ProfileImage1.php", (HttpRequest request) => Upload(request, "profile"));
        app.MapPost("ProfileImage2.php", (HttpRequest request) => Upload(request, "family"));
        app.MapGet("photos/{name}", (string name) =>
        {
            new FileExtensionContentTypeProvider().TryGetContentType(name, out var type);
            var seed = Path.Combine(AppContext.BaseDirectory, "photos", Path.GetFileName(name));
            return photos.TryGetValue(name, out var bytes) ? Results.File(bytes, type)
                : File.Exists(seed) ? Results.File(seed, type) : Results.NotFound();
        });
        app.MapPost("ChangePassword.php", (Body body) =>
        {
            var id = body.Json["service_id"]?.ToString() ?? "";
            if (passwords[id] == null || passwords[id]!.ToString() != body.Json["old_password"]?.ToString())
                return Results.Json(new { error = true });
            passwords[id] = body.Json["new_password"]?.DeepClone();
            return Results.Json(new { error = false });
        });
        app.MapGet("Rule.php", () => Results.Json(Rule(data["rules"])));
        app.MapGet("Rule1.php", () => Results.Json(Rule(data["constitution"])));
        app.MapGet("Comitee.php", () => Results.Json(new { comitte = data["committee"] }));
        return app;
    }
}

/// <summary>A request's raw body, parsed as JSON whatever its content type.</summary>
public record Body(JsonNode Json)
{
    public static async ValueTask<Body> BindAsync(HttpContext context) =>
        new(JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync())!);
}
