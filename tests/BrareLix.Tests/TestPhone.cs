using BrareLix.DGServer;
using BrareLix.FormsHost;
using Microsoft.AspNetCore.Builder;
using Xunit;

// The app keeps its services in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrareLix.Tests;

/// <summary>The app on the phone stand-in, with its own data folder, synced from the service stand-in.</summary>
sealed class TestPhone
{
    public static readonly string FeedbackFile = Path.Combine(Directory.CreateTempSubdirectory().FullName, "feedback.jsonl");
    static readonly string ServiceUrl = StartServer("YOUR_WEB_APP_KEY");

    public readonly Phone Phone;
    public readonly StringWriter Output = new();
    public readonly string DataFolder;

    public TestPhone(string dataFolder = null, string serviceUrl = null)
    {
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
        Environment.SetEnvironmentVariable("DG_SERVICE_URL", serviceUrl ?? ServiceUrl);
        Phone = Phone.Start(Output);
    }

    /// <summary>Runs the command and returns what the phone printed for it.</summary>
    public string Run(string command)
    {
        Output.GetStringBuilder().Clear();
        Phone.Run(command);
        return Output.ToString();
    }

    /// <summary>Starts a service stand-in on a free loopback port; returns the app's base address for it.</summary>
    public static string StartServer(string webAppKey)
    {
        var server = DGServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--WebAppKey", webAppKey,
            "--FeedbackFile", FeedbackFile, "--Logging:LogLevel:Default", "Warning" });
        server.StartAsync().GetAwaiter().GetResult();
        return server.Urls.First() + "/dangerousgoodsservice/";
    }
}
