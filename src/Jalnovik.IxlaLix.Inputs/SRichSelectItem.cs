/*
 * Defines a select item on top of MudBlazor's MudSelectItem that overrides the after-render step.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MudBlazor.Services;
using Jalnovik.IxlaLix.Core;

namespace Jalnovik.IxlaLix.Inputs;

public class SRichSelectItem<T> : MudSelectItem<T>
{
    /// <summary>
    /// Runs after each render, including the first; the body does no work.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
    }
}
