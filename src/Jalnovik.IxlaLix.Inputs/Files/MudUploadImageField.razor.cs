/*
 * Extends the base file upload to track the chosen browser files, build base64 data URLs to
 * preview them, and report changes to the parent. When files arrive, OnFileChangeAsync replaces or
 * appends to SelectedFiles, rebuilds previews for files within the size cap, invokes OnChange and
 * re-renders. The remove and clear handlers keep SelectedFiles and FilePreviewUrls in step before
 * notifying. Removing an existing URL edits that list in place and echoes it through
 * ExistingFileUrlsChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs;

public partial class MudUploadImageField<T> : MudFileUpload<T>
{
    #region Additional Properties

    private const string DefaultDragClass = "relative rounded-lg border-2 pa-10 border-dashed mud-width-full mud-height-full z-10";
    /// <summary>
    /// SetDragClass switches this to the highlighted border and ClearDragClass restores the
    /// default; a file change or a clear resets it.
    /// </summary>
    private string dragClass = DefaultDragClass;
    private const long MaxPreviewSize = 10 * 1024 * 1024; // 10MB cap: larger files get no preview

    protected MudFileUpload<T> FileUpload { get; set; } = null!;
    protected List<IBrowserFile> SelectedFiles { get; set; } = [];

    /// <summary>
    /// Keyed by file instance; files over MaxPreviewSize get no entry, so lookups must allow a
    /// missing key.
    /// </summary>
    private Dictionary<IBrowserFile, string> FilePreviewUrls { get; set; } = [];

    #endregion

    #region Parameters

    [Parameter]
    public string Placeholder { get; set; } = "Drag and drop files here or click to browse file.";
    
    [Parameter]
    public string ClearButtonLabel { get; set; } = "Clear";

    [Parameter]
    public string UploadButtonLabel { get; set; } = "Upload";

    [Parameter]
    public EventCallback<List<IBrowserFile>> OnChange { get; set; }

    [Parameter]
    public EventCallback<List<IBrowserFile>> OnUpload { get; set; }

    [Parameter]
    public List<string> ExistingFileUrls { get; set; } = [];

    [Parameter]
    public EventCallback<List<string>> ExistingFileUrlsChanged { get; set; }

    #endregion

    #region Model Events

    protected async Task OnFileChangeAsync(T files)
    {
        // Any other T leaves SelectedFiles unchanged, but previews are still rebuilt and OnChange
        // still fires.
        switch (files)
        {
            case IBrowserFile singleFile:
                SelectedFiles.Clear();
                SelectedFiles.Add(singleFile);
                break;

            case IReadOnlyList<IBrowserFile> fileList:
                if (!AppendMultipleFiles)
                    SelectedFiles.Clear();
                SelectedFiles.AddRange(fileList);
                break;
        }

        // Every selected file is reread, including ones kept from earlier appends.
        FilePreviewUrls.Clear();
        foreach (var file in SelectedFiles.Where(file => file.Size <= MaxPreviewSize))
        {
            FilePreviewUrls[file] = await GetImagePreviewUrlAsync(file);
        }

        if (OnChange.HasDelegate)
            await OnChange.InvokeAsync(SelectedFiles);

        ClearDragClass();
        StateHasChanged();
    }

    private async Task OnUploadButtonClick()
    {
        if (OnUpload.HasDelegate)
        {
            await OnUpload.InvokeAsync(SelectedFiles);
        }
    }

    private async Task RemoveSelectedFile(IBrowserFile file)
    {
        // An unknown file is ignored, and removing its missing preview key does nothing.
        var index = SelectedFiles.IndexOf(file);
        if (index >= 0)
        {
            SelectedFiles.RemoveAt(index);
        }
        FilePreviewUrls.Remove(file);

        if (OnChange.HasDelegate)
            await OnChange.InvokeAsync(SelectedFiles);
    }

    private async Task RemoveExistingFile(string url)
    {
        ExistingFileUrls.Remove(url);
        // The parent receives the same list instance, already shortened.
        await ExistingFileUrlsChanged.InvokeAsync(ExistingFileUrls);
    }

    private async Task OnClearInputFilesClick()
    {
        SelectedFiles.Clear();
        FilePreviewUrls.Clear();
        ClearDragClass();

        if (OnChange.HasDelegate)
            await OnChange.InvokeAsync(SelectedFiles);
    }

    #endregion

    #region Internal Helpers

    private void SetDragClass()
    {
        dragClass = $"{DefaultDragClass} mud-border-primary";
    }

    private void ClearDragClass()
    {
        dragClass = DefaultDragClass;
    }

    private string FormatFileSize(long bytes)
    {
        const long KB = 1024;
        const long MB = 1024 * KB;

        // 1536 bytes gives "1.5 KB"; 5242880 bytes gives "5 MB", since the format drops trailing
        // zeros.
        return bytes switch
        {
            >= MB => $"{bytes / (double)MB:0.##} MB",
            >= KB => $"{bytes / (double)KB:0.#} KB",
            _ => $"{bytes} B"
        };
    }

    private async Task<string> GetImagePreviewUrlAsync(IBrowserFile file)
    {
        // The read is capped at MaxPreviewSize, matching the filter in OnFileChangeAsync; the
        // whole file is buffered in memory, and base64 makes it about a third larger.
        await using var stream = file.OpenReadStream(MaxPreviewSize);

        using var memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream);
        var bytes = memoryStream.ToArray();
        var base64 = Convert.ToBase64String(bytes);

        // ContentType is reported by the browser and becomes the data URL's media type.
        return $"data:{file.ContentType};base64,{base64}";
    }

    #endregion
}
