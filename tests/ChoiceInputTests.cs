/*
 * Tests the choice inputs (SRichSelect, SRichSlider, SRichSwitch, SRichFontControl) and AppTheme's
 * font-step helpers. Each test drives either the inner MudBlazor control or its DOM input, then
 * reads the bound callbacks and the UserUIPreferences the context registers. Select tests render
 * beside a popover provider, because the opened item list renders there, and they pick items from
 * that provider. A font control writes its step into SystemFontScale or ContentFontScale according
 * to its FontSizeType.
 */
using Jalnovik.IxlaLix.Core.Inputs;

namespace Jalnovik.IxlaLix.Inputs.Tests;

public class ChoiceInputTests : InputsTestContext
{
    /// <summary>
    /// Builds a select over three fixed items, then runs the test's own parameters after them, so a
    /// test adds callbacks and options on top of the shared label and items.
    /// </summary>
    private IRenderedComponent<SRichSelect<string>> RenderFruitSelect(Action<ComponentParameterCollectionBuilder<SRichSelect<string>>> parameters) =>
        RenderWithPopovers<SRichSelect<string>>(ps =>
        {
            ps.Add(p => p.PrimaryText, "Fruit");
            foreach (var fruit in new[] { "Apple", "Banana", "Cherry" })
                ps.AddChildContent<SRichSelectItem<string>>(item => item.Add(p => p.Value, fruit));
            parameters(ps);
        });

    /// <summary>
    /// Searches the popover provider rather than the select's own markup, since the opened list
    /// renders there; Single fails the test when the text matches no item or several.
    /// </summary>
    private void Pick(IRenderedComponent<SRichSelect<string>> cut, string text) =>
        Popovers.FindAll(".mud-list-item").Single(item => item.TextContent.Contains(text)).Click();

    [Fact]
    public async Task SRichSelect_picking_an_item_updates_the_value_and_ToStringFunc_shapes_the_text()
    {
        string? value = null;
        var cut = RenderFruitSelect(ps => ps
            .Add(p => p.ToStringFunc, fruit => fruit?.ToUpperInvariant()!)
            .Add(p => p.ValueChanged, v => value = v));

        // OpenMenu runs on the renderer's dispatcher through InvokeAsync; until the menu is open
        // there are no list items to pick.
        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.OpenMenu());
        // Items are matched by their displayed text, so the pick uses the ToStringFunc form, upper
        // case.
        Pick(cut, "CHERRY");

