/*
 * Text field that shows a copy icon and, when that icon is clicked, writes the field's current
 * text to the clipboard, copying an empty string when the value is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using IxlaLix.WebApi;

namespace Jalnovik.IxlaLix.Inputs;

public sealed class MudTextCopyField : MudTextField<string>
{
    protected override void OnInitialized()
    {
        this.AdornmentIcon = Icons.Material.Filled.ContentCopy;
        this.OnAdornmentClick = EventCallback.Factory.Create<MouseEventArgs>(this, this.OnCopyClick);

        // A placement the caller set is kept; only None is changed to End, because without a
        // position the copy icon would not be shown.
        if (this.Adornment == Adornment.None)
        {
            this.Adornment = Adornment.End;
        }
    }

    private void OnCopyClick(MouseEventArgs eventArgs)
    {
        WebApiUtils.WriteClipboardText(this.Value ?? string.Empty);
    }
}
