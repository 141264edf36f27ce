/*
 * Drives the search page through typed commands and checks the printed screen. It covers
 * case-insensitive matching, the feedback offer on a miss, clarified versions of ambiguous terms,
 * item details that show only the fields an item has, and restriction pages. The last test syncs
 * its own small list to check how terms resolve to items.
 */
using BrareLix.Models;
using Xunit;

namespace BrareLix.Tests;

public class SearchTests
{
    [Fact]
    public void SearchListsMatchesOrOffersFeedback()
    {
        // Text after a field number types into that field and runs the search; "list.row" taps a
        // result.
        var phone = new TestPhone();
        var found = phone.Run("0 KNIFE");
        Assert.Contains("[1.0] Knife", found);
        Assert.Contains("[1.1] Pocket knife", found);
        Assert.DoesNotContain("Item cannot be found.", found);

        // After a miss, control 1 opens the feedback form with its subject, field 3, filled in
        // from the term.
        Assert.Contains("Item cannot be found.", phone.Run("0 xyzzy"));
        Assert.Contains("[3] \"\": Item not found - xyzzy", phone.Run("1"));
        phone.Run("back");
        // An empty search after going back clears both the notice and every result row.
        var cleared = phone.Run("0");
        Assert.DoesNotContain("Item cannot be found.", cleared);
        Assert.DoesNotContain("[1", cleared);
    }

    [Fact]
    public void AmbiguousTermListsItsClarifiedVersions()
    {
        var phone = new TestPhone();
        phone.Run("0 battery");
        // Tapping an ambiguous term lists its clarified versions instead of item details.
        var versions = phone.Run("1.0");
        Assert.Contains("[1.0] Spare lithium battery", versions);
        Assert.Contains("[1.1] Battery installed in a device", versions);
        Assert.Contains("Battery installed in a device" + Environment.NewLine + "[0] tap: Permitted in carry-on", phone.Run("1.1"));

        phone.Run("back");
        // The power bank term leads to the same spare battery version.
        Assert.Contains("[1.0] Power bank", phone.Run("0 power"));
        Assert.Contains("[1.0] Spare lithium battery", phone.Run("1.0"));
        Assert.Contains("Spare lithium battery" + Environment.NewLine + "[0] tap: Permitted in carry-on", phone.Run("1.0"));
    }

    [Fact]
    public void ItemDetailsShowRestrictionsAndOnlyTheFieldsTheItemHas()
    {
        var phone = new TestPhone();
        phone.Run("0 knife");
        var knife = phone.Run("1.0");
        Assert.Contains("[0] tap: Not permitted in carry-on baggage", knife);
        Assert.Contains("[1] tap: Permitted in checked baggage", knife);
        Assert.Contains("[2] tap: Security item", knife);
        // Sections for fields the knife lacks are left out entirely.
        Assert.DoesNotContain("Conditions", knife);
        Assert.DoesNotContain("Quantity Limit", knife);

        phone.Run("back");
        phone.Run("0 camping");
        var stove = phone.Run("1.0");
        Assert.Contains("Conditions" + Environment.NewLine + "Empty of all fuel", stove);
        Assert.DoesNotContain("Quantity Limit", stove);
        Assert.DoesNotContain("Security item", stove);
    }

    [Fact]
    public void RestrictionPageLinksTheSecurityOfficeAndDismisses()
    {
        var phone = new TestPhone();
        phone.Run("0 knife");
        phone.Run("1.0");
        // The carry-on restriction has no office link, and the next 0 closes it again.
        Assert.DoesNotContain("Office Of Transport Security", phone.Run("0"));
        phone.Run("0");
        Assert.Contains("[0] (Office Of Transport Security)", phone.Run("2"));
        Assert.Contains("OPEN http://travelsecure.infrastructure.gov.au" + Environment.NewLine, phone.Run("0"));
        // Control 1 dismisses the restriction page and returns to the knife's details.
        Assert.Contains("Knife" + Environment.NewLine + "[0] tap:", phone.Run("1"));
    }

    [Fact]
    public async Task SearchTermsResolveItemsAndClarifiedTermsAmongAllTerms()
    {
        // Creating a phone sets up App.DBService and a fresh data folder before the sync replaces
        // the list.
        new TestPhone();
        App.DBService.SyncDB(new DangerousGoods
        {
            items = new List<Item> { new Item { Id = 1, Name = "One" }, new Item { Id = 2, Name = "Two" } },
            terms = new[] { "Alpha", "Alpha two", "Beta", "Alpha lonely", "Alpha dangling", "Gamma" }
                .Select((term, i) => new TermModel { Id = i + 1, Term = term }).ToList(),
            termItems = new List<TermItem>
            {
                new TermItem { termId = 1, itemId = 1 },
                new TermItem { termId = 2, clarifiedTermId = 3 },
                new TermItem { termId = 3, itemId = 2 },
                new TermItem { termId = 5, clarifiedTermId = 6 }
            }
        });

        // Traced: term 1 maps to item 1. Term 2 clarifies to term 3, which maps to item 2. Term 5
        // clarifies to term 6, which has no item, so it comes back empty. Term 4 has no link and
        // is left out.
        var found = (await App.DBService.GetSearchTermsAsync("alpha")).ToDictionary(model => model.Term);

        Assert.Equal(new[] { "Alpha", "Alpha dangling", "Alpha two" }, found.Keys.Order());
        Assert.Equal(1, Assert.Single(found["Alpha"]).DisplayItemId);
        var clarified = Assert.Single(found["Alpha two"]);
        Assert.Equal(3, found["Alpha two"].ClarifyTermId);
        Assert.Equal(("Beta", 2, 0), (clarified.DisplayTerm, clarified.DisplayItemId, clarified.ClarifyTermId));
        Assert.Empty(found["Alpha dangling"]);
    }
}
