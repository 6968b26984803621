using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Jalnovik.IxlaLix.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// Input base component
/// </summary>
public abstract class SRichInputBase : SRichComponentBase
{
    /// <summary>
    /// Child content of the component.
    /// </summary>
    [Parameter]

    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Primary text label.
    /// </summary>
    [Parameter, EditorRequired]
    public string PrimaryText { get; set; }

    /// <summary>
    /// Secondary text shown below the primary label.
    /// </summary>
    [Parameter]
    public string SecondaryText { get; set; }

    /// <summary>
    /// Hint text displayed below the field, optionally colored by <see cref="HintTextColor"/>.
    /// </summary>
    [Parameter]
    public string HintText { get; set; }

    /// <summary>
    /// Color of the hint text. Defaults to <see cref="MudBlazor.Color.Secondary"/>.
    /// </summary>
    [Parameter]
    public Color HintTextColor { get; set; } = Color.Secondary;

    /// <summary>
    /// Prevents the field layout from wrapping at the medium breakpoint.
    /// </summary>
    [Parameter]
    public bool DisableRowBreakpoint { get; set; }

    /// <summary>
    /// Expands the click/activation area to cover the entire container.
    /// </summary>
    [Parameter]
    public bool ActivationAreaEnabled { get; set; }

    /// <summary>
    /// Controls the outer margin of the field.
    /// </summary>
    [Parameter]
    public Margin FieldMargin { get; set; } = Margin.None;

    /// <summary>
    /// Renders the field in a horizontal row layout.
    /// </summary>
    [Parameter]
    public bool Row { get; set; } = true;

    /// <summary>
    /// Shows a divider line beneath the field.
    /// </summary>
    [Parameter]
    public bool ShowDivider { get; set; }

    /// <summary>
    /// Raised when the associated input element is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<MouseEventArgs> OnClick { get; set; }
}
