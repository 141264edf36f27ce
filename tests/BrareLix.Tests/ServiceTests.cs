/*
 * Checks the app's traffic with the dangerous goods service: syncing the stored list at start,
 * signed feedback with an optional scaled photo, validation, text limits, and reports of refused
 * or failed requests. Feedback the local service accepts is appended as one JSON line to
 * TestPhone.FeedbackFile, which LastFeedback reads back. A second service, started with another
 * key, turns the app's requests away.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using BrareLix.Models;
using BrareLix.ViewModels;
using SkiaSharp;
using SQLite;
using Xunit;

namespace BrareLix.Tests;

public class ServiceTests
{
    /// <summary>
    /// Lazy, so the refusing service starts once, when a test first needs it. Its key differs from
    /// the app's, so the app's signed requests to it are turned down.
    /// </summary>
    static readonly Lazy<string> RefusingServiceUrl = new(() => TestPhone.StartServer("ANOTHER_KEY"));

    /// <summary>
    /// Counts the Update rows in the phone's stored database, which the tests read as the number of
    /// stored syncs.
    /// </summary>
    static int Syncs(TestPhone phone)
    {
        using var store = new SQLiteConnection(Path.Combine(phone.DataFolder, "DangerousGoods.db3"));
        return store.Table<Update>().Count();
    }

    static JsonElement LastFeedback() =>
        JsonDocument.Parse(File.ReadLines(TestPhone.FeedbackFile).Last()).RootElement;

    /// <summary>
    /// Menu entry 0.3 opens the feedback form: fields 0 name, 1 email, 2 contact toggle, 3 subject,
    /// 4 comments, 5 attachment, 6 submit.
    /// </summary>
    static TestPhone FeedbackForm(string serviceUrl = null)
    {
        var phone = new TestPhone(serviceUrl: serviceUrl);
        phone.Run("menu");
        phone.Run("0.3");
        return phone;
    }

    [Fact]
    public void StartStoresTheListAndKeepsItWhenNothingIsNewer()
    {
        var first = new TestPhone();
        Assert.Contains("[1.0] Battery", first.Run("0 battery"));
        Assert.Equal(DateTime.Today, App.DBService.GetLastUpdated());

        // A second start on the same folder finds nothing newer, so the count stays at 1.
        var second = new TestPhone(first.DataFolder);
        Assert.Contains("[1.0] Battery", second.Run("0 battery"));
        Assert.Equal(1, Syncs(second));
    }

    [Fact]
    public void SubmittedFeedbackReachesTheServiceSigned()
    {
        var phone = FeedbackForm();
        phone.Run("0 Ann");
        phone.Run("1 ann@example.com");
        phone.Run("2");
        phone.Run("3 Camera drone");
        phone.Run("4 Is a camera drone allowed?");
        var sent = phone.Run("6");
        Assert.Contains("ALERT Confirmation: Your feedback has been successfully sent.", sent);
        Assert.Contains("Search for your item here", sent);

        var message = LastFeedback();
        Assert.Equal("Camera drone", message.GetProperty("Subject").GetString());
        Assert.Equal("ann@example.com", message.GetProperty("EmailAddress").GetString());
        Assert.True(message.GetProperty("ContactMe").GetBoolean());
        Assert.True(message.GetProperty("MobileRequest").GetBoolean());
    }

    [Fact]
    public void AttachedPhotoIsScaledNamedRemovableAndSent()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "wide.png");
        using (var bitmap = new SKBitmap(2048, 1024))
        using (var file = File.Create(path))
            bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
        var phone = FeedbackForm();

        // The photo picker reads a path from the console; an empty line cancels and leaves Attach
        // in place.
        Console.SetIn(new StringReader(Environment.NewLine));
        Assert.Contains("[5] (Attach)", phone.Run("5"));
        Console.SetIn(new StringReader(path));
        var attached = phone.Run("5");
        Assert.Contains("wide.png", attached);
        Assert.Contains("[5] (Remove)", attached);
        var removed = phone.Run("5");
        Assert.DoesNotContain("wide.png", removed);
        Assert.Contains("[5] (Attach)", removed);

        Console.SetIn(new StringReader(path));
        phone.Run("5");
        phone.Run("4 A photo of the item");
        Assert.Contains("successfully sent", phone.Run("6"));
        var message = LastFeedback();
        Assert.Equal("wide.png", message.GetProperty("AttachmentName").GetString());
        using var sent = SKBitmap.Decode(Convert.FromBase64String(message.GetProperty("AttachmentBASE64Str").GetString()));
        // The 2048 by 1024 picture arrives halved to 1024 by 512, keeping its shape.
        Assert.Equal((1024, 512), (sent.Width, sent.Height));
    }

    [Fact]
    public void ValidateNeedsAnEmailOnlyForContactAndCommentsOverFiveCharacters()
    {
        // Seven characters of comments pass without a contact request, so no email is needed.
        var form = new ContactViewModel(new DGService()) { Comments = "Lighter" };
        Assert.True(form.Validate());

        form.ContactMe = true;
        form.Email = "ann@example";
        Assert.False(form.Validate());
        Assert.Equal("Invalid email address", form.Error);

        form.Email = "ann@example.com";
        // Exactly 5 characters fail, because comments must be longer than 5.
        form.Comments = "short";
        Assert.False(form.Validate());
        Assert.Equal("Text should be longer than 5 characters", form.Error);
    }

    [Fact]
    public void RefusedOrFailedSubmitAlertsAndKeepsTheForm()
    {
        var refused = FeedbackForm(RefusingServiceUrl.Value);
        refused.Run("4 Is a camera drone allowed?");
        var answer = refused.Run("6");
        Assert.Contains("ALERT Confirmation: Your feedback failed to send.", answer);
        Assert.Contains("[6] (Submit)", answer);

        // With the form still open, the address is changed to a loopback port with no listener.
        // The next submit picks it up without a restart and reports the refused connection.
        Environment.SetEnvironmentVariable("DG_SERVICE_URL", "http://127.0.0.1:1/dangerousgoodsservice/");
        Assert.Contains("ALERT Error Submitting: Connection refused", refused.Run("6"));
    }

    [Fact]
    public void SignatureIsTheSha256OfKeyAndDate()
    {
        var date = "2026-12-13T10:00:00.0000000Z";
        // Lowercase hex of SHA-256 over the UTF-8 bytes of the key followed directly by the date
        // string.
        var expected = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes("YOUR_WEB_APP_KEY" + date)));
        Assert.Equal(expected, new DGService().GetHashedSignature(date));
    }

    [Fact]
    public void RefusedFetchLeavesTheStoredListUntouched()
    {
        var first = new TestPhone();
        // Its fetch is refused, yet the list from the first start is still searched and no second
        // sync is stored.
        var refused = new TestPhone(first.DataFolder, RefusingServiceUrl.Value);
        Assert.Contains("[1.0] Knife", refused.Run("0 knife"));
        Assert.Equal(1, Syncs(refused));
    }

    [Fact]
    public void LongTextIsCutBackToTheLimits()
    {
        var phone = FeedbackForm();
        // Name and subject keep their first 100 characters, comments their first 500.
        Assert.Contains("[0] \"\": " + new string('n', 100) + Environment.NewLine, phone.Run("0 " + new string('n', 150)));
        Assert.Contains("[3] \"\": " + new string('s', 100) + Environment.NewLine, phone.Run("3 " + new string('s', 150)));
        Assert.Contains("[4] \"\": " + new string('c', 500) + Environment.NewLine, phone.Run("4 " + new string('c', 600)));
    }
}