        // ValueChanged still receives the raw item, not the shaped text; WaitForAssertion retries
        // because the pick may finish after Click returns.
        cut.WaitForAssertion(() => Assert.Equal("Cherry", value));
        Assert.Equal("CHERRY", cut.FindComponent<MudSelect<string>>().Instance.Text);
    }

    [Fact]
    public async Task SRichSelect_with_MultiSelection_hands_every_chosen_value_to_SelectedValuesChanged()
    {
        IEnumerable<string>? selected = null;
        var cut = RenderFruitSelect(ps => ps
            .Add(p => p.MultiSelection, true)
            .Add(p => p.SelectedValuesChanged, values => selected = values));

        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.OpenMenu());
        Pick(cut, "Apple");
        // The first pick is awaited before the second, so the second click acts on a selection
        // that already holds Apple.
        cut.WaitForAssertion(() => Assert.Equal(["Apple"], selected!));
        Pick(cut, "Cherry");

        // Order makes the check independent of the order in which the select reports the chosen
        // values.
        cut.WaitForAssertion(() => Assert.Equal(["Apple", "Cherry"], selected!.Order()));
    }

    [Fact]
    public void SRichSlider_moving_it_updates_the_bound_value()
    {
        var value = 0;
        var cut = Render<SRichSlider<int>>(ps => ps
            .Add(p => p.PrimaryText, "Volume")
            .Add(p => p.Max, 100)
            .Add(p => p.Step, 10)
            .Add(p => p.ValueChanged, v => value = v));

        // Change sends "40" as the range input's new value; with Step 10 and Max 100 that is a
        // reachable position, so ValueChanged receives 40 as an int.
        cut.Find("input[type=range]").Change("40");

        Assert.Equal(40, value);
    }

    [Fact]
    public void SRichSwitch_a_click_on_the_field_toggles_a_bool_and_a_nullable_bool()
    {
        var flag = false;
        bool? maybe = null;
        var plain = Render<SRichSwitch<bool>>(ps => ps
            .Add(p => p.PrimaryText, "Enabled")
            .Add(p => p.Value, flag)
            .Add(p => p.ValueChanged, v => flag = v));
        var nullable = Render<SRichSwitch<bool?>>(ps => ps
            .Add(p => p.PrimaryText, "Maybe")
            .Add(p => p.Value, maybe)
            .Add(p => p.ValueChanged, v => maybe = v));

        // The click goes to the field's first div, not the checkbox, which is the activation area
        // the last assertion expects to be enabled.
        plain.Find("div").Click();
        nullable.Find("div").Click();

        Assert.True(flag);
        // A null bool? toggles to true, just as false does for the plain bool.
        Assert.True(maybe);
        Assert.True(plain.FindComponent<SRichInputField>().Instance.ActivationAreaEnabled);
    }

    [Fact]
    public void SRichSwitch_a_click_on_a_disabled_or_read_only_field_leaves_the_value()
    {
        var disabled = Render<SRichSwitch<bool>>(ps => ps.Add(p => p.PrimaryText, "Off").Add(p => p.Disabled, true));
        var readOnly = Render<SRichSwitch<bool>>(ps => ps.Add(p => p.PrimaryText, "Fixed").Add(p => p.ReadOnly, true));

        // The field's click reaches no handler, so nothing toggles.
        Assert.Throws<MissingEventHandlerException>(() => disabled.Find("div").Click());
        Assert.Throws<MissingEventHandlerException>(() => readOnly.Find("div").Click());
        // The disabled switch keeps its default false after the rejected click.
        Assert.False(disabled.Instance.Value);
    }

    [Fact]
    public void SRichSwitch_a_click_on_the_switch_itself_raises_ValueChanged()
    {
        var flag = false;
        var cut = Render<SRichSwitch<bool>>(ps => ps
            .Add(p => p.PrimaryText, "Enabled")
            .Add(p => p.ValueChanged, v => flag = v));

        // Change(true) acts on the checkbox itself, bypassing the field's activation area, and
        // must still reach ValueChanged.
        cut.Find("input[type=checkbox]").Change(true);

        Assert.True(flag);
    }

    [Fact]
    public void SRichSwitch_converts_the_checked_state_with_the_given_Converter()
    {
        string? answer = null;
        // SetFunc turns the string "no" into false for display, and GetFunc turns a checked true
        // back into "yes", so checking the box raises "yes".
        var cut = Render<SRichSwitch<string>>(ps => ps
            .Add(p => p.PrimaryText, "Agree")
            .Add(p => p.Value, "no")
            .Add(p => p.Converter, new MudBlazor.Converter<string, bool?> { SetFunc = v => v == "yes", GetFunc = b => b == true ? "yes" : "no" })
            .Add(p => p.ValueChanged, v => answer = v));

        cut.Find("input[type=checkbox]").Change(true);

        Assert.Equal("yes", answer);
    }

    [Fact]
    public void SRichFontControl_stores_each_step_in_the_preferences_and_reset_returns_to_100_percent()
    {
        var values = new List<float>();
        var resets = 0;
        // cut reports its steps through ValueChanged and OnReset; content sets only FontSizeType,
        // so its slider writes ContentFontScale.
        var cut = Render<SRichFontControl>(ps => ps
            .Add(p => p.PrimaryText, "Text size")
            .Add(p => p.Value, 1.0f)
            .Add(p => p.ValueChanged, v => values.Add(v))
            .Add(p => p.OnReset, () => resets++));
        var content = Render<SRichFontControl>(ps => ps
            .Add(p => p.PrimaryText, "Content size")
            .Add(p => p.FontSizeType, FontSizeType.Content));

        // The reset button is expected to be disabled while Value is already 1.0, that is 100%.
        Assert.True(cut.Find("button").HasAttribute("disabled"));
        // Empty tick labels are filtered out, leaving the three named ones in their order.
        Assert.Equal(["Tiny", "100%", "Huge"], cut.FindComponent<MudSlider<int>>().Instance.TickMarkLabels!.Where(label => label != ""));
        var last = AppTheme.FontScaleSteps.Length - 1;
        // The slider moves over step indices, not scales: with the current steps the last index is
        // 5, whose scale 1.5f is expected in SystemFontScale and in the single ValueChanged call.
        cut.Find("input[type=range]").Input(last.ToString());
        // Index 0 on the content control maps to the first step, 0.8f, in ContentFontScale.
        content.Find("input[type=range]").Input("0");

        Assert.Equal(AppTheme.FontScaleSteps[^1], Preferences.SystemFontScale);
        Assert.Equal(AppTheme.FontScaleSteps[0], Preferences.ContentFontScale);
        Assert.Equal(AppTheme.FontScaleSteps[^1], values.Single());

        // Re-rendered with the new Value, so the reset button, which is disabled at 100%, can be
        // clicked.
        cut.Render(ps => ps.Add(p => p.Value, AppTheme.FontScaleSteps[^1]));
        cut.Find("button").Click();

        // Reset puts 1.0 into the preferences and into ValueChanged, and raises OnReset once.
        Assert.Equal(1.0f, Preferences.SystemFontScale);
        Assert.Equal(1.0f, values[^1]);
        Assert.Equal(1, resets);
    }

    [Fact]
    public void AppTheme_finds_the_nearest_font_step_and_clamps_a_step_index()
    {
        // Steps are read from AppTheme, so the test holds for any ascending list that contains 1.0
        // and has a step above it.
        var steps = AppTheme.FontScaleSteps;
        var hundred = Array.IndexOf(steps, 1.0f);

        Assert.Equal(steps.Order(), steps);
        Assert.Equal(hundred, AppTheme.GetStepIndex(1.0f));
        // With 1.1f as the next step, 40% of the gap gives 1.04f, nearer 1.0, and 60% gives 1.06f,
        // nearer 1.1f, so the index switches between the two.
        Assert.Equal(hundred, AppTheme.GetStepIndex(1.0f + (steps[hundred + 1] - 1.0f) * 0.4f));
        Assert.Equal(hundred + 1, AppTheme.GetStepIndex(1.0f + (steps[hundred + 1] - 1.0f) * 0.6f));
        // Values outside the list snap to its ends: 0.01f to index 0, 10f to the last index.
        Assert.Equal(0, AppTheme.GetStepIndex(0.01f));
        Assert.Equal(steps.Length - 1, AppTheme.GetStepIndex(10f));
        // GetScaleForStep clamps the index: -3 gives the first scale and Length + 5 gives the
        // last.
        Assert.Equal(steps[0], AppTheme.GetScaleForStep(-3));
        Assert.Equal(steps[^1], AppTheme.GetScaleForStep(steps.Length + 5));
    }
}
