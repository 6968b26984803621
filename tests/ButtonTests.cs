/*
 * Renders SRichButton and SRichIconButton through bUnit and checks three things: their texts reach
 * the markup, a click on the rendered button raises OnClick exactly once, and an Href renders an
 * anchor instead. It also checks that SRichButton takes its MudButton variant from the theme's
 * FormVariant unless a Variant is passed.
 */
namespace Jalnovik.IxlaLix.Inputs.Tests;

public class ButtonTests : InputsTestContext
{
    [Fact]
    public void SRichButton_shows_its_label_and_text_and_raises_OnClick()
    {
        var clicks = 0;
        // clicks counts OnClick calls, so a value of 1 after the single Click shows the handler
        // ran once for that click.
        var cut = Render<SRichButton>(ps => ps
            .Add(p => p.PrimaryText, "Save changes")
            .Add(p => p.SecondaryText, "Stores the form")
            .Add(p => p.ButtonText, "Save")
            .Add(p => p.OnClick, () => clicks++));

        cut.Find("button").Click();

        Assert.Equal(1, clicks);
        Assert.Contains("Save changes", cut.Markup);
        Assert.Contains("Stores the form", cut.Markup);
        Assert.Equal("Save", cut.Find("button").TextContent.Trim());
    }

    [Fact]
    public void SRichButton_follows_the_theme_variant_unless_given_and_Href_makes_a_link()
    {
        // Set on the context's scoped preferences before either render, so both buttons see
        // Outlined and only the one without its own Variant is expected to keep it.
        Preferences.CurrentAppTheme.FormVariant = Variant.Outlined;

        var themed = Render<SRichButton>(ps => ps.Add(p => p.PrimaryText, "Themed").Add(p => p.Href, "/docs"));
        var given = Render<SRichButton>(ps => ps.Add(p => p.PrimaryText, "Given").Add(p => p.Variant, Variant.Filled));

        Assert.Equal(Variant.Outlined, themed.FindComponent<MudButton>().Instance.Variant);
        Assert.Equal("/docs", themed.Find("a").GetAttribute("href"));
        Assert.Equal(Variant.Filled, given.FindComponent<MudButton>().Instance.Variant);
    }

    [Fact]
    public void SRichIconButton_raises_OnClick_and_Href_makes_a_link()
    {
        var clicks = 0;
        var cut = Render<SRichIconButton>(ps => ps
            .Add(p => p.PrimaryText, "Favourite")
            .Add(p => p.Icon, Icons.Material.Filled.Favorite)
            .Add(p => p.OnClick, () => clicks++));
        // Rendered without OnClick, so only its anchor and href are checked here.
        var link = Render<SRichIconButton>(ps => ps.Add(p => p.PrimaryText, "Docs").Add(p => p.Href, "/docs"));

        cut.Find("button").Click();

        Assert.Equal(1, clicks);
        Assert.Equal("/docs", link.Find("a").GetAttribute("href"));
    }
}
