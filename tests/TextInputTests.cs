/*
 * Renders each rich text input with bUnit, drives it through its DOM elements or child component
 * instances, and asserts on the values raised through the bound callbacks and on the parameters
 * handed to the inner MudBlazor components. One test writes to Preferences.CurrentAppTheme before
 * rendering, so the theme-derived margin and variant it checks are the ones in force at render
 * time. The markdown test sets up the CKEditor interop module before rendering, then verifies
 * create on that module and setData and destroy on the editor object that create returns.
 */
using IxlaLix.Markdown;
using Jalnovik.IxlaLix.Core.Inputs;

namespace Jalnovik.IxlaLix.Inputs.Tests;

public class TextInputTests : InputsTestContext
{
    [Fact]
    public void SRichTextField_typing_updates_the_bound_value_inside_the_labelled_field()
    {
        // value stays null until ValueChanged fires, so the first assert proves the change event
        // reached the callback.
        string? value = null;
        var cut = Render<SRichTextField<string>>(ps => ps
            .Add(p => p.PrimaryText, "Name")
            .Add(p => p.HintText, "Your full name")
            .Add(p => p.ValueChanged, v => value = v));

        // Change raises the input's change event with the new text, as a user edit would.
        cut.Find("input").Change("Ada Lovelace");

        Assert.Equal("Ada Lovelace", value);
        // The hint is read from the inner SRichInputField, so this checks that the outer field
        // passes HintText down to it.
        Assert.Equal("Your full name", cut.FindComponent<SRichInputField>().Instance.HintText);
    }

    [Fact]
    public void SRichTextField_binds_Text_and_converts_with_the_given_Converter()
    {
        string? text = null;
        // The string field is bound through Text/TextChanged instead of Value, while the int field
        // relies on Kilograms to turn typed text into a number.
        var bound = Render<SRichTextField<string>>(ps => ps
            .Add(p => p.PrimaryText, "Name")
            .Add(p => p.Text, "Ada")
            .Add(p => p.TextChanged, v => text = v));
        var weight = 0;
        var converted = Render<SRichTextField<int>>(ps => ps
            .Add(p => p.PrimaryText, "Weight")
            .Add(p => p.Value, 5)
            .Add(p => p.Converter, Kilograms)
            .Add(p => p.ValueChanged, v => weight = v));

        bound.Find("input").Change("Grace");
        // Kilograms.GetFunc strips " kg" and parses the rest: "7 kg" becomes "7" and then 7.
        converted.Find("input").Change("7 kg");

        Assert.Equal("Grace", text);
        Assert.Equal(7, weight);
        // After the change the input shows SetFunc(7) = "7 kg", so the text round-trips through
        // the converter.
        Assert.Equal("7 kg", converted.Find("input").GetAttribute("value"));
        // Re-rendering with Text "Ada" must replace the typed "Grace" in the input, so the
        // parameter wins over the earlier edit.
        bound.Render(ps => ps.Add(p => p.Text, "Ada"));
        Assert.Equal("Ada", bound.Find("input").GetAttribute("value"));
    }

    /// <summary>
    /// A caller's converter that shows whole kilograms with their unit.
    /// </summary>
    private static MudBlazor.Converter<int, string> Kilograms => new() { SetFunc = v => $"{v} kg", GetFunc = s => int.Parse(s!.Replace(" kg", "")) };

    [Fact]
    public void SRichTextField_forwards_Mask_only_for_string_and_Format_only_for_other_types()
    {
        var mask = new PatternMask("00-00");
        // Both fields get the same Mask and Format. The string field must keep only the mask, and
        // the decimal field only the format.
        var text = Render<SRichTextField<string>>(ps => ps.Add(p => p.PrimaryText, "Code").Add(p => p.Mask, mask).Add(p => p.Format, "N2"));
        var number = Render<SRichTextField<decimal>>(ps => ps.Add(p => p.PrimaryText, "Amount").Add(p => p.Mask, mask).Add(p => p.Format, "N2"));

        Assert.Equal("00-00", Assert.IsType<PatternMask>(text.FindComponent<MudTextField<string>>().Instance.Mask).Mask);
        Assert.Null(text.FindComponent<MudTextField<string>>().Instance.Format);
        Assert.Null(number.FindComponent<MudTextField<decimal>>().Instance.Mask);
        Assert.Equal("N2", number.FindComponent<MudTextField<decimal>>().Instance.Format);
    }

