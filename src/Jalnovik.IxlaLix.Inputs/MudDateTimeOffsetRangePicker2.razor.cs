/*
 * A Blazor component that edits a pair of DateTimeOffset values through a date-range picker, two
 * time pickers and, optionally, a UTC-offset select. The local date and time fields are its
 * working state. OnParametersSetAsync loads them from Value when the parent supplies a new value.
 * On later parameter passes it rebuilds the offset pair from those fields and raises ValueChanged
 * when the pair differs. The bridge properties convert between the fields and the MudBlazor picker
 * types, and closing each picker opens the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs;

public partial class MudDateTimeOffsetRangePicker2
{
	[Parameter]
	public Margin Margin { get; set; } = Margin.None;

	[Parameter]
	public Variant Variant { get; set; } = Variant.Text;

	[Parameter]
	public string Label { get; set; } = string.Empty;

	[Parameter]
	public (DateTimeOffset Start, DateTimeOffset End)? Value { get; set; }

	[Parameter]
	public TimeZoneInfo? TimeZone { get; set; }

	[Parameter]
	public bool? ShowTimeZoneSelector { get; set; }

	[Parameter]
	public EventCallback<(DateTimeOffset Start, DateTimeOffset End)?> ValueChanged { get; set; }

	private bool _initialized = false;
	/// <summary>
	/// Holds the last value loaded or raised here; a Value that still equals it is treated as this
	/// picker's own echo and is not reloaded.
	/// </summary>
	private (DateTimeOffset Start, DateTimeOffset End)? knownValue;

	private DateOnly startDate;
	private DateOnly endDate;
	private TimeOnly startTime;
	private TimeOnly endTime;

	private MudDateRangePicker? dateRangePickerRef;
	private MudTimePicker? startTimePickerRef;
	private MudTimePicker? endTimePickerRef;
	private MudSelect<int>? timeZoneSelectRef;

	/// <summary>
	/// Offset in minutes picked in the select; it is read only when the selector is shown and is
	/// reset from the effective zone on each load.
	/// </summary>
	int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;

	private bool expanded = false;

	/// <summary>
	/// Keeps one option per distinct base offset, labelled by the first zone with that offset and
	/// sorted ascending. BaseUtcOffset ignores daylight saving, so two zones at +60 give a single
	/// +60 entry.
	/// </summary>
	private readonly List<OffsetOption> timeZoneOptions = TimeZoneInfo.GetSystemTimeZones()
		.Select(tz =>
		{
			int minutes = (int)tz.BaseUtcOffset.TotalMinutes;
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

	protected override async Task OnParametersSetAsync()
	{
		// A value that the parent passed, not one this picker raised, is loaded as at the start
		if (!_initialized || this.Value != knownValue)
		{
			// An unset value, or either end at MinValue, falls back to the current local time for
			// both ends.
			if (this.Value.HasValue && this.Value.Value.Start > DateTimeOffset.MinValue && this.Value.Value.End > DateTimeOffset.MinValue)
			{
				// ConvertTime gives the wall-clock time in the effective zone, and .DateTime drops
				// the offset so only that wall-clock time is split into the fields.
				DateTime start = TimeZoneInfo.ConvertTime(this.Value.Value.Start, this.EffectiveTimeZone).DateTime;
				DateTime end = TimeZoneInfo.ConvertTime(this.Value.Value.End, this.EffectiveTimeZone).DateTime;

				startDate = DateOnly.FromDateTime(start);
				startTime = TimeOnly.FromDateTime(start);
				endDate = DateOnly.FromDateTime(end);
				endTime = TimeOnly.FromDateTime(end);
			}
			else
			{
				var now = DateTime.Now;
				startDate = DateOnly.FromDateTime(now);
				startTime = TimeOnly.FromDateTime(now);
				endDate = startDate;
				endTime = startTime;
			}

			offsetMinutes = (int)this.EffectiveTimeZone.GetUtcOffset(startDate.ToDateTime(startTime)).TotalMinutes;
			knownValue = this.Value;
			_initialized = true;
			return;
		}

		TimeSpan offset = this.EffectiveOffset;
		// With the selector shown, both ends use the one chosen offset; otherwise the end gets the
		// zone's own offset at its time, which can differ from the start's across a
		// daylight-saving change.
		TimeSpan endOffset = this.ShouldRenderTimeZoneSelector ? offset : this.EffectiveTimeZone.GetUtcOffset(endDate.ToDateTime(endTime));

		// Clamping first keeps the DateTimeOffset constructors below from throwing when the UTC
		// instant would fall outside the supported range.
		DateTime startLocal = ClampToDateTimeOffsetRange(startDate.ToDateTime(startTime), offset);
		DateTime endLocal = ClampToDateTimeOffsetRange(endDate.ToDateTime(endTime), endOffset);

		startLocal = DateTime.SpecifyKind(startLocal, DateTimeKind.Unspecified);
		endLocal = DateTime.SpecifyKind(endLocal, DateTimeKind.Unspecified);

		var newStart = new DateTimeOffset(startLocal, offset);
		var newEnd = new DateTimeOffset(endLocal, endOffset);

		var newValue = (newStart, newEnd);

		if (this.Value == null || this.Value.Value.Start != newStart || this.Value.Value.End != newEnd)
		{
			// Value and knownValue are set before the callback, so the parent's echo of this value
			// passes the equality check and skips the reload.
			await this.ValueChanged.InvokeAsync(this.Value = knownValue = newValue).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// With offset +02:00 and dt at DateTime.MinValue, the UTC time would fall before the minimum,
	/// so dt is raised to 0001-01-01 02:00; negative offsets are capped near the maximum in the
	/// same way.
	/// </summary>
	private static DateTime ClampToDateTimeOffsetRange(DateTime dt, TimeSpan offset)
	{
		if (offset.Ticks > 0 && dt < DateTimeOffset.MinValue.UtcDateTime + offset)
		{
			dt = DateTimeOffset.MinValue.UtcDateTime + offset;
		}
		if (offset.Ticks < 0 && dt > DateTimeOffset.MaxValue.UtcDateTime + offset)
		{
			dt = DateTimeOffset.MaxValue.UtcDateTime + offset;
		}

		return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
	}

	private TimeZoneInfo EffectiveTimeZone => this.TimeZone ?? TimeZoneInfo.Local;

	private bool ShouldRenderTimeZoneSelector => this.ShowTimeZoneSelector ?? (this.TimeZone == null);

	private DateRange DateRangeBridge
	{
		get => new DateRange(startDate.ToDateTime(startTime), endDate.ToDateTime(endTime));
		set
		{
			// Only the picked date is taken, and the current time of day is kept; a null end makes
			// the lifted sum null, so that end's fields stay unchanged.
			if (value.Start?.Date + startTime.ToTimeSpan() is DateTime sd)
			{
				startDate = DateOnly.FromDateTime(sd);
				startTime = TimeOnly.FromDateTime(sd);
			}
			if (value.End?.Date + endTime.ToTimeSpan() is DateTime ed)
			{
				endDate = DateOnly.FromDateTime(ed);
				endTime = TimeOnly.FromDateTime(ed);
			}
		}
	}

	private TimeSpan? StartTimeBridge
	{
		get => startTime.ToTimeSpan();
		set
		{
			// A cleared picker sends null, which leaves the last time in place.
			if (value != null)
			{
				startTime = TimeOnly.FromTimeSpan((TimeSpan)value);
			}
		}
	}
	private TimeSpan? EndTimeBridge
	{
		get => endTime.ToTimeSpan();
		set
		{
			if (value != null)
			{
				endTime = TimeOnly.FromTimeSpan((TimeSpan)value);
			}
		}
	}

	/// <summary>
	/// The sign is written by hand because the hh\:mm TimeSpan format drops it; an offset of -05:00
	/// shows as "UTC-05:00".
	/// </summary>
	private string FormattedSummary =>
		this.Value == null
			? string.Empty
			: $"{startDate:MM/dd/yyyy} {startTime:HH:mm} - {endDate:MM/dd/yyyy} {endTime:HH:mm} UTC{(this.EffectiveOffset < TimeSpan.Zero ? "-" : "+")}{this.EffectiveOffset:hh\\:mm}";

	private TimeSpan EffectiveOffset
		=> this.ShouldRenderTimeZoneSelector
			? TimeSpan.FromMinutes(offsetMinutes)
			: this.EffectiveTimeZone.GetUtcOffset(startDate.ToDateTime(startTime));

	private void OnExpandCollapseClick()
	{
		expanded = !expanded;
	}

	private async Task OnDateRangePickerClosed()
	{
		// Closing the date picker moves focus to the start time, which then leads to the end time
		// and then to the offset select.
		if (startTimePickerRef != null)
		{
			startTimePickerRef.FocusAsync();
			startTimePickerRef.OpenAsync();
		}
	}

	private async Task OnStartTimePickerClosed()
	{
		if (endTimePickerRef != null)
		{
			endTimePickerRef.FocusAsync();
			endTimePickerRef.OpenAsync();
		}
	}

	private async Task OnEndTimePickerClosed()
	{
		if (timeZoneSelectRef != null)
		{
			timeZoneSelectRef.FocusAsync();
			timeZoneSelectRef.OpenMenu();
		}
	}

	public class OffsetOption
	{
		public int Minutes { get; set; }
		public string Label { get; set; } = string.Empty;
	}
}
