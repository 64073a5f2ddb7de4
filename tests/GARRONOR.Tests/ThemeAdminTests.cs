/*
 * Checks the theme selector and the admin view without loading the data set. The theme test clicks
 * dropdown items and checks both the rendered stylesheet link and the JSON value stored under
 * CurrentTheme. The admin test clicks the three reload buttons, then checks the exact requests
 * FakeServer recorded and the forced navigation that follows.
 */
using Bunit;
using Bunit.TestDoubles;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.UI.Views.Default.Admin;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.Tests;

public class ThemeAdminTests
{
    [Fact]
    public void ThemeJob_LinksTheChosenBootswatchSheetKeepsTheChoiceAndDefaultLinksNone()
    {
        using var host = new TestHost();
        var selector = host.Render<ThemeSelector>();
        Assert.Empty(selector.FindAll("link"));

        selector.FindAll("a.dropdown-item").Single(a => a.TextContent == "Darkly").Click();
        Assert.Equal("lib/bootstrap/bootswatch/Darkly/bootstrap.min.css", selector.Find("link").GetAttribute("href"));
        Assert.Equal("\"Darkly\"", host.Storage.Items["CurrentTheme"]);
        // A freshly rendered selector reads the stored choice, so it links the same sheet.
        Assert.Equal("lib/bootstrap/bootswatch/Darkly/bootstrap.min.css", host.Render<ThemeSelector>().Find("link").GetAttribute("href"));

        selector.FindAll("a.dropdown-item").Single(a => a.TextContent == "Default").Click();
        Assert.Empty(selector.FindAll("link"));
        Assert.Equal("\"default\"", host.Storage.Items["CurrentTheme"]);
    }

    [Fact]
    public void ReloadJob_EachButtonSendsItsActionAndThePasswordThenLoadsTheAppAgain()
    {
        using var host = new TestHost();
        var view = host.Render<AdminView>();
        // The password holds &, space and #, which must appear in the query encoded as %26, %20
        // and %23.
        view.Find("input[type=password]").Input("s3&c #1");

        foreach (var button in new[] { "Reload", "ReloadFully", "ReloadModules" })
            view.FindAll("button").Single(b => b.TextContent.Trim() == button).Click();

        Assert.Equal(new[] { "admin/?action=Reload&pass=s3%26c%20%231", "admin/?action=ReloadFully&pass=s3%26c%20%231", "admin/?action=ReloadModules&pass=s3%26c%20%231" },
            host.Server.Requests);
        // bUnit's test navigation manager records history; every entry is expected to force a full
        // load, ending at the app root.
        var nav = (BunitNavigationManager)host.Get<NavigationManager>();
        Assert.Equal("http://localhost/", nav.Uri);
        Assert.All(nav.History, h => Assert.True(h.Options.ForceLoad));
    }
}
