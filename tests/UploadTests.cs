/*
 * Exercises the upload components by rendering them, feeding files into their last InputFile
 * through bUnit's UploadFiles, and clicking buttons found by their label. Each test then asserts
 * on chips, table cells and image sources, and on the lists passed to OnChange, OnUpload and
 * ExistingFileUrlsChanged. Text builds plain files of a chosen length. Image wraps the fixed Png
 * bytes with an image/png content type, so a preview can be matched against a data URL built from
 * the same bytes. Sizes and previews are checked inside WaitForAssertion because they may appear
 * only in a later render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Jalnovik.IxlaLix.Inputs.Tests;

public class UploadTests : InputsTestContext
{
    /// <summary>
    /// These bytes serve both as the uploaded image content and as the source for the expected data
    /// URL, so the two always agree.
    /// </summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");

    /// <summary>
    /// The file holds size 'x' characters, and the size tests rely on each one counting as one
    /// byte.
    /// </summary>
    private static InputFileContent Text(string name, int size = 5) => InputFileContent.CreateFromText(new string('x', size), name);

    private static InputFileContent Image(string name) => InputFileContent.CreateFromBinary(Png, name, contentType: "image/png");

    /// <summary>
    /// [^1] takes the last InputFile, for components that render more than one.
    /// </summary>
    private static void Pick(IRenderedComponent<IComponent> cut, params InputFileContent[] files) =>
        cut.FindComponents<InputFile>()[^1].UploadFiles(files);

    /// <summary>
    /// Single throws when no button, or more than one, has exactly this trimmed text. A renamed or
    /// duplicated label therefore fails the test here.
    /// </summary>
    private static AngleSharp.Dom.IElement Button(IRenderedComponent<IComponent> cut, string text) =>
        cut.FindAll("button").Single(b => b.TextContent.Trim() == text);

    [Fact]
    public void MudFileUploadDragDrop_lists_picked_files_as_chips_uploads_and_clears()
    {
        var uploads = 0;
        var cut = Render<MudFileUploadDragDrop>(ps => ps
            .Add(p => p.MaximumFileCount, 3)
            .Add(p => p.OnUploadButtonClick, () => uploads++));
        // Upload must be disabled while no file is picked.
        Assert.True(Button(cut, "Upload").HasAttribute("disabled"));

        Pick(cut, Text("a.txt"), Text("b.txt"));
        Assert.Equal(["a.txt", "b.txt"], cut.FindAll(".mud-chip").Select(c => c.TextContent.Trim()));

        // Upload then Clear: the callback must run exactly once, and Clear must remove every chip.
        Button(cut, "Upload").Click();
        Button(cut, "Clear").Click();

        Assert.Equal(1, uploads);
        Assert.Empty(cut.FindAll(".mud-chip"));

        // With MaximumFileCount 3, four picked files keep only the first three as chips.
        Pick(cut, Text("c.txt"), Text("d.txt"), Text("e.txt"), Text("f.txt"));
        Assert.Equal(["c.txt", "d.txt", "e.txt"], cut.FindAll(".mud-chip").Select(c => c.TextContent.Trim()));
    }

    [Fact]
    public void MudFileUploadDragDrop2_lists_pending_files_with_sizes_appends_uploads_and_removes_existing_urls()
    {
        List<IBrowserFile>? changed = null, uploaded = null;
        List<string>? existing = null;
        // AppendMultipleFiles makes the second Pick add to the first instead of replacing it,
        // which is why both names reach OnChange.
        var cut = RenderWithPopovers<MudFileUploadDragDrop2<IReadOnlyList<IBrowserFile>>>(ps => ps
            .Add(p => p.AppendMultipleFiles, true)
            .Add(p => p.ExistingFileUrls, ["files/old.pdf"])
            .Add(p => p.ExistingFileUrlsChanged, urls => existing = urls)
            .Add(p => p.OnChange, files => changed = files)
            .Add(p => p.OnUpload, files => uploaded = files));

        // 1536 bytes is 1.5 × 1024, so it must read "1.5 KB".
        Pick(cut, Text("notes.txt", 1536));
        Pick(cut, Text("more.txt"));
        Assert.Equal(["notes.txt", "more.txt"], changed!.Select(f => f.Name));
        cut.WaitForAssertion(() => Assert.Contains("1.5 KB", cut.Markup));
        // The existing URL is expected as a link that opens in a new tab.
        Assert.Equal("files/old.pdf", cut.Find("a[target=_blank]").GetAttribute("href"));

        Button(cut, "Upload").Click();
        Assert.Equal(["notes.txt", "more.txt"], uploaded!.Select(f => f.Name));

        // Clicking the last error-styled button is expected to remove the only existing URL, so
        // ExistingFileUrlsChanged receives an empty list.
        cut.FindAll("button.mud-error-text").Last().Click();
        Assert.Empty(existing!);

        Button(cut, "Clear").Click();
        cut.WaitForAssertion(() => Assert.DoesNotContain("notes.txt", cut.Markup));
    }

    [Fact]
    public void File_sizes_read_in_B_up_to_1023_then_KB_then_MB_from_1048576()
    {
        // These are boundary sizes. 1023 stays in bytes and 1024 is "1 KB". 1048575 / 1024 ≈
        // 1023.999 rounds to "1024 KB", 1048576 is "1 MB", and 1572864 = 1.5 × 1048576 gives "1.5
        // MB".
        var files = new[] { Text("a", 1023), Text("b", 1024), Text("c", 1048575), Text("d", 1048576), Text("e", 1572864) };
        var expected = new[] { "1023 B", "1 KB", "1024 KB", "1 MB", "1.5 MB" };
        // Both components get the same files, so both must format sizes identically.
        var dragDrop = RenderWithPopovers<MudFileUploadDragDrop2<IReadOnlyList<IBrowserFile>>>(_ => { });
        var imageField = RenderWithPopovers<MudUploadImageField<IReadOnlyList<IBrowserFile>>>(_ => { });

        Pick(dragDrop, files);
        Pick(imageField, files);

        dragDrop.WaitForAssertion(() => Assert.All(expected, size => Assert.Contains(size, dragDrop.FindAll("td").Select(td => td.TextContent.Trim()))));
        imageField.WaitForAssertion(() => Assert.All(expected, size => Assert.Contains(size, imageField.FindAll("td").Select(td => td.TextContent.Trim()))));
    }

    [Fact]
    public void MudUploadImageField_previews_picked_images_and_existing_urls_and_hands_them_on()
    {
        List<IBrowserFile>? uploaded = null;
        var cut = RenderWithPopovers<MudUploadImageField<IReadOnlyList<IBrowserFile>>>(ps => ps
            .Add(p => p.ExistingFileUrls, ["images/old.png"])
            .Add(p => p.OnUpload, files => uploaded = files));

        // A picked image and an existing URL must both appear as img sources after Upload.
        Pick(cut, Image("new.png"));
        Button(cut, "Upload").Click();

        cut.WaitForAssertion(() =>
        {
            var sources = cut.FindAll("img").Select(img => img.GetAttribute("src")).ToList();
            Assert.Contains("data:image/png;base64," + Convert.ToBase64String(Png), sources);
            Assert.Contains("images/old.png", sources);
        });
        // OnUpload receives only the picked file, never the existing URLs.
        Assert.Equal("new.png", uploaded!.Single().Name);
    }

    [Fact]
    public void MudUploadImageField2_shows_images_as_previews_other_files_as_named_tiles_and_removes_existing_urls()
    {
        List<IBrowserFile>? changed = null;
        List<string>? existing = null;
        var cut = RenderWithPopovers<MudUploadImageField2<IReadOnlyList<IBrowserFile>>>(ps => ps
            .Add(p => p.Label, "Attachments")
            .Add(p => p.ExistingFileUrls, ["images/old.png"])
            .Add(p => p.ExistingFileUrlsChanged, urls => existing = urls)
            .Add(p => p.OnChange, files => changed = files));

        Pick(cut, Image("new.png"), Text("notes.txt"));

        Assert.Contains("Attachments", cut.Markup);
        Assert.Equal(["new.png", "notes.txt"], changed!.Select(f => f.Name));
        var sources = cut.FindAll("img").Select(img => img.GetAttribute("src")).ToList();
        // The existing URL comes first, then the new image's preview, and the text file adds no
        // img.
        Assert.Equal(["images/old.png", "data:image/png;base64," + Convert.ToBase64String(Png)], sources);
        Assert.Contains("notes.txt", cut.Find(".mud-paper .mud-typography-body2").TextContent);

        // Removing the existing URL through its badge must leave the picked files in OnChange
        // untouched.
        cut.FindAll("span.mud-badge")[0].Click();
        Assert.Empty(existing!);
        Assert.Equal(["new.png", "notes.txt"], changed!.Select(f => f.Name));

        // The rounded-lg button must open the browser file picker through the
        // mudFileUpload.openFilePicker interop call.
        cut.FindAll("button").First(b => b.ClassList.Contains("rounded-lg")).Click();
        JSInterop.VerifyInvoke("mudFileUpload.openFilePicker");
    }

    [Fact]
    public void Image_fields_list_an_image_over_10_MB_without_a_preview()
    {
        // 10 × 1024 × 1024 + 1 = 10485761 bytes, one byte over 10 MB, so the file is listed but
        // given no preview.
        var big = InputFileContent.CreateFromBinary(new byte[10 * 1024 * 1024 + 1], "big.png", contentType: "image/png");
        var imageField = RenderWithPopovers<MudUploadImageField<IReadOnlyList<IBrowserFile>>>(_ => { });
        var imageField2 = RenderWithPopovers<MudUploadImageField2<IReadOnlyList<IBrowserFile>>>(_ => { });

        Pick(imageField, big, Image("small.png"));
        Pick(imageField2, big);

        imageField.WaitForAssertion(() => Assert.Contains("big.png", imageField.FindAll("td").Select(td => td.TextContent.Trim())));
        // Only small.png gets an img.
        Assert.Single(imageField.FindAll("img"));
        Assert.Contains("big.png", imageField2.Find(".mud-paper .mud-typography-body2").TextContent);
        Assert.Empty(imageField2.FindAll("img"));
    }

    [Fact]
    public void MudUploadImageField2_warns_when_several_files_even_past_MaximumFileCount_reach_a_single_file_field_and_keeps_the_selection()
    {
        // The IBrowserFile type argument makes this a single-file field.
        var cut = RenderWithPopovers<MudUploadImageField2<IBrowserFile>>(ps => ps.Add(p => p.Label, "Avatar"));
        Pick(cut, Image("first.png"));

        // Range(2, 11) yields 2 through 12, eleven files in one pick, which is more than one file
        // and beyond MaximumFileCount.
        Pick(cut, Enumerable.Range(2, 11).Select(i => Image($"{i}.png")).ToArray());

        // The snackbar service is taken from the test's service container to inspect what was
        // shown.
        var snackbar = Services.GetRequiredService<ISnackbar>();
        Assert.Contains(snackbar.ShownSnackbars, s => s.Message == "Only one file is allowed." && s.Severity == Severity.Warning);
        // The earlier first.png selection must remain as the only preview.
        Assert.Single(cut.FindAll("img"));
    }
}
