/*
 * Lets the user edit a start and an end instant as DateTimeOffset values through one date range
 * picker, a start time picker, an end time picker and, optionally, a select of fixed UTC offsets.
 * Incoming parameters are split into date and time-of-day fields in the effective zone. Each
 * picker writes into those fields through a bridge property, which rebuilds both instants and
 * raises the change callbacks. An instant gets either the selected offset or the zone's offset at
 * its clock time. The last values raised or received are remembered, so a parent echoing them back
 * does not reload the fields. Closing one picker opens the next in order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Extensions;
using MudBlazor.Utilities;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// StartDateTime and EndDateTime pair with their Changed callbacks, so a parent can bind them
/// two-way; the callbacks fire only when a rebuilt value differs from the current parameter.
/// </summary>
public class MudDateTimeOffsetRangePicker : ComponentBase
{
    [Parameter]
    public DateTimeOffset StartDateTime { get; set; }

    [Parameter]
    public DateTimeOffset EndDateTime { get; set; }

    /// <summary>
    /// When null, the local zone is used for splitting and offsets, and the offset selector is
    /// shown unless ShowTimeZoneSelector says otherwise.
    /// </summary>
    [Parameter]
    public TimeZoneInfo? TimeZone { get; set; }
    /// <summary>
    /// A null value means the selector is shown exactly when TimeZone is null; an explicit true or
    /// false overrides that.
    /// </summary>
    [Parameter]
    public bool? ShowTimeZoneSelector { get; set; }
    [Parameter]
    public Margin Margin { get; set; } = Margin.None;

    [Parameter]
    public EventCallback<DateTimeOffset> StartDateTimeChanged { get; set; }
    [Parameter]
    public EventCallback<DateTimeOffset> EndDateTimeChanged { get; set; }
    [Parameter]
    public Variant Variant { get; set; }
    [Parameter]
    public string Label { get; set; } = string.Empty;

    /// <summary>
    /// _lastStart and _lastEnd hold the values last received from or raised to the parent, which
    /// lets OnParametersSetAsync tell an echo of its own change from a new value.
    /// </summary>
    bool _initialized = false;
    DateTimeOffset _lastStart;
    DateTimeOffset _lastEnd;

    /// <summary>
    /// Starts as the machine's current local offset but is replaced from the effective zone on the
    /// first parameter load.
    /// </summary>
    int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;

    /// <summary>
    /// Working state: wall-clock date and time of each end in the effective zone; all bridges and
    /// the rebuild logic read and write these.
    /// </summary>
    private DateOnly startDate;
    private DateOnly endDate;
    private TimeOnly startTime;
    private TimeOnly endTime;

    /// <summary>
    /// One entry per distinct base offset, labelled with the first zone found at that offset and
    /// sorted ascending; BaseUtcOffset ignores daylight saving, so the list holds standard offsets
    /// only.
    /// </summary>
    private readonly List<OffsetOption> timeZoneOptions = TimeZoneInfo.GetSystemTimeZones()
        .Select(tz =>
        {
            var minutes = (int)tz.BaseUtcOffset.TotalMinutes;

            return new OffsetOption
            {
                Minutes = minutes,
                Label = tz.DisplayName
            };
        })
        .GroupBy(o => o.Minutes)
        .Select(g => g.First())
        .OrderBy(o => o.Minutes)
        .ToList();

    /// <summary>
    /// Builds MudField &gt; MudStack holding the three pickers and, conditionally, the offset
    /// select; each picker binds through a bridge property instead of binding fields directly.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudField>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "Margin", Margin);
        builder.AddComponentParameter(3, "Underline", false);
        builder.AddComponentParameter(4, "Variant", Variant);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(fieldContent =>
        {
            fieldContent.OpenComponent<MudStack>(6);
            fieldContent.AddComponentParameter(7, "Row", true);
            fieldContent.AddComponentParameter(8, "Breakpoint", Breakpoint.SmAndDown);
            fieldContent.AddComponentParameter(9, "StretchItems", StretchItems.All);
            fieldContent.AddAttribute(10, "ChildContent", (RenderFragment)(stackContent =>
            {
                stackContent.OpenComponent<MudDateRangePicker>(11);
                stackContent.AddComponentParameter(12, "Variant", Variant);
                stackContent.AddComponentParameter(13, "Label", "Date Range");
                stackContent.AddComponentParameter(14, "DateRange", DateRangeBridge);
                stackContent.AddComponentParameter(15, "DateRangeChanged",
                    EventCallback.Factory.Create<DateRange>(this, newValue => DateRangeBridge = newValue));
                stackContent.AddComponentParameter(16, "PickerClosed",
                    EventCallback.Factory.Create(this, OnDateRangePickerClosed));
                // The captured references let the PickerClosed handlers move focus to the next
                // control.
                stackContent.AddComponentReferenceCapture(17, reference => dateRangePickerRef = (MudDateRangePicker)reference);
                stackContent.CloseComponent();

                stackContent.OpenComponent<MudTimePicker>(19);
                stackContent.AddComponentParameter(20, "Variant", Variant);
                stackContent.AddComponentParameter(21, "Label", "Start Time");
                stackContent.AddComponentParameter(22, "PickerClosed",
                    EventCallback.Factory.Create(this, OnStartTimePickerClosed));
                stackContent.AddComponentParameter(23, "Time", StartTimeBridge);
                stackContent.AddComponentParameter(24, "TimeChanged",
                    EventCallback.Factory.Create<TimeSpan?>(this, value => StartTimeBridge = value));
                stackContent.AddComponentReferenceCapture(25, reference => startTimePickerRef = (MudTimePicker)reference);
                stackContent.CloseComponent();

                stackContent.OpenComponent<MudTimePicker>(27);
                stackContent.AddComponentParameter(28, "Variant", Variant);
                stackContent.AddComponentParameter(29, "Label", "End Time");
                stackContent.AddComponentParameter(30, "PickerClosed",
                    EventCallback.Factory.Create(this, OnEndTimePickerClosed));
                stackContent.AddComponentParameter(31, "Time", EndTimeBridge);
                stackContent.AddComponentParameter(32, "TimeChanged",
                    EventCallback.Factory.Create<TimeSpan?>(this, value => EndTimeBridge = value));
                stackContent.AddComponentReferenceCapture(33, reference => endTimePickerRef = (MudTimePicker)reference);
                stackContent.CloseComponent();

                // The select's frames exist only while it is shown, so timeZoneSelectRef stays
                // null until it has been rendered.
                if (ShouldRenderTimeZoneSelector)
                {
                    stackContent.OpenComponent<MudSelect<int>>(34);
                    stackContent.AddComponentParameter(35, "Label", "Time Zone Offset");
                    stackContent.AddComponentParameter(36, "Margin", Margin);
                    stackContent.AddComponentParameter(37, "Value", OffsetMinutes);
                    stackContent.AddComponentParameter(38, "ValueChanged",
                        EventCallback.Factory.Create<int>(this, value => OffsetMinutes = value));
                    stackContent.AddAttribute(39, "ChildContent", (RenderFragment)(selectContent =>
                    {
                        // Every item reuses sequence number 40, so the diff matches items by their
                        // position in timeZoneOptions.
                        foreach (var option in timeZoneOptions)
                        {
                            selectContent.OpenComponent<MudSelectItem<int>>(40);
                            selectContent.AddComponentParameter(41, "Value", option.Minutes);
                            selectContent.AddAttribute(42, "ChildContent", (RenderFragment)(itemContent =>
                            {
                                itemContent.AddContent(43, option.Label);
                            }));
                            selectContent.CloseComponent();
                        }
                    }));
                    stackContent.AddComponentReferenceCapture(44, reference => timeZoneSelectRef = (MudSelect<int>)reference);
                    stackContent.CloseComponent();
                }
            }));
            fieldContent.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Runs on every parameter set, both to load new parent values and to push the fields back out
    /// after a rerender.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // Values that the parent passed, not ones this picker raised, are loaded as at the start
        if (!_initialized || StartDateTime != _lastStart || EndDateTime != _lastEnd)
        {
            // For example, a start of 14:30 UTC in a +02:00 zone gives startDate of that day and
            // startTime 16:30.
            startDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
            startTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
            endDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
            endTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
            // Seeds the selector with the zone's offset at the start clock time, so a selected
            // offset initially matches what the zone gives.
            offsetMinutes = (int)EffectiveTimeZone.GetUtcOffset(startDate.ToDateTime(startTime)).TotalMinutes;
            (_lastStart, _lastEnd) = (StartDateTime, EndDateTime);
            _initialized = true;
            return;
        }

        // The two ends may get different offsets when the selector is hidden and a daylight saving
        // change falls between them.
        var offset = OffsetAt(startDate.ToDateTime(startTime));
        var endOffset = OffsetAt(endDate.ToDateTime(endTime));

        // Clamping keeps the DateTimeOffset constructors below from throwing when a clock time
        // near the ends of the calendar would put the UTC instant out of range.
        var startLocal = ClampToDateTimeOffsetRange(startDate.ToDateTime(startTime), offset);
        var endLocal = ClampToDateTimeOffsetRange(endDate.ToDateTime(endTime), endOffset);

        // Normalize to guaranteed-safe DateTime
        startLocal = DateTime.SpecifyKind(startLocal, DateTimeKind.Unspecified);
        endLocal = DateTime.SpecifyKind(endLocal, DateTimeKind.Unspecified);

        var newStart = new DateTimeOffset(startLocal, offset);
        var newEnd = new DateTimeOffset(endLocal, endOffset);

        if (newStart != StartDateTime)
        {
            // Assigning _lastStart inside the call records the raised value, so when the parent
            // passes it back the first branch is skipped.
            await StartDateTimeChanged.InvokeAsync(_lastStart = newStart).ConfigureAwait(false);
        }

        if (newEnd != EndDateTime)
        {
            await EndDateTimeChanged.InvokeAsync(_lastEnd = newEnd).ConfigureAwait(false);
        }

    }
    /// <summary>
    /// For a positive offset the clock time must be at least MinValue plus the offset; with +02:00
    /// a time of 01:00 on the first day of the calendar becomes 02:00, the earliest time whose UTC
    /// value still exists.
    /// </summary>
    static DateTime ClampToDateTimeOffsetRange(DateTime dt, TimeSpan offset)
    {
        // The sign test runs first, so MinValue is only ever shifted forward and MaxValue only
        // backward, and neither addition leaves the DateTime range.
        if (offset.Ticks > 0 && dt < DateTimeOffset.MinValue.UtcDateTime + offset)
            dt = DateTimeOffset.MinValue.UtcDateTime + offset;

        if (offset.Ticks < 0 && dt > DateTimeOffset.MaxValue.UtcDateTime + offset)
            dt = DateTimeOffset.MaxValue.UtcDateTime + offset;
        return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
    }

    private TimeZoneInfo EffectiveTimeZone => TimeZone ?? TimeZoneInfo.Local;
    private bool ShouldRenderTimeZoneSelector => ShowTimeZoneSelector ?? TimeZone == null;

    // The picked offset, or with the selector hidden the zone's offset at that clock time
    private TimeSpan OffsetAt(DateTime clock) => ShouldRenderTimeZoneSelector
        ? TimeSpan.FromMinutes(offsetMinutes)
        : EffectiveTimeZone.GetUtcOffset(clock);


    /// <summary>
    /// Reading combines each date with its stored time; writing takes only the date part from the
    /// picker and keeps the existing time of day.
    /// </summary>
    private DateRange DateRangeBridge
    {
        get => new DateRange(startDate.ToDateTime(startTime), endDate.ToDateTime(endTime));
        set
        {
            if (value.Start is not null)
            {
                // Adding the stored time to the picked date's midnight discards any time the range
                // picker carried.
                var dt = value.Start.Value.Date + startTime.ToTimeSpan();
                startDate = DateOnly.FromDateTime(dt);
                startTime = TimeOnly.FromDateTime(dt);

                var offset = OffsetAt(startDate.ToDateTime(startTime));

                // Unspecified kind lets any offset be paired with the clock time; a Utc or Local
                // kind with a different offset would make the constructor throw.
                var newStart = new DateTimeOffset(
                    DateTime.SpecifyKind(startDate.ToDateTime(startTime), DateTimeKind.Unspecified),
                    offset);

                // The callback task is not awaited, since a property setter cannot await.
                if (newStart != StartDateTime)
                    StartDateTimeChanged.InvokeAsync(_lastStart = newStart);
            }

            if (value.End is not null)
            {
                var dt = value.End.Value.Date + endTime.ToTimeSpan();
                endDate = DateOnly.FromDateTime(dt);
                endTime = TimeOnly.FromDateTime(dt);
                var offset = OffsetAt(endDate.ToDateTime(endTime));

                var newEnd = new DateTimeOffset(
                    DateTime.SpecifyKind(endDate.ToDateTime(endTime), DateTimeKind.Unspecified),
                    offset);

                if (newEnd != EndDateTime)
                    EndDateTimeChanged.InvokeAsync(_lastEnd = newEnd);

            }

        }
    }

    private TimeSpan? StartTimeBridge
    {
        get => startTime.ToTimeSpan();
        set
        {
            // A cleared picker leaves the previous time in place instead of resetting it.
            if (value is null) return;

            startTime = TimeOnly.FromTimeSpan(value.Value);
            // Started without awaiting; the rebuild reads the field just set.
            _ = RefreshDateTimeOffsetOutputsAsync();
        }
    }

    private TimeSpan? EndTimeBridge
    {
        get => endTime.ToTimeSpan();
        set
        {
            if (value is null) return;
            endTime = TimeOnly.FromTimeSpan(value.Value);
            _ = RefreshDateTimeOffsetOutputsAsync();
        }
    }

    /// <summary>
    /// Rebuilds both instants from the fields like OnParametersSetAsync, but without clamping, and
    /// raises a callback for each instant that changed.
    /// </summary>
    private async Task RefreshDateTimeOffsetOutputsAsync()
    {
        var offset = OffsetAt(startDate.ToDateTime(startTime));
        var endOffset = OffsetAt(endDate.ToDateTime(endTime));

        var newStart = new DateTimeOffset(DateTime.SpecifyKind(startDate.ToDateTime(startTime), DateTimeKind.Unspecified), offset);
        var newEnd = new DateTimeOffset(DateTime.SpecifyKind(endDate.ToDateTime(endTime), DateTimeKind.Unspecified), endOffset);

        if (newStart != StartDateTime)
            await StartDateTimeChanged.InvokeAsync(_lastStart = newStart);

        if (newEnd != EndDateTime)
            await EndDateTimeChanged.InvokeAsync(_lastEnd = newEnd);
    }

    MudDateRangePicker? dateRangePickerRef;
    /// <summary>
    /// Opens the start time picker right after a date range is chosen.
    /// </summary>
    async Task OnDateRangePickerClosed()
    {
        if (startTimePickerRef is not null)
        {
            await startTimePickerRef.FocusAsync();
            await startTimePickerRef.OpenAsync();
        }
    }

    MudTimePicker? startTimePickerRef;

    async Task OnStartTimePickerClosed()
    {
        if (endTimePickerRef is not null)
        {
            await endTimePickerRef.FocusAsync();
            await endTimePickerRef.OpenAsync();
        }
    }

    MudTimePicker? endTimePickerRef;

    async Task OnEndTimePickerClosed()
    {
        // The select is opened only if it has been rendered.
        if (timeZoneSelectRef is not null)
        {
            await timeZoneSelectRef.FocusAsync();
            timeZoneSelectRef.OpenMenu();
        }
    }

    MudSelect<int>? timeZoneSelectRef;

    int OffsetMinutes
    {
        get => offsetMinutes;
        set
        {
            // Selecting the same offset again raises nothing.
            if (offsetMinutes == value)
                return;

            offsetMinutes = value;
            _ = RefreshDateTimeOffsetOutputsAsync();
        }
    }

    /// <summary>
    /// Value and display text for one select item.
    /// </summary>
    private sealed class OffsetOption
    {
        public int Minutes { get; set; }
        public string Label { get; set; } = string.Empty;
    }
}
