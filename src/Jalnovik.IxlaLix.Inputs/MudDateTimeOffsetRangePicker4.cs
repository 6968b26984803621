/*
 * Shows a start and an end date-time picker inside one labelled field, plus an optional offset
 * dropdown, and reports each edited value back through the two change callbacks. A picker edit or
 * a dropdown change runs RefreshDateTimeOffsetOutputsAsync. That method reads both pickers'
 * current values through the captured references, keeps their clock time, attaches the chosen
 * offset, and raises a callback only for a value that differs from the last one known. _lastStart
 * and _lastEnd hold those last-known values and are refreshed from incoming parameters. When the
 * dropdown is hidden, the TimeZone parameter (or the local zone) supplies the offset instead of
 * the fixed minute value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs;

#pragma warning disable BL0007
public class MudDateTimeOffsetRangePicker4
    : ComponentBase
{
    [Parameter] public Margin Margin { get; set; } = Margin.None;
    [Parameter] public Variant Variant { get; set; } = Variant.Text;
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public DateTimeOffset? StartDateTime { get; set; }
    [Parameter] public DateTimeOffset? EndDateTime { get; set; }
    [Parameter] public TimeZoneInfo? TimeZone { get; set; }
    [Parameter] public bool? ShowTimeZoneSelector { get; set; }
    [Parameter] public EventCallback<DateTimeOffset?> StartDateTimeChanged { get; set; }
    [Parameter] public EventCallback<DateTimeOffset?> EndDateTimeChanged { get; set; }

    /// <summary>
    /// Last start value received from the parent or raised to it; the refresh compares against this
    /// so an unchanged start raises no callback.
    /// </summary>
    private DateTimeOffset? _lastStart;
    private DateTimeOffset? _lastEnd;
    private bool _initialized;
    private MudDateTimeOffsetPicker2? startDatePickerRef;
    private MudDateTimeOffsetPicker2? endDatePickerRef;
    private MudSelect<int>? timeZoneSelectRef;

    protected override void OnInitialized()
    {
        // Seed the last-known values and take the dropdown's offset from the starting value, so an
        // incoming 10:00+05:30 preselects 330 minutes.
        _lastStart = StartDateTime;
        _lastEnd   = EndDateTime;
        if (StartDateTime.HasValue)
            offsetMinutes = (int)StartDateTime.Value.Offset.TotalMinutes;
        _initialized = true;
    }

    protected override async Task OnParametersSetAsync()
    {
        // Nothing runs until OnInitialized has seeded the last-known values.
        if (!_initialized) return;

        if (StartDateTime != _lastStart)
        {
            _lastStart = StartDateTime;
        }

        if (EndDateTime != _lastEnd)
        {
            _lastEnd = EndDateTime;
        }

        // With the offset selector hidden, the pickers show each value in the TimeZone's clock time, the one it is rebuilt with
        if (!ShouldRenderTimeZoneSelector)
        {
            // ConvertTime keeps the instant and moves it into the zone's clock, so 12:00+00:00
            // shown in a zone at +02:00 becomes 14:00+02:00.
            StartDateTime = StartDateTime is { } start ? TimeZoneInfo.ConvertTime(start, EffectiveTimeZone) : null;
            EndDateTime = EndDateTime is { } end ? TimeZoneInfo.ConvertTime(end, EffectiveTimeZone) : null;
        }

        await Task.CompletedTask;
    }

    private TimeZoneInfo EffectiveTimeZone => TimeZone ?? TimeZoneInfo.Local;
    /// <summary>
    /// An explicit true or false wins; when it is unset, the dropdown shows only if no TimeZone was
    /// given.
    /// </summary>
    private bool ShouldRenderTimeZoneSelector => ShowTimeZoneSelector ?? TimeZone == null;

    private async Task RefreshDateTimeOffsetOutputsAsync()
    {
        // With the dropdown shown, every value gets the same fixed offset, e.g. 330 minutes gives
        // +05:30. Otherwise the zone's offset for that clock time is used, so daylight-saving
        // rules apply per date.
        TimeSpan SelectedOffset(DateTime clock) => ShouldRenderTimeZoneSelector
            ? TimeSpan.FromMinutes(offsetMinutes)
            : EffectiveTimeZone.GetUtcOffset(clock);

        // Values come from the picker instances, not from StartDateTime and EndDateTime, so a
        // refresh sees whatever the pickers currently hold.
        var startRaw = startDatePickerRef?.Value;
        var endRaw = endDatePickerRef?.Value;

        // If either picker is empty, no callback fires and the parameters keep whatever the
        // ValueChanged handler stored.
        if (startRaw is not null && endRaw is not null)
        {
            // Only the clock time is reused and the offset is replaced, so 09:00+00:00 with a
            // 60-minute selection becomes 09:00+01:00, a different instant.
            var newStart = new DateTimeOffset(startRaw.Value.DateTime, SelectedOffset(startRaw.Value.DateTime));
            var newEnd = new DateTimeOffset(endRaw.Value.DateTime, SelectedOffset(endRaw.Value.DateTime));

            // DateTimeOffset equality compares instants, so 10:00+01:00 counts as equal to
            // 09:00+00:00 and raises nothing.
            if (newStart != _lastStart)
                await StartDateTimeChanged.InvokeAsync(_lastStart = newStart);
            if (newEnd != _lastEnd)
                await EndDateTimeChanged.InvokeAsync(_lastEnd = newEnd);
            (StartDateTime, EndDateTime) = (newStart, newEnd);
        }
    }

    /// <summary>
    /// Starts at the machine's current local offset; OnInitialized replaces it when a start value
    /// is supplied.
    /// </summary>
    private int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
    private sealed class OffsetOption
    {
        public int Minutes { get; set; }
        public string Label { get; set; } = string.Empty;
    }

    /// <summary>
    /// One option per distinct base offset, labelled with the display name of the first system zone
    /// found at that offset, sorted from most negative to most positive. BaseUtcOffset ignores
    /// daylight saving.
    /// </summary>
    private readonly List<OffsetOption> timeZoneOptions = TimeZoneInfo.GetSystemTimeZones()
        .Select(tz =>
        {
            var mins = (int)tz.BaseUtcOffset.TotalMinutes;
            return new OffsetOption { Minutes = mins, Label = tz.DisplayName };
        })
        .GroupBy(o => o.Minutes)
        .Select(g => g.First())
        .OrderBy(o => o.Minutes)
        .ToList();

    private int OffsetMinutes
    {
        get => offsetMinutes;
        set
        {
            // Setting the same value again does not trigger a refresh.
            if (offsetMinutes != value)
            {
                offsetMinutes = value;
                // The refresh task is started but not awaited, so the setter returns before any
                // callback finishes.
                _ = RefreshDateTimeOffsetOutputsAsync();
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudField>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "Margin", Margin);
        builder.AddComponentParameter(3, "Underline", false);
        builder.AddComponentParameter(4, "Variant", Variant);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(fieldContent =>
        {
            fieldContent.OpenComponent<MudStack>(6);
            fieldContent.AddComponentParameter(7, "Row", true);
            fieldContent.AddComponentParameter(8, "Breakpoint", Breakpoint.SmAndDown);
            fieldContent.AddComponentParameter(9, "StretchItems", StretchItems.All);
            fieldContent.AddComponentParameter(10, "ChildContent", (RenderFragment)(stackContent =>
            {
                stackContent.OpenComponent<MudDateTimeOffsetPicker2>(11);
                stackContent.AddComponentParameter(12, "Label", "Start Date Time");
                stackContent.AddComponentParameter(13, "HideTimeZone", true);
                stackContent.AddComponentParameter(14, "Margin", Margin);
                stackContent.AddComponentParameter(15, "Variant", Variant);
                stackContent.AddComponentParameter(16, "Value", StartDateTime);
                stackContent.AddComponentParameter(17, "ValueChanged",
                    EventCallback.Factory.Create<DateTimeOffset?>(this, async value => { StartDateTime = value; await RefreshDateTimeOffsetOutputsAsync(); }));
                stackContent.AddComponentReferenceCapture(18,
                    reference => startDatePickerRef = (MudDateTimeOffsetPicker2)reference);
                stackContent.CloseComponent();

                stackContent.AddMarkupContent(19, "\n\n        ");

                stackContent.OpenComponent<MudDateTimeOffsetPicker2>(20);
                stackContent.AddComponentParameter(21, "Label", "End Date Time");
                stackContent.AddComponentParameter(22, "HideTimeZone", true);
                stackContent.AddComponentParameter(23, "Margin", Margin);
                stackContent.AddComponentParameter(24, "Variant", Variant);
                stackContent.AddComponentParameter(25, "Value", EndDateTime);
                stackContent.AddComponentParameter(26, "ValueChanged",
                    EventCallback.Factory.Create<DateTimeOffset?>(this, async value => { EndDateTime = value; await RefreshDateTimeOffsetOutputsAsync(); }));
                stackContent.AddComponentReferenceCapture(27,
                    reference => endDatePickerRef = (MudDateTimeOffsetPicker2)reference);
                stackContent.CloseComponent();

                // When this block is skipped, the select and its reference capture are left out of
                // the render.
                if (ShouldRenderTimeZoneSelector)
                {
                    stackContent.OpenComponent<MudSelect<int>>(28);
                    stackContent.AddComponentParameter(29, "Label", "Time Zone Offset");
                    stackContent.AddComponentParameter(30, "Margin", Margin);
                    stackContent.AddComponentParameter(31, "Value", OffsetMinutes);
                    stackContent.AddComponentParameter(32, "ValueChanged",
                        EventCallback.Factory.Create<int>(this, value => OffsetMinutes = value));
                    stackContent.AddComponentParameter(33, "ChildContent", (RenderFragment)(selectContent =>
                    {
                        foreach (var option in timeZoneOptions)
                        {
                            selectContent.OpenComponent<MudSelectItem<int>>(34);
                            selectContent.AddComponentParameter(35, "Value", option.Minutes);
                            selectContent.AddComponentParameter(36, "ChildContent",
                                (RenderFragment)(itemContent => itemContent.AddContent(37, option.Label)));
                            selectContent.CloseComponent();
                        }
                    }));
                    stackContent.AddComponentReferenceCapture(38,
                        reference => timeZoneSelectRef = (MudSelect<int>)reference);
                    stackContent.CloseComponent();
                }
            }));
            fieldContent.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(39, "\n");
        // Both current values are also written as plain text after the field.
        builder.AddContent(40, StartDateTime);
        builder.AddContent(41, " ");
        builder.AddContent(42, EndDateTime);
    }
}
