using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs
{
    /// <summary>
    /// Represents a date range with a start and end date/time value.
    /// <para>
    /// Typically unused at the moment, however you can use this as an input or value
    /// with range date pickers.
    /// </para>
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Start: {Start}, End: {End}")]
    public class DateTimeOffsetRange
    {
        /// <summary>
        /// Inclusive beginning of the range.
        /// </summary>
        public DateTimeOffset Start { get; set; }


        /// <summary>
        /// Inclusive end of the range.
        /// </summary>
        public DateTimeOffset End { get; set; }

    }
    /// <summary>
    /// Date input component with ability to edit the time zone offset.
    /// </summary>
    public partial class MudDateTimeOffsetPicker : MudComponentBase
    {
        /// <summary>
        /// Margin as specified on CSS.
        /// </summary>
        [Parameter] public Margin Margin { get; set; } = Margin.None;

        /// <summary>
        /// Visual variant as supported by CSS (Outlined, Filled, Text).
        /// </summary>
        [Parameter] public Variant Variant { get; set; } = Variant.Text;

        /// <summary>
        /// Control text to display for this field.
        /// </summary>
        [Parameter]
        public string Label { get; set; } = string.Empty;

        /// <summary>
        /// The date and time with the offset specified to filter against.
        /// Added to allow the <see cref="Parameter ValueChanged"/> event to fire now so the component can be databound.
        /// <seealso cref="TimeZone" /> for a custom time zone for this value.  Otherwise the
        ///             local machine time zone will be used.
        /// </summary>
        [Parameter]
        public DateTimeOffset Value { get; set; }

        /// <summary>
        /// Optional time zone offset to filter against.  This overrides the offset of the <see cref="Parameter Value"/>, if set.  If not set, the local machine time zone will be used.
        /// </summary>
        [Parameter]
        public TimeZoneInfo? TimeZone { get; set; }

        /// <summary>
        /// Whether to show a time zone offset selector so you can offset the value.
        /// Defaults to show if <see cref="Parameter TimeZone" /> is not specified.
        /// </summary>
        [Parameter]
        public bool? ShowTimeZoneSelector { get; set; }


        /// <summary>
        /// Invoked on value change.
        /// </summary>
        [Parameter]
        public EventCallback<DateTimeOffset> ValueChanged { get; set; }

        private MudDatePicker? datePickerRef;
        private MudTimePicker? timePickerRef;
        private MudSelect<int>? timeZoneSelectRef;

        private DateOnly date = DateOnly.FromDateTime(DateTime.Now);
        private TimeOnly time = TimeOnly.FromDateTime(DateTime.Now);

        private int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;

        private DateTimeOffset knownValue;

        /// <summary>
        /// One option per distinct base offset, keeping the first zone's name, sorted ascending.
        /// Daylight saving shifts are not part of the base offset.
        /// </summary>
        private readonly List<OffsetOption> timeZoneOptions = TimeZoneInfo.GetSystemTimeZones()
            .Select(tz => new OffsetOption
            {
                Minutes = (int)tz.BaseUtcOffset.TotalMinutes,
                Label = tz.DisplayName
            })
            .GroupBy(o => o.Minutes)
            .Select(g => g.First())
            .OrderBy(o => o.Minutes)
            .ToList();
        protected override void OnInitialized()
        {
            // Converts Value into the effective zone so the pickers show that zone's wall-clock
            // time. For example, 12:00+00:00 in a +02:00 zone shows 14:00.
            date = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(Value, EffectiveTimeZone).DateTime);
            time = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(Value, EffectiveTimeZone).DateTime);

            // The offset is taken at the shown date and time, so daylight saving for that date
            // applies.
            offsetMinutes = (int)EffectiveTimeZone.GetUtcOffset(date.ToDateTime(time)).TotalMinutes;
            // Records the value this picker last loaded or raised, so later parameter passes can
            // tell a new value from the parent apart from its own.
            knownValue = Value;
        }
        /// <summary>
        /// Runs on each parameter set and also after each child picker change, once the bridge or
        /// offset field has been updated.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // A value that the parent passed, not one this picker raised, is loaded as at the start
            if (Value != knownValue)
                OnInitialized();

            // With the selector shown, the chosen minutes win. Otherwise the offset follows the
            // zone at the picked date and time.
            var newOffset = ShouldRenderTimeZoneSelector
                ? TimeSpan.FromMinutes(offsetMinutes)
                : EffectiveTimeZone.GetUtcOffset(date.ToDateTime(time));

            var newDateTime = date.ToDateTime(time);
            var newDto = new DateTimeOffset(newDateTime, newOffset);

            // DateTimeOffset equality compares instants, so 10:00+01:00 equals 09:00+00:00 and
            // raises nothing.
            if (newDto != Value)
            {
                // knownValue must move with Value, or the next parameter pass would reload the
                // value just raised.
                Value = knownValue = newDto;
                await ValueChanged.InvokeAsync(Value);
            }
        }

        private TimeZoneInfo EffectiveTimeZone => TimeZone ?? TimeZoneInfo.Local;

        /// <summary>
        /// Shown only when no TimeZone is given, unless set explicitly.
        /// </summary>
        private bool ShouldRenderTimeZoneSelector =>
            ShowTimeZoneSelector ?? TimeZone == null;


        private DateTime? DateTimeBridge
        {
            // Carries only the date, with the time fixed at midnight.
            get => new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Unspecified);
            set
            {
                // A cleared picker keeps the previous date.
                if (value.HasValue)
                {
                    date = DateOnly.FromDateTime(value.Value);
                }
            }
        }

        private TimeSpan? TimeSpanBridge
        {
            get => time.ToTimeSpan();
            // A cleared picker keeps the previous time.
            set
            {
                if (value.HasValue)
                {
                    time = TimeOnly.FromTimeSpan(value.Value);
                }
            }
        }

        /// <summary>
        /// Chains date, then time, then offset selection.
        /// </summary>
        private async Task OnDatePickerClosed()
        {
            if (timePickerRef != null)
            {
                await timePickerRef!.FocusAsync().ConfigureAwait(false);
                await timePickerRef!.OpenAsync().ConfigureAwait(false);
            }
        }
        private async Task OnTimePickerClosed()
        {
            if (timeZoneSelectRef != null)
            {
                await timeZoneSelectRef!.FocusAsync().ConfigureAwait(false);
                await timeZoneSelectRef!.OpenMenu().ConfigureAwait(false);
            }
        }

        private sealed class OffsetOption
        {
            public int Minutes { get; set; }
            public string Label { get; set; } = string.Empty;
        }
    }
}
