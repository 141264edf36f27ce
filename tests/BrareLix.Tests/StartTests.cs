/*
 * Checks what a start shows, and how the menu and the back command move between pages, each on a
 * new phone.
 */
using Xunit;

namespace BrareLix.Tests;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTermsAndConditionsOnlyOnce()
    {
        var first = new TestPhone();
        var screen = first.Output.ToString();
        Assert.Contains("ALERT Terms & Conditions: This app is a guide only.", screen);
        Assert.Contains("=== Dangerous Goods === (navigation bar #FFEE1B2E)", screen);
        Assert.Contains("[0] \"Search for your item here\": ", screen);

        // A second start on the same data folder skips the terms alert, so that choice is stored
        // there.
        var second = new TestPhone(first.DataFolder);
        Assert.DoesNotContain("Terms & Conditions", second.Output.ToString());
    }

    [Fact]
    public void MenuOpensLinksTermsAndFeedback()
    {
        var phone = new TestPhone();
        Assert.Contains("[0.4] Least Wanted Items", phone.Run("menu"));
        // Each menu pick closes the menu, so it is reopened before the next one.
        Assert.Contains("OPEN https://dangerousgoods.example/leastwanted", phone.Run("0.4"));
        phone.Run("menu");
        Assert.Contains("ALERT Terms & Conditions", phone.Run("0.5"));
        phone.Run("menu");
        Assert.Contains("Request contact from CYNENIX?", phone.Run("0.3"));
    }

    [Fact]
    public void BackClearsTheSearchThenLeavesTheForm()
    {
        var phone = new TestPhone();
        Assert.Contains("[1.0] Knife", phone.Run("0 knife"));
        var cleared = phone.Run("back");
        Assert.Contains("[0] \"Search for your item here\": " + Environment.NewLine, cleared);
        Assert.DoesNotContain("Knife", cleared);

        phone.Run("menu");
        phone.Run("0.3");
        // Back leaves the feedback form for the search page without quitting the app.
        Assert.Contains("Search for your item here", phone.Run("back"));
        Assert.False(phone.Phone.HasQuit);
    }
}
