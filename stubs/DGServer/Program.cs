// Stand-in for the dangerous goods web service: serves the goods list of dangerousgoods.json and
// takes feedback messages, each request signed with the app's WebAppKey as the real service wants.
// Settings (command line --Name=value): urls (default http://127.0.0.1:5080), WebAppKey (default
// the app's YOUR_WEB_APP_KEY), FeedbackFile (default feedback.jsonl).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace BrareLix.DGServer;

public static class DGServerApp
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        var app = builder.Build();
        var key = app.Configuration["WebAppKey"] ?? "YOUR_WEB_APP_KEY";
        var feedbackFile = app.Configuration["FeedbackFile"] ?? "feedback.jsonl";
        var goodsList = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dangerousgoods.json"));
        var updated = JsonDocument.Parse(goodsList).RootElement.GetProperty("updated").GetDateTime();

        bool Signed(string signature, string signedDate) =>
            signature == Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(key + signedDate)));

        // The whole list when the app's copy is older than it, else an empty object.
        app.MapGet("/dangerousgoodsservice/API/DangerousGoods", (string lastUpdated, string signature, string signedDate) =>
        {
            if (!Signed(signature, signedDate))
                return Results.Unauthorized();
            DateTime.TryParse(lastUpdated, out var since);
            return Results.Text(since < updated ? goodsList : "{}", "application/json");
        });

        app.MapPost("/dangerousgoodsservice/API/DangerousGoods/ContactCYNENIX", (JsonElement message) =>
        {
            if (!Signed(message.GetProperty("Signature").GetString(), message.GetProperty("SignedDate").GetString()))
                return Results.Unauthorized();
            lock (feedbackFile)
                File.AppendAllText(feedbackFile, JsonSerializer.Serialize(message) + "\n");
            Console.WriteLine($"Feedback from {message.GetProperty("Name")} <{message.GetProperty("EmailAddress")}>: {message.GetProperty("Subject")}");
            return Results.Ok();
        });
        return app;
    }
}
