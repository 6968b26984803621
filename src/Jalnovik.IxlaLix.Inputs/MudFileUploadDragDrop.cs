/*
 * Renders a clickable drop area that lists the names of chosen files as chips, with Upload and
 * Clear buttons below it. Each file selection appends up to MaximumFileCount files to two lists
 * kept in step. Clear empties both lists. The area's border class changes while a drag is over it
 * and resets on leave, on drag end, on a file change and on clear. The Upload button only forwards
 * the click to the parent's callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs;

public class MudFileUploadDragDrop : ComponentBase
{
    [Parameter] public string Placeholder { get; set; } = "Drag and drop files here or click to browse file";
    [Parameter] public string ClearButtonLabel { get; set; } = "Clear";
    [Parameter] public string UploadButtonLabel { get; set; } = "Upload";
    [Parameter] public EventCallback<MouseEventArgs> OnUploadButtonClick { get; set; }
    /// <summary>
    /// The cap applies to each selection, not to the total: with 1, picking three files adds only
    /// the first, and a second pick adds another, giving two.
    /// </summary>
    [Parameter] public int MaximumFileCount { get; set; } = 1;

    /// <summary>
    /// Names and files share the same index. The names list drives the chips and whether the
    /// buttons are enabled.
    /// </summary>
    private readonly List<string> uploadFileNameList = new();
    private readonly List<IBrowserFile> uploadFileList = new();

    private void OnInputFilesChanged(InputFileChangeEventArgs e)
    {
        // GetMultipleFiles throws if more files arrive than its limit, so the full FileCount is
        // requested and Take applies the cap.
        foreach (var file in e.GetMultipleFiles(e.FileCount).Take(MaximumFileCount))
        {
            uploadFileList.Add(file);
            uploadFileNameList.Add(file.Name);
        }
        // A completed drop also ends the drag, so the highlight is removed here.
        ClearDragClass();
    }

    private void ClearInputFiles()
    {
        uploadFileList.Clear();
        uploadFileNameList.Clear();
        ClearDragClass();
    }

    const string DefaultDragClass = "relative rounded-lg border-2 border-dashed pa-4 mt-4 mud-width-full mud-height-full z-10";
    string dragClass = DefaultDragClass;
    private void SetDragClass()
    {
      // Adds a primary-coloured border to the base classes while files are dragged over the area.
      dragClass = $"{DefaultDragClass} mud-border-primary";
    }
    private void ClearDragClass()
    {
      dragClass = DefaultDragClass;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudFileUpload<IReadOnlyList<IBrowserFile>>>(0);
        builder.AddComponentParameter(1, "OnFilesChanged",
            EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFilesChanged));
        // Drag enter turns on the highlight; drag leave and drag end restore the default classes.
        builder.AddComponentParameter(2, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
        builder.AddComponentParameter(3, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(4, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        // The input is stretched over the whole area, layered above the paper (z-20 over z-10) and
        // fully transparent, so a click or drop anywhere on the area reaches the file input.
        builder.AddComponentParameter(5, "InputClass", "absolute mud-width-full mud-height-full overflow-hidden z-20");
        builder.AddComponentParameter(6, "InputStyle", "opacity:0");
        builder.AddComponentParameter(7, "Class", "flex-1");
        builder.AddComponentParameter(8, "Hidden", false);
        builder.AddComponentParameter(9, "ActivatorContent", (RenderFragment)(activatorContent =>
        {
            activatorContent.OpenComponent<MudPaper>(10);
            activatorContent.AddComponentParameter(11, "Height", "300px");
            activatorContent.AddComponentParameter(12, "Outlined", true);
            // Reads the current drag class on each render, so highlight changes show up after the
            // event re-renders.
            activatorContent.AddComponentParameter(13, "Class", dragClass);
            activatorContent.AddComponentParameter(14, "ChildContent", (RenderFragment)(paperContent =>
            {
                paperContent.OpenComponent<MudText>(15);
                paperContent.AddComponentParameter(16, "ChildContent",
                    (RenderFragment)(textContent => textContent.AddContent(17, Placeholder)));
                paperContent.CloseComponent();

                foreach (var fileName in uploadFileNameList)
                {
                    paperContent.OpenComponent<MudChip<string>>(18);
                    paperContent.AddComponentParameter(19, "Color", Color.Dark);
                    paperContent.AddComponentParameter(20, "Text", fileName);
                    paperContent.CloseComponent();
                }
            }));
            activatorContent.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(21, "\n\n");

        builder.OpenComponent<MudToolBar>(22);
        builder.AddComponentParameter(23, "Gutters", true);
        builder.AddComponentParameter(24, "Class", "gap-4");
        builder.AddComponentParameter(25, "ChildContent", (RenderFragment)(toolBarContent =>
        {
            toolBarContent.OpenComponent<MudButton>(26);
            // The parent's callback receives only the mouse event; no file data is passed with it.
            toolBarContent.AddComponentParameter(27, "OnClick", OnUploadButtonClick);
            // Both buttons stay disabled until at least one file name is listed.
            toolBarContent.AddComponentParameter(28, "Disabled", !uploadFileNameList.Any());
            toolBarContent.AddComponentParameter(29, "Color", Color.Primary);
            toolBarContent.AddComponentParameter(30, "Variant", Variant.Filled);
            toolBarContent.AddComponentParameter(31, "ChildContent",
                (RenderFragment)(buttonContent => buttonContent.AddContent(32, UploadButtonLabel)));
            toolBarContent.CloseComponent();

            toolBarContent.AddMarkupContent(33, "\n    ");

            toolBarContent.OpenComponent<MudButton>(34);
            toolBarContent.AddComponentParameter(35, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ClearInputFiles));
            toolBarContent.AddComponentParameter(36, "Disabled", !uploadFileNameList.Any());
            toolBarContent.AddComponentParameter(37, "Color", Color.Default);
            toolBarContent.AddComponentParameter(38, "Variant", Variant.Filled);
            toolBarContent.AddComponentParameter(39, "ChildContent",
                (RenderFragment)(buttonContent => buttonContent.AddContent(40, ClearButtonLabel)));
            toolBarContent.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