    [Fact]
    public void SRichTextField_margin_and_variant_follow_the_theme_unless_given()
    {
        // These theme values are set before either render. The themed field should map
        // ElementDense true to Margin.Dense, while the explicit Margin and Variant on the other
        // field override the theme.
        Preferences.CurrentAppTheme.ElementDense = true;
        Preferences.CurrentAppTheme.FormVariant = Variant.Filled;

        var themed = Render<SRichTextField<string>>(ps => ps.Add(p => p.PrimaryText, "Themed"));
        var given = Render<SRichTextField<string>>(ps => ps.Add(p => p.PrimaryText, "Given").Add(p => p.Margin, Margin.None).Add(p => p.Variant, Variant.Outlined));

        Assert.Equal(Margin.Dense, themed.FindComponent<MudTextField<string>>().Instance.Margin);
        Assert.Equal(Variant.Filled, themed.FindComponent<MudTextField<string>>().Instance.Variant);
        Assert.Equal(Margin.None, given.FindComponent<MudTextField<string>>().Instance.Margin);
        Assert.Equal(Variant.Outlined, given.FindComponent<MudTextField<string>>().Instance.Variant);
    }

    [Fact]
    public void SRichTextArea_is_three_lines_and_typing_updates_the_bound_value()
    {
        string? value = null;
        var cut = Render<SRichTextArea<string>>(ps => ps
            .Add(p => p.PrimaryText, "Notes")
            .Add(p => p.ValueChanged, v => value = v));

        var area = cut.Find("textarea");
        // The newline must reach ValueChanged unchanged.
        area.Change("first\nsecond");

        // The rows attribute is read back as the string "3".
        Assert.Equal("3", area.GetAttribute("rows"));
        Assert.Equal("first\nsecond", value);
    }

    [Fact]
    public void SRichTextArea_shows_the_value_through_the_given_Converter_or_Format()
    {
        var weight = 0;
        var converted = Render<SRichTextArea<int>>(ps => ps
            .Add(p => p.PrimaryText, "Weight")
            .Add(p => p.Value, 5)
            .Add(p => p.Converter, Kilograms)
            .Add(p => p.ValueChanged, v => weight = v));
        var formatted = Render<SRichTextArea<decimal>>(ps => ps.Add(p => p.PrimaryText, "Amount").Add(p => p.Value, 1234.5m).Add(p => p.Format, "N2"));

        // Before any typing, the initial Value 5 is shown as SetFunc(5) = "5 kg".
        Assert.Equal("5 kg", converted.Find("textarea").GetAttribute("value"));
        converted.Find("textarea").Change("7 kg");

        Assert.Equal(7, weight);
        // "N2" gives two decimals and a group separator, so 1234.5m reads "1,234.50". This
        // expectation depends on the current culture using a comma and a dot.
        Assert.Equal("1,234.50", formatted.Find("textarea").GetAttribute("value"));
    }

    [Fact]
    public void MudTextCopyField_shows_a_copy_icon_wired_to_its_adornment_click()
    {
        var cut = Render<MudTextCopyField>(ps => ps.Add(p => p.Value, "copy me"));

        var field = cut.Instance;
        // The copy icon must sit at the end adornment with a click handler attached, and a button
        // must be rendered in that end slot.
        Assert.Equal(Icons.Material.Filled.ContentCopy, field.AdornmentIcon);
        Assert.Equal(Adornment.End, field.Adornment);
        Assert.True(field.OnAdornmentClick.HasDelegate);
        Assert.NotEmpty(cut.FindAll(".mud-input-adornment-end button"));
    }

    [Fact]
    public async Task MudTextFieldMarkdown_hosts_CKEditor_whose_changes_become_Value()
    {
        // The module path must match the one the component imports. The handle returned by create
        // stands for the editor object, so setData and destroy can be verified on it.
        var module = JSInterop.SetupModule("./_content/Jalnovik.IxlaLix.Inputs/ckeditor-interop.js");
        var editor = module.SetupModule("create", _ => true);
        string? value = null;
        var cut = Render<MudTextFieldMarkdown>(ps => ps
            .Add(p => p.Label, "Notes")
            .Add(p => p.Value, "Some **bold** text")
            .Add(p => p.ValueChanged, v => value = v));

        // The initial markdown is expected as the second argument of create.
        Assert.Equal("Some **bold** text", module.VerifyInvoke("create").Arguments[1]);
        Assert.Contains("Notes", cut.Markup);

        // OnEditorChanged is called inside InvokeAsync so it runs on the renderer's dispatcher, as
        // a callback from JavaScript would.
        await cut.InvokeAsync(() => cut.FindComponent<CKEditor>().Instance.OnEditorChanged("# Title"));
        Assert.Equal("# Title", value);

        // A new Value coming from the parent must be pushed into the editor through setData.
        cut.Render(ps => ps.Add(p => p.Value, "New *text*"));
        Assert.Equal("New *text*", editor.VerifyInvoke("setData").Arguments[0]);

        // Disposing the rendered components must call destroy on the editor.
        await DisposeComponentsAsync();
        editor.VerifyInvoke("destroy");
    }
}
