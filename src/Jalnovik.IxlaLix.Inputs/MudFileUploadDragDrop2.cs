/*
 * A drag-and-drop file picker that wraps an inner MudFileUpload, collects the files it reports
 * into a pending list, and renders that list and a list of existing file URLs as grids, each with
 * per-row delete actions. Drag events on the inner upload swap the drop zone's border class. Every
 * file arrives through the FilesChanged callback, which updates SelectedFiles and raises OnChange.
 * The Upload button only hands SelectedFiles to OnUpload. Removing an existing URL edits the
 * caller's list in place and then raises ExistingFileUrlsChanged.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.IO;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// Inherits Accept, AppendMultipleFiles and UserAttributes from the base upload and forwards them
/// to the inner instance it renders, because overriding BuildRenderTree replaces the base
/// component's own markup.
/// </summary>
public class MudFileUploadDragDrop2<T> : MudFileUpload<T>
{
    /// <summary>
    /// Resting style of the drop zone. SetDragClass appends mud-border-primary to it while a drag
    /// is over the input, and ClearDragClass restores it.
    /// </summary>
    const string DefaultDragClass = "relative rounded-lg border-2 pa-10 border-dashed mud-width-full mud-height-full z-10";

    const string UploadFileIcon = Icons.Material.Filled.UploadFile;
    const string DeleteIcon = Icons.Material.Outlined.Delete;
    const string DownloadIcon = Icons.Material.Outlined.Download;

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it stays null until the first render has
    /// completed.
    /// </summary>
    protected MudFileUpload<T> FileUpload { get; set; } = null!;

    /// <summary>
    /// Raised with the selected files whenever the selection changes.
    /// </summary>
    [Parameter]
    public EventCallback<List<IBrowserFile>> OnChange { get; set; }

    /// <summary>
    /// Raised with the selected files when the upload button is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<List<IBrowserFile>> OnUpload { get; set; }

    /// <summary>
    /// Existing file URLs to display, e.g., existing attachements.
    /// </summary>
    [Parameter]
    public List<string> ExistingFileUrls { get; set; } = [];

    /// <summary>
    /// Raised when the user removes an existing file URL, e.g. in order to remove an existing attachement.
    /// </summary>
    [Parameter]
    public EventCallback<List<string>> ExistingFileUrlsChanged { get; set; }

    /// <summary>
    /// Text that is displayed when the control is empty. Default is 'Drag and drop files here or click to browse file'
    /// </summary>
    [Parameter]
    public string Placeholder { get; set; } = "Drag and drop files here or click to browse file.";

    /// <summary>
    /// The label for the 'Clear' button.
    /// </summary>
    [Parameter]
    public string ClearButtonLabel { get; set; } = "Clear";

    /// <summary>
    /// The label for the 'Upload' button.
    /// </summary>
    [Parameter]
    public string UploadButtonLabel { get; set; } = "Upload";

    /// <summary>
    /// Read by BuildActivatorContent on each render. Drag callbacks are created with this component
    /// as receiver, so changing it re-renders the drop zone.
    /// </summary>
    string dragClass = DefaultDragClass;

    /// <summary>
    /// The same list instance goes to OnChange, OnUpload and the grid's Items. A handler that keeps
    /// the reference sees every later add, remove and clear.
    /// </summary>
    protected List<IBrowserFile> SelectedFiles { get; set; } = new List<IBrowserFile>();

    /// <summary>
    /// A single file replaces the whole selection. A list is appended only when AppendMultipleFiles
    /// is true. For example, with 2 pending files and 3 newly picked, the result is 5 files when
    /// appending and 3 when not. Any other T value matches no case and leaves the list untouched,
    /// but OnChange is still raised.
    /// </summary>
    protected async Task OnFileChangeAsync(T files)
    {
        switch (files)
        {
            case IBrowserFile file:
                // clear existing files if no append
                SelectedFiles.Clear();
                SelectedFiles.Add(file);
                break;
            case IReadOnlyList<IBrowserFile> listOfFiles:
                if (!AppendMultipleFiles)
                    SelectedFiles.Clear();
                SelectedFiles.AddRange(listOfFiles);
                break;
        }

        if (OnChange.HasDelegate)
        {
            await OnChange.InvokeAsync(SelectedFiles);
        }

        // Re-renders so the pending grid and the enabled state of the toolbar buttons follow the
        // new list.
        StateHasChanged();
    }

    /// <summary>
    /// The selection is not cleared after OnUpload returns. Clearing is left to the Clear button or
    /// to the handler.
    /// </summary>
    private async Task OnUploadButtonClick()
    {
        if (OnUpload.HasDelegate)
        {
            await OnUpload.InvokeAsync(SelectedFiles);
        }
    }

    // Remove a selected file
    async Task RemoveSelectedFile(IBrowserFile file)
    {
        // IndexOf uses the files' equality, and only the first match is removed. A file that is
        // not in the list is ignored, but OnChange is still raised.
        var index = SelectedFiles.IndexOf(file);
        if (index >= 0)
        {
            SelectedFiles.RemoveAt(index);
        }

        if (OnChange.HasDelegate)
        {
            await OnChange.InvokeAsync(SelectedFiles);
        }
    }

    // Remove an existing file
    async Task RemoveExistingFile(string url)
    {
        // Mutates the parameter list owned by the parent and then passes that same list back. When
        // several entries are equal, only the first one is dropped.
        ExistingFileUrls.Remove(url);

        // Not guarded by HasDelegate, because invoking an EventCallback that has no delegate does
        // nothing.
        await ExistingFileUrlsChanged.InvokeAsync(ExistingFileUrls);
    }

    async Task OnClearInputFilesClick()
    {
        SelectedFiles.Clear();
        // Clearing also resets the drop-zone highlight.
        ClearDragClass();

        if (OnChange.HasDelegate)
        {
            await OnChange.InvokeAsync(SelectedFiles);
        }
    }

    private void SetDragClass()
    {
        dragClass = $"{DefaultDragClass} mud-border-primary";
    }

    private void ClearDragClass()
    {
        dragClass = DefaultDragClass;
    }

    /// <summary>
    /// Format the displayed file size.
    /// </summary>
    /// <param name="bytes">A number of bytes.</param>
    /// <returns>The formatted file size.</returns>
    private string FormatFileSize(long bytes)
    {
        // Bytes of 1048576 and above use MB with up to two decimals, 1024 and above use KB with
        // one decimal, and anything smaller is shown raw. For example, 3500000 becomes "3.34 MB",
        // 1536 becomes "1.5 KB" and 1023 becomes "1023 B".
        if (bytes >= 1048576) // 1024 * 1024 = 1048576
        {
            return $"{(double)bytes / 1048576:0.##} MB"; // 1024 * 1024 = 1048576
        }
        else if (bytes >= 1024)
        {
            return $"{(double)bytes / 1024:0.#} KB";
        }
        else
        {
            return $"{bytes} B";
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals and unique across this method and its nested fragments,
    /// which lets Blazor's diff match frames between renders. The order of output is: upload area,
    /// pending grid, existing grid, then toolbar.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudFileUpload<T>>(0);
        builder.AddComponentParameter(1, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
        builder.AddComponentParameter(2, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        builder.AddComponentParameter(3, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
        // The only path by which picked or dropped files reach SelectedFiles.
        builder.AddComponentParameter(4, "FilesChanged", EventCallback.Factory.Create<T>(this, OnFileChangeAsync));
        // The native input is stretched over the whole area, made transparent and stacked above
        // the z-10 paper, so a click or drop anywhere on the visible zone lands on the input.
        builder.AddComponentParameter(5, "InputClass", "mud-width-full mud-height-full absolute z-20 overflow-hidden");
        builder.AddComponentParameter(6, "InputStyle", "opacity:0");
        builder.AddComponentParameter(7, "Class", "flex-1");
        builder.AddComponentParameter(8, "Hidden", false);
        builder.AddComponentParameter(9, "Accept", Accept);
        // Attributes the caller did not match to a parameter are passed on to the inner upload.
        builder.AddMultipleAttributes(10, UserAttributes);
        builder.AddAttribute(11, "ActivatorContent", (RenderFragment)BuildActivatorContent);
        // Captures the rendered inner instance into FileUpload after each render.
        builder.AddComponentReferenceCapture(49, value => FileUpload = (MudFileUpload<T>)value);
        builder.CloseComponent();

        // The pending section is skipped entirely while nothing is selected.
        if (SelectedFiles.Any())
        {
            builder.OpenComponent<MudText>(50);
            builder.AddComponentParameter(51, "Class", "mt-5");
            builder.AddComponentParameter(52, "Typo", Typo.h6);
            builder.AddAttribute(53, "ChildContent", (RenderFragment)(content => content.AddContent(54, "Pending Upload")));
            builder.CloseComponent();

            builder.OpenComponent<MudDataGrid<IBrowserFile>>(56);
            builder.AddComponentParameter(57, "Items", SelectedFiles);
            builder.AddComponentParameter(58, "Elevation", 0);
            builder.AddAttribute(59, "Columns", (RenderFragment)BuildSelectedFileColumns);
            builder.CloseComponent();
        }

        // The existing-files section appears only when at least one URL is present.
        if (ExistingFileUrls.Any())
        {
            builder.OpenComponent<MudText>(81);
            builder.AddComponentParameter(82, "Class", "mt-5");
            builder.AddComponentParameter(83, "Typo", Typo.h6);
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(content => content.AddContent(85, "Existing Files")));
            builder.CloseComponent();

            builder.OpenComponent<MudDataGrid<string>>(87);
            builder.AddComponentParameter(88, "Items", ExistingFileUrls);
            builder.AddComponentParameter(89, "Elevation", 0);
            builder.AddAttribute(90, "Columns", (RenderFragment)BuildExistingFileColumns);
            builder.CloseComponent();
        }

        builder.OpenComponent<MudToolBar>(118);
        builder.AddComponentParameter(119, "Gutters", true);
        builder.AddComponentParameter(120, "Class", "gap-4 px-0");
        builder.AddAttribute(121, "ChildContent", (RenderFragment)BuildToolBarContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the visible drop zone and a caption row beneath it. The paper's Class comes from
    /// dragClass, which is why drag events change its border.
    /// </summary>
    private void BuildActivatorContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(12);
        builder.AddComponentParameter(13, "Outlined", true);
        builder.AddComponentParameter(14, "Class", dragClass);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(16);
            paper.AddComponentParameter(17, "Justify", Justify.Center);
            paper.AddComponentParameter(18, "AlignItems", AlignItems.Center);
            paper.AddAttribute(19, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(20);
                stack.AddComponentParameter(21, "Icon", UploadFileIcon);
                stack.AddComponentParameter(22, "Style", "font-size: 3rem;");
                stack.CloseComponent();

                stack.OpenComponent<MudText>(24);
                stack.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, Placeholder)));
                stack.CloseComponent();

                stack.OpenComponent<MudButton>(28);
                stack.AddComponentParameter(29, "Variant", Variant.Outlined);
                stack.AddComponentParameter(30, "Size", Size.Small);
                stack.AddComponentParameter(31, "Color", Color.Primary);
                stack.AddAttribute(32, "ChildContent", (RenderFragment)(text => text.AddContent(33, "Choose File")));
                stack.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudStack>(35);
        builder.AddComponentParameter(36, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(37, "Row", true);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudText>(39);
            stack.AddComponentParameter(40, "Typo", Typo.caption);
            stack.AddAttribute(41, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(42, "Files Supported: ");
                // A null or empty Accept shows the "All file types." text, and any other value is
                // printed as it is.
                text.AddContent(43, string.IsNullOrEmpty(Accept) ? "All file types." : Accept);
            }));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(45);
            stack.AddComponentParameter(46, "Typo", Typo.caption);
            stack.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, "Maximum Size: XXMB")));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildSelectedFileColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PropertyColumn<IBrowserFile, string>>(60);
        // The expression lets the column read each file's Name for display.
        builder.AddComponentParameter(61, "Property", (System.Linq.Expressions.Expression<Func<IBrowserFile, string>>)(x => x.Name));
        builder.AddComponentParameter(62, "Title", "File Name");
        builder.AddComponentParameter(63, "Sortable", false);
        builder.AddComponentParameter(64, "Filterable", false);
        builder.CloseComponent();

        builder.OpenComponent<TemplateColumn<IBrowserFile>>(66);
        builder.AddComponentParameter(67, "Title", "Size");
        // Runs once per row, formatting that row's byte count with FormatFileSize.
        builder.AddAttribute(68, "CellTemplate", (RenderFragment<CellContext<IBrowserFile>>)(item => cell =>
        {
            cell.AddContent(69, FormatFileSize(item.Item.Size));
        }));
        builder.CloseComponent();

        builder.OpenComponent<TemplateColumn<IBrowserFile>>(71);
        builder.AddComponentParameter(72, "Title", "Actions");
        builder.AddComponentParameter(73, "CellClass", "d-flex justify-center");
        builder.AddComponentParameter(74, "HeaderStyle", "text-align:center");
        builder.AddAttribute(75, "CellTemplate", (RenderFragment<CellContext<IBrowserFile>>)(item => cell =>
        {
            cell.OpenComponent<MudIconButton>(76);
            cell.AddComponentParameter(77, "Icon", DeleteIcon);
            cell.AddComponentParameter(78, "Color", Color.Error);
            cell.AddComponentParameter(79, "Size", Size.Small);
            // The lambda captures this row's file, so each delete button removes only its own
            // entry.
            cell.AddComponentParameter(80, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveSelectedFile(item.Item)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildExistingFileColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TemplateColumn<string>>(91);
        builder.AddComponentParameter(92, "Title", "Name");
        builder.AddComponentParameter(93, "Sortable", false);
        builder.AddComponentParameter(94, "Filterable", false);
        builder.AddAttribute(95, "CellTemplate", (RenderFragment<CellContext<string>>)(item => cell =>
        {
            cell.OpenComponent<MudTooltip>(96);
            cell.AddComponentParameter(97, "Text", item.Item);
            // The tooltip shows the full URL while the cell shows only its last path segment. For
            // example, a URL ending in /docs/report.pdf displays as report.pdf.
            cell.AddAttribute(98, "ChildContent", (RenderFragment)(tooltip => tooltip.AddContent(99, Path.GetFileName(item.Item))));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<TemplateColumn<string>>(101);
        builder.AddComponentParameter(102, "Title", "Actions");
        builder.AddComponentParameter(103, "CellClass", "d-flex justify-center");
        builder.AddComponentParameter(104, "HeaderStyle", "text-align:center");
        builder.AddAttribute(105, "CellTemplate", (RenderFragment<CellContext<string>>)(item => cell =>
        {
            cell.OpenComponent<MudIconButton>(106);
            cell.AddComponentParameter(107, "Icon", DownloadIcon);
            cell.AddComponentParameter(108, "Color", Color.Primary);
            cell.AddComponentParameter(109, "Size", Size.Small);
            // The download button is a link that opens the URL in a new tab instead of fetching it
            // in code.
            cell.AddComponentParameter(110, "Href", item.Item);
            cell.AddComponentParameter(111, "Target", "_blank");
            cell.CloseComponent();

            cell.OpenComponent<MudIconButton>(113);
            cell.AddComponentParameter(114, "Icon", DeleteIcon);
            cell.AddComponentParameter(115, "Color", Color.Error);
            cell.AddComponentParameter(116, "Size", Size.Small);
            // Each delete button removes the URL of its own row through RemoveExistingFile.
            cell.AddComponentParameter(117, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveExistingFile(item.Item)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildToolBarContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(122);
        builder.AddComponentParameter(123, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnUploadButtonClick()));
        // Both toolbar buttons are disabled whenever SelectedFiles is empty. This state is
        // re-evaluated on every render.
        builder.AddComponentParameter(124, "Disabled", !SelectedFiles.Any());
        builder.AddComponentParameter(125, "Color", Color.Primary);
        builder.AddComponentParameter(126, "Variant", Variant.Filled);
        builder.AddAttribute(127, "ChildContent", (RenderFragment)(text => text.AddContent(128, UploadButtonLabel)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(130);
        builder.AddComponentParameter(131, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearInputFilesClick));
        builder.AddComponentParameter(132, "Disabled", !SelectedFiles.Any());
        builder.AddComponentParameter(133, "Color", Color.Default);
        builder.AddComponentParameter(134, "Variant", Variant.Filled);
        builder.AddAttribute(135, "ChildContent", (RenderFragment)(text => text.AddContent(136, ClearButtonLabel)));
        builder.CloseComponent();
    }
}
