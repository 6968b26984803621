/*
 * Renders an image-oriented drag-and-drop upload field by wrapping a nested MudFileUpload<T> in a
 * MudField. A transparent, full-size file input is laid over either an empty drop prompt or a
 * panel of removable badges. When the inner input reports files, OnFileChangeAsync updates
 * SelectedFiles, builds base64 data-URL previews for small images and raises OnChange. The badge
 * panel shows bound ExistingFileUrls first and then newly picked files. Single-file mode applies
 * when T is IBrowserFile; any other T collects several files, shown as thumbnails.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// Overrides BuildRenderTree, so the base upload markup is replaced by the nested component built
/// here. The inherited Accept, UserAttributes and AppendMultipleFiles values are read from this
/// instance and used for that inner component.
/// </summary>
public class MudUploadImageField2<T> : MudFileUpload<T>
{
    /// <summary>
    /// Both states' outer paper uses this as its class, with a primary border added while a drag is
    /// over it.
    /// </summary>
    private const string DefaultDragClass = "relative rounded-lg border-2 border-dashed mud-width-full mud-height-full z-10 pa-5";
    private const string DefaultDragInputClass = "mud-width-full mud-height-full absolute z-20 overflow-hidden";
    /// <summary>
    /// 10 × 1024 × 1024 bytes. It is both the size above which no preview is made and the read
    /// limit passed to OpenReadStream.
    /// </summary>
    private const long MaxPreviewSize = 10485760L;
    private const string SelectedDragInputClass = "mud-width-full mud-height-full absolute overflow-hidden";

    private const string UploadFileIcon = Icons.Material.Filled.UploadFile;
    private const string CloseIcon = Icons.Material.Filled.Close;
    private const string FileIcon = Icons.Material.Filled.InsertDriveFile;
    private const string AddIcon = Icons.Material.Filled.AddCircle;

    /// <summary>
    /// Set through the reference capture in BuildFileUpload, so it is null until the first render.
    /// Every `FileUpload!` use depends on that render having happened.
    /// </summary>
    protected MudFileUpload<T>? FileUpload { get; set; }

    [Parameter] public Variant Variant { get; set; } = Variant.Text;
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? HelperText { get; set; }
    [Parameter] public string Placeholder { get; set; }= "Drag and drop files here or click to browse file.";
    [Parameter] public string ClearButtonLabel { get; set; } = "Clear";
    [Parameter] public string UploadButtonLabel { get; set; } = "Upload";
    [Parameter] public EventCallback<List<IBrowserFile>> OnChange { get; set; }
    [Parameter] public EventCallback<List<IBrowserFile>> OnUpload { get; set; }
    [Parameter] public List<string> ExistingFileUrls { get; set; } = new();
    [Parameter] public EventCallback<List<string>> ExistingFileUrlsChanged { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; } = null!;

    /// <summary>
    /// Files picked in this session, in pick order. Removal and previews key on these exact
    /// instances.
    /// </summary>
    protected List<IBrowserFile> SelectedFiles { get; set; } = new();
    /// <summary>
    /// Maps each previewable selected file to its data URL. Images over MaxPreviewSize and
    /// non-images have no entry, so they render as a file tile.
    /// </summary>
    private Dictionary<IBrowserFile, string> FilePreviewUrls { get; set; } = new();
    private string? dragClass = DefaultDragClass;
    private string? dragInputClass = DefaultDragInputClass;
    private bool dragOverlayVisible;

    /// <summary>
    /// Receives either a single IBrowserFile or a read-only list, depending on how BuildFileUpload
    /// unpacked the event. In single mode, more than one file shows a warning and returns with the
    /// selection, previews and drag highlight all unchanged. Otherwise the selection is replaced,
    /// or appended to when AppendMultipleFiles is set in multi mode. All previews are then rebuilt
    /// before OnChange fires and a re-render is requested.
    /// </summary>
    protected async Task OnFileChangeAsync(object files)
    {
        if (files is IBrowserFile singleFile)
        {
            SelectedFiles.Clear();
            // Clearing the inner input before adding the new file means only the latest pick is
            // held there.
            await FileUpload!.ClearAsync();
            SelectedFiles.Add(singleFile);
        }
        else if (files is IReadOnlyList<IBrowserFile> readOnlyFiles)
        {
            if (typeof(T) == typeof(IBrowserFile))
            {
                if (readOnlyFiles.Count > 1)
                {
                    Snackbar.Add("Only one file is allowed.", Severity.Warning);
                    return;
                }

                SelectedFiles.Clear();
                await FileUpload!.ClearAsync();
                SelectedFiles.AddRange(readOnlyFiles);
            }
            else
            {
                // Without appending, a second pick of two files after an earlier pick of three
                // leaves two files, not five.
                if (!AppendMultipleFiles)
                {
                    SelectedFiles.Clear();
                    await FileUpload!.ClearAsync();
                }

                SelectedFiles.AddRange(readOnlyFiles);
            }
        }

        // Previews are rebuilt for the whole selection, so earlier files are read again each time
        // new ones are appended.
        FilePreviewUrls.Clear();
        foreach (var file in SelectedFiles)
        {
            // The content-type test ignores case, so "IMAGE/PNG" counts as an image. A
            // 12,000,000-byte JPEG exceeds 10,485,760 and is skipped.
            if (!file.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase) || file.Size > MaxPreviewSize)
            {
                continue;
            }

            FilePreviewUrls[file] = await GetImagePreviewUrlAsync(file);
        }

        if (OnChange.HasDelegate)
        {
            // The live SelectedFiles list is passed, so later removals change the same list the
            // handler received.
            await OnChange.InvokeAsync(SelectedFiles);
        }

        ClearDragClass();
        StateHasChanged();
    }

    /// <summary>
    /// Removes only the first matching entry and its preview. The inner input is left as is. The
    /// re-render comes from the EventCallback created against this component rather than an
    /// explicit StateHasChanged.
    /// </summary>
    private async Task RemoveSelectedFile(IBrowserFile file)
    {
        var index = SelectedFiles.IndexOf(file);
        if (index >= 0)
        {
            SelectedFiles.RemoveAt(index);
        }
        FilePreviewUrls.Remove(file);

        if (OnChange.HasDelegate)
        {
            await OnChange.InvokeAsync(SelectedFiles);
        }
    }

    /// <summary>
    /// Removes the first equal URL from the bound list and reports the updated list through
    /// ExistingFileUrlsChanged for two-way binding. OnChange is then raised with the current
    /// selection, which is unaffected by this removal.
    /// </summary>
    private async Task RemoveExistingFile(string url)
    {
        ExistingFileUrls.Remove(url);
        await ExistingFileUrlsChanged.InvokeAsync(ExistingFileUrls);

        if (OnChange.HasDelegate)
        {
            await OnChange.InvokeAsync(SelectedFiles);
        }
    }

    /// <summary>
    /// Runs on dragenter for both the input and the papers, turning on the primary border
    /// highlight.
    /// </summary>
    private void SetDragClass()
    {
        dragClass = DefaultDragClass + " mud-border-primary";
        dragInputClass = dragInputClass ?? "";
        dragOverlayVisible = true;
    }

    /// <summary>
    /// Runs on dragleave, dragend, drop and after every accepted change, restoring the default
    /// classes.
    /// </summary>
    private void ClearDragClass()
    {
        dragClass = DefaultDragClass;
        dragInputClass = DefaultDragInputClass;
        dragOverlayVisible = false;
    }

    /// <summary>
    /// Reads the whole file into memory and returns a data URL. Base64 grows the size by a third,
    /// so a 3,000,000-byte PNG becomes about 4,000,000 characters in the rendered src. Passing
    /// MaxPreviewSize as the limit matches the caller's size check.
    /// </summary>
    private async Task<string> GetImagePreviewUrlAsync(IBrowserFile file)
    {
        await using var stream = file.OpenReadStream(MaxPreviewSize);
        using var memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream);

        var base64 = Convert.ToBase64String(memoryStream.ToArray());
        return $"data:{file.ContentType};base64,{base64}";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The MudField supplies the label, the chosen variant and the helper text around the
        // upload area, with its underline turned off.
        builder.OpenComponent<MudField>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "Variant", Variant);
        builder.AddComponentParameter(3, "Underline", false);
        builder.AddComponentParameter(4, "HelperText", HelperText);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFileUpload);
        builder.CloseComponent();
    }

    private void BuildFileUpload(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudFileUpload<T>>(6);
        // Drag handlers are attached both here and on each paper, so the highlight follows the
        // pointer over either layer.
        builder.AddComponentParameter(7, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
        builder.AddComponentParameter(8, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(9, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(10, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        // In single mode, one file is passed as args.File. Otherwise the list is requested with
        // its own count as the maximum, so the library's file-count limit never rejects the pick.
        builder.AddComponentParameter(11, "OnFilesChanged", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, args => OnFileChangeAsync(typeof(T) == typeof(IBrowserFile) && args.FileCount == 1 ? args.File : args.GetMultipleFiles(args.FileCount))));
        // Once anything is shown, the class without z-20 is used so the transparent input no
        // longer sits above the badges and the add button, leaving their clicks to reach them.
        builder.AddComponentParameter(12, "InputClass", (SelectedFiles.Any() || ExistingFileUrls.Any()) ? SelectedDragInputClass : DefaultDragInputClass);
        // The input stays full size but invisible, so clicks and drops on the area land on it.
        builder.AddComponentParameter(13, "InputStyle", "opacity:0");
        builder.AddComponentParameter(14, "Class", "flex-1");
        builder.AddComponentParameter(15, "Hidden", false);
        builder.AddComponentParameter(16, "Accept", Accept);
        builder.AddMultipleAttributes(17, UserAttributes);
        builder.AddAttribute(18, "ActivatorContent", (RenderFragment)BuildActivatorContent);
        // The template ignores its context argument and renders from this component's own lists.
        builder.AddAttribute(46, "SelectedTemplate", (RenderFragment<T>)(context => BuildSelectedTemplate));
        builder.AddComponentReferenceCapture(220, value => FileUpload = (MudFileUpload<T>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Shown only while nothing is selected and no existing URL remains. BuildSelectedTemplate
    /// takes over in the opposite case.
    /// </summary>
    private void BuildActivatorContent(RenderTreeBuilder builder)
    {
        if (SelectedFiles.Any() || ExistingFileUrls.Any())
        {
            return;
        }

        builder.OpenComponent<MudPaper>(19);
        builder.AddComponentParameter(20, "Outlined", true);
        builder.AddComponentParameter(21, "Class", dragClass);
        // Both the prompt and the selection panel keep the same minimum height, so the field does
        // not jump between states.
        builder.AddComponentParameter(22, "Style", "min-height:191px");
        builder.AddComponentParameter(23, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
        builder.AddComponentParameter(24, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(25, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(26, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(28);
            paper.AddComponentParameter(29, "Justify", Justify.Center);
            paper.AddComponentParameter(30, "AlignItems", AlignItems.Center);
            paper.AddAttribute(31, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(32);
                stack.AddComponentParameter(33, "Icon", UploadFileIcon);
                stack.AddComponentParameter(34, "Style", "font-size: 3rem;");
                stack.CloseComponent();

                stack.OpenComponent<MudText>(36);
                stack.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, Placeholder)));
                stack.CloseComponent();

                stack.OpenComponent<MudButton>(40);
                stack.AddComponentParameter(41, "Variant", Variant.Outlined);
                stack.AddComponentParameter(42, "Size", MudBlazor.Size.Small);
                stack.AddComponentParameter(43, "Color", MudBlazor.Color.Primary);
                stack.AddAttribute(44, "ChildContent", (RenderFragment)(text => text.AddContent(45, "Choose File")));
                stack.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders nothing when both lists are empty, mirroring the guard in BuildActivatorContent.
    /// </summary>
    private void BuildSelectedTemplate(RenderTreeBuilder builder)
    {
        if (!SelectedFiles.Any() && !ExistingFileUrls.Any())
        {
            return;
        }

        builder.OpenComponent<MudPaper>(47);
        builder.AddComponentParameter(48, "Outlined", true);
        builder.AddComponentParameter(49, "Class", dragClass);
        builder.AddComponentParameter(50, "Style", "min-height:191px");
        builder.AddComponentParameter(51, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
        builder.AddComponentParameter(52, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(53, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(54, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddAttribute(55, "ChildContent", (RenderFragment)(paper =>
        {
            // Single mode centres one large preview. Multi mode left-aligns an add button followed
            // by 120px thumbnails.
            if (typeof(T) == typeof(IBrowserFile))
            {
                paper.OpenComponent<MudStack>(56);
                paper.AddComponentParameter(57, "Row", true);
                paper.AddComponentParameter(58, "Spacing", 5);
                paper.AddComponentParameter(59, "Justify", Justify.Center);
                paper.AddComponentParameter(60, "AlignItems", AlignItems.Center);
                paper.AddComponentParameter(61, "Wrap", Wrap.Wrap);
                paper.AddAttribute(62, "ChildContent", (RenderFragment)(stack => BuildFileBadges(stack, false)));
                paper.CloseComponent();
            }
            else
            {
                paper.OpenComponent<MudStack>(132);
                paper.AddComponentParameter(133, "Row", true);
                paper.AddComponentParameter(134, "Spacing", 5);
                paper.AddComponentParameter(135, "Justify", Justify.FlexStart);
                paper.AddComponentParameter(136, "AlignItems", AlignItems.Start);
                paper.AddComponentParameter(137, "Wrap", Wrap.Wrap);
                paper.AddAttribute(138, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudIconButton>(139);
                    stack.AddComponentParameter(140, "Icon", AddIcon);
                    stack.AddComponentParameter(141, "Color", MudBlazor.Color.Secondary);
                    stack.AddComponentParameter(142, "Variant", Variant.Outlined);
                    stack.AddComponentParameter(143, "Size", MudBlazor.Size.Large);
                    stack.AddComponentParameter(144, "Style", "width:120px;height:120px");
                    stack.AddComponentParameter(145, "Class", "rounded-lg");
                    // Because the input no longer overlays the panel, this button opens the picker
                    // explicitly through the captured inner component.
                    stack.AddComponentParameter(146, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FileUpload!.OpenFilePickerAsync()));
                    stack.CloseComponent();

                    BuildFileBadges(stack, true);
                }));
                paper.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Regions give each loop its own sequence-number scope, so repeated badges with reused numbers
    /// are diffed correctly.
    /// </summary>
    private void BuildFileBadges(RenderTreeBuilder builder, bool thumbnail)
    {
        builder.OpenRegion(147);
        // Existing URLs are always rendered as images, whatever they point to.
        foreach (var file in ExistingFileUrls)
        {
            BuildRemovableBadge(builder,
                EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveExistingFile(file)),
                content => BuildImage(content, file, thumbnail));
        }
        builder.CloseRegion();

        builder.OpenRegion(168);
        foreach (var file in SelectedFiles)
        {
            // Each iteration captures its own file, so each badge removes the file it was rendered
            // for.
            var onClick = EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveSelectedFile(file));
            // A file needs both an image content type and a stored preview to show as an image. An
            // image over the size limit falls through to the tile.
            if (file.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase) && FilePreviewUrls.TryGetValue(file, out var url))
            {
                BuildRemovableBadge(builder, onClick, content => BuildImage(content, url, thumbnail));
            }
            else
            {
                BuildRemovableBadge(builder, onClick, content => BuildFileTile(content, file));
            }
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps the content in an overlapping error-coloured close badge whose click runs the given
    /// removal callback.
    /// </summary>
    private static void BuildRemovableBadge(RenderTreeBuilder builder, EventCallback<MouseEventArgs> onClick, RenderFragment content)
    {
        builder.OpenComponent<MudBadge>(0);
        builder.AddComponentParameter(1, "Icon", CloseIcon);
        builder.AddComponentParameter(2, "Color", MudBlazor.Color.Error);
        builder.AddComponentParameter(3, "Overlap", true);
        builder.AddComponentParameter(4, "Bordered", false);
        builder.AddComponentParameter(5, "BadgeClass", "cursor-pointer");
        builder.AddComponentParameter(6, "Elevation", 25);
        builder.AddComponentParameter(7, "OnClick", onClick);
        builder.AddAttribute(8, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Thumbnails are fixed at 120×120. Otherwise the image is up to 500px wide and 200px tall.
    /// Contain fit keeps the whole image visible in both cases.
    /// </summary>
    private static void BuildImage(RenderTreeBuilder builder, string src, bool thumbnail)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        builder.AddComponentParameter(2, "Class", "rounded-lg");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudImage>(4);
            if (thumbnail)
            {
                paper.AddComponentParameter(5, "Height", 120);
                paper.AddComponentParameter(6, "Width", 120);
            }
            paper.AddComponentParameter(7, "ObjectFit", ObjectFit.Contain);
            paper.AddComponentParameter(8, "ObjectPosition", ObjectPosition.Center);
            paper.AddComponentParameter(9, "Src", src);
            paper.AddComponentParameter(10, "Class", "rounded-lg");
            paper.AddComponentParameter(11, "Style", thumbnail ? "width:120px;height:120px" : "max-width:500px;height:200px");
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Fallback for non-image or unpreviewed files: a 120px square with a file icon and the file
    /// name. Names longer than 100px are cut off with an ellipsis.
    /// </summary>
    private static void BuildFileTile(RenderTreeBuilder builder, IBrowserFile file)
    {
        builder.OpenComponent<MudPaper>(20);
        builder.AddComponentParameter(21, "Outlined", true);
        builder.AddComponentParameter(22, "Class", "d-flex justify-center");
        builder.AddComponentParameter(23, "MaxWidth", "120px");
        builder.AddComponentParameter(24, "MaxHeight", "120px");
        builder.AddComponentParameter(25, "MinHeight", "120px");
        builder.AddComponentParameter(26, "MinWidth", "120px");
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(28);
            paper.AddComponentParameter(29, "Justify", Justify.Center);
            paper.AddComponentParameter(30, "AlignItems", AlignItems.Center);
            paper.AddAttribute(31, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(32);
                stack.AddComponentParameter(33, "Icon", FileIcon);
                stack.AddComponentParameter(34, "Size", MudBlazor.Size.Large);
                stack.CloseComponent();

                stack.OpenComponent<MudText>(35);
                stack.AddComponentParameter(36, "Typo", Typo.body2);
                stack.AddComponentParameter(37, "Class", "text-center");
                stack.AddComponentParameter(38, "Style", "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;max-width:100px");
                stack.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, file.Name)));
                stack.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
