/*
 * Edits a start and end DateTimeOffset pair through two MudBlazor datetime-local text fields and,
 * when shown, a select of UTC offsets in minutes. Incoming values are converted into the effective
 * time zone and split into DateOnly and TimeOnly fields, both at initialization and when the
 * parent passes different values. The bridge properties show those fields as wall-clock times. On
 * edit, they rebuild DateTimeOffset values and raise the Changed callbacks. _lastStart and
 * _lastEnd hold the last known values, so a value this component raised is not reloaded as an
 * external change. The offset comes from the selector when it is rendered, otherwise from the
 * zone's rules at each wall time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Jalnovik.IxlaLix.Inputs;

public class MudDateTimeOffsetRangePicker3 : ComponentBase
{
  [Parameter]
  public Margin Margin { get; set; } = Margin.None;

  [Parameter]
  public Variant Variant { get; set; } = Variant.Text;

  [Parameter]
  public DateTimeOffset StartDateTime { get; set; }

  [Parameter]
  public DateTimeOffset EndDateTime { get; set; }

  [Parameter]
  public TimeZoneInfo? TimeZone { get; set; }

  [Parameter]
  public bool? ShowTimeZoneSelector { get; set; }

  [Parameter]
  public string Label { get; set; } = string.Empty;

  [Parameter]
  public EventCallback<DateTimeOffset> StartDateTimeChanged { get; set; }

  [Parameter]
  public EventCallback<DateTimeOffset> EndDateTimeChanged { get; set; }

  private bool _initialized = false;
  /// <summary>
  /// Starts as the machine's current local offset. OnInitialized replaces it with the effective
  /// zone's offset, so a zone at UTC+05:30 yields 330.
  /// </summary>
  private int offsetMinutes = (int)TimeZoneInfo.Local
      .GetUtcOffset(DateTime.Now)
      .TotalMinutes;

  protected override void OnInitialized()
  {
    // Initialize local fields from the DateTimeOffset inputs
    startDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
    startTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
    endDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
    endTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
    // The offset is taken at the start's wall time, so daylight saving applies to it. If the zone
    // is at +01:00 in winter and +02:00 in summer, a summer start gives 120.
    offsetMinutes = (int)EffectiveTimeZone.GetUtcOffset(startDate.ToDateTime(startTime)).TotalMinutes;

    // Recording the inputs here means the first OnParametersSetAsync sees no change and leaves the
    // fields as just computed.
    _lastStart = StartDateTime;
    _lastEnd = EndDateTime;

    _initialized = true;
  }
  /// <summary>
  /// Compares against the last known values rather than the editable fields, so in-progress edits
  /// survive a re-render unless the parent supplies a different instant.
  /// </summary>
  protected override async Task OnParametersSetAsync()
  {
    // Do NOT overwrite editable fields with old values during initialization.
    if (!_initialized)
      return;

    // If StartDateTime changed externally → update editable fields
    if (StartDateTime != _lastStart)
    {
      // ConvertTime then .DateTime keeps only the wall-clock time in the effective zone. For
      // example, 12:00+00:00 in a +02:00 zone becomes 14:00.
      startDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
      startTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(StartDateTime, EffectiveTimeZone).DateTime);
      _lastStart = StartDateTime;
    }

    // If EndDateTime changed externally → update editable fields
    if (EndDateTime != _lastEnd)
    {
      endDate = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
      endTime = TimeOnly.FromDateTime(TimeZoneInfo.ConvertTime(EndDateTime, EffectiveTimeZone).DateTime);
      _lastEnd = EndDateTime;
    }
  }

  /// <summary>
  /// A null TimeZone falls back to the machine's local zone.
  /// </summary>
  private TimeZoneInfo EffectiveTimeZone =>
    TimeZone ?? TimeZoneInfo.Local;

  /// <summary>
  /// An explicit ShowTimeZoneSelector wins. Otherwise the selector appears only when no TimeZone
  /// was supplied.
  /// </summary>
  private bool ShouldRenderTimeZoneSelector =>
    ShowTimeZoneSelector
    ?? (TimeZone == null);

  private DateTimeOffset _lastStart;
  private DateTimeOffset _lastEnd;

  private DateOnly startDate;
  private DateOnly endDate;
  private TimeOnly startTime;
  private TimeOnly endTime;

  private MudTextField<DateTime?> startDateTimeFieldRef;
  private MudTextField<DateTime?> endDateTimeFieldRef;
  private MudSelect<int> timeZoneSelectRef;

  /// <summary>
  /// The getter never returns null. The Unspecified kind makes the text field display the stored
  /// wall-clock time without converting it.
  /// </summary>
  private DateTime? StartDateTimeBridge
  {
    get =>
        DateTime.SpecifyKind(
            startDate.ToDateTime(startTime),
            DateTimeKind.Unspecified);

    set
    {
      // A null value, such as from a cleared field, is ignored. The previous date and time stay,
      // and the getter shows them again on the next render.
      if (value.HasValue)
      {
        // Update the editable date fields first
        startDate = DateOnly.FromDateTime(value.Value);
        // The refresh task is discarded, so the setter returns before the Changed callbacks
        // complete.
        startTime = TimeOnly.FromDateTime(value.Value);

        // then recompute the canonical DateTimeOffset outputs
        _ = RefreshDateTimeOffsetOutputsAsync();
      }
    }
  }

  private DateTime? EndDateTimeBridge
  {
    get =>
        DateTime.SpecifyKind(
            endDate.ToDateTime(endTime),
            DateTimeKind.Unspecified);

    set
    {
      if (value.HasValue)
      {
        endDate = DateOnly.FromDateTime(value.Value);
        endTime = TimeOnly.FromDateTime(value.Value);

        _ = RefreshDateTimeOffsetOutputsAsync();
      }
    }
  }

  /// <summary>
  /// With the selector shown, start and end share the selected offset. With it hidden, each uses
  /// the zone's offset at its own wall time, so a range crossing a daylight-saving change gets two
  /// offsets. For example, offsetMinutes of -300 turns a 09:30 start into 09:30-05:00.
  /// </summary>
  private async Task RefreshDateTimeOffsetOutputsAsync()
  {
    // Determine which offset to use for UI display
    var offset = ShouldRenderTimeZoneSelector
        ? TimeSpan.FromMinutes(offsetMinutes)
        : EffectiveTimeZone.GetUtcOffset(startDate.ToDateTime(startTime));
    var endOffset = ShouldRenderTimeZoneSelector ? offset : EffectiveTimeZone.GetUtcOffset(endDate.ToDateTime(endTime));

    // Build the new canonical DateTimeOffset values
    var newStart = new DateTimeOffset(
        DateTime.SpecifyKind(startDate.ToDateTime(startTime), DateTimeKind.Unspecified),
        offset);

    var newEnd = new DateTimeOffset(
        DateTime.SpecifyKind(endDate.ToDateTime(endTime), DateTimeKind.Unspecified),
        endOffset);

    // Only raise events if something actually changed; a raised value is known, so it is not reloaded as an external change
    if (newStart != StartDateTime)
      await StartDateTimeChanged.InvokeAsync(_lastStart = newStart);

    // DateTimeOffset equality compares UTC instants, so 10:00+01:00 equals the incoming
    // 09:00+00:00 and raises nothing. The assignment inside the call updates _lastEnd before the
    // parent can pass the value back.
    if (newEnd != EndDateTime)
      await EndDateTimeChanged.InvokeAsync(_lastEnd = newEnd);
  }

  /// <summary>
  /// The setter recomputes only on a real change, so selecting the current offset again raises no
  /// events.
  /// </summary>
  private int OffsetMinutes
  {
    get => offsetMinutes;
    set
    {
      if (offsetMinutes != value)
      {
        offsetMinutes = value;
        _ = RefreshDateTimeOffsetOutputsAsync();
      }
    }
  }

  /// <summary>
  /// Renders a MudField holding a row MudStack that stacks at SmAndDown widths. It contains the two
  /// text fields and, optionally, the offset select. The sequence numbers are fixed per source
  /// position, as Blazor's diffing expects.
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
        stackContent.OpenComponent<MudTextField<DateTime?>>(11);
        stackContent.AddComponentParameter(12, "Label", "Start Date Time");
        stackContent.AddComponentParameter(13, "InputType", InputType.DateTimeLocal);
        // The "s" pattern yields yyyy-MM-ddTHH:mm:ss, the text form a datetime-local input
        // accepts.
        stackContent.AddComponentParameter(14, "Format", "s");
        stackContent.AddComponentParameter(15, "Margin", Margin);
        stackContent.AddComponentParameter(16, "Variant", Variant);
        stackContent.AddComponentParameter(17, "Value", StartDateTimeBridge);
        stackContent.AddComponentParameter(18, "ValueChanged",
            EventCallback.Factory.Create<DateTime?>(this, value => { StartDateTimeBridge = value; }));
        stackContent.AddComponentReferenceCapture(19, component =>
            startDateTimeFieldRef = (MudTextField<DateTime?>)component);
        stackContent.CloseComponent();

        stackContent.OpenComponent<MudTextField<DateTime?>>(21);
        stackContent.AddComponentParameter(22, "Label", "End Date Time");
        stackContent.AddComponentParameter(23, "InputType", InputType.DateTimeLocal);
        stackContent.AddComponentParameter(24, "Format", "s");
        stackContent.AddComponentParameter(25, "Margin", Margin);
        stackContent.AddComponentParameter(26, "Variant", Variant);
        stackContent.AddComponentParameter(27, "Value", EndDateTimeBridge);
        stackContent.AddComponentParameter(28, "ValueChanged",
            EventCallback.Factory.Create<DateTime?>(this, value => { EndDateTimeBridge = value; }));
        stackContent.AddComponentReferenceCapture(29, component =>
            endDateTimeFieldRef = (MudTextField<DateTime?>)component);
        stackContent.CloseComponent();

        // When this block is skipped, OffsetMinutes is no longer used for output, and offsets come
        // from EffectiveTimeZone instead.
        if (ShouldRenderTimeZoneSelector)
        {
          stackContent.OpenComponent<MudSelect<int>>(30);
          stackContent.AddComponentParameter(31, "Label", "Time Zone Offset");
          stackContent.AddComponentParameter(32, "Margin", Margin);
          stackContent.AddComponentParameter(33, "Value", OffsetMinutes);
          stackContent.AddComponentParameter(34, "ValueChanged",
              EventCallback.Factory.Create<int>(this, value => { OffsetMinutes = value; }));
          stackContent.AddAttribute(35, "ChildContent", (RenderFragment)(selectContent =>
          {
            foreach (var option in timeZoneOptions)
            {
              // Sequence 36 repeats for each loop iteration, which is how Blazor expects loops.
              // Items without keys are matched by position.
              selectContent.OpenComponent<MudSelectItem<int>>(36);
              selectContent.AddComponentParameter(37, "Value", option.Minutes);
              selectContent.AddAttribute(38, "ChildContent", (RenderFragment)(itemContent =>
              {
                itemContent.AddContent(39, option.Label);
              }));
              selectContent.CloseComponent();
            }
          }));
          stackContent.AddComponentReferenceCapture(40, component =>
              timeZoneSelectRef = (MudSelect<int>)component);
          stackContent.CloseComponent();
        }
      }));
      fieldContent.CloseComponent();
    }));
    builder.CloseComponent();
  }

  /// <summary>
  /// Pairs an offset in minutes with the text shown for it in the select.
  /// </summary>
  private sealed class OffsetOption
  {
    public int Minutes { get; set; }
    public string Label { get; set; } = string.Empty;
  }

  // Materialized list for MudSelect
  private readonly List<OffsetOption> timeZoneOptions =
  TimeZoneInfo.GetSystemTimeZones()
      .Select(tz =>
      {
        // BaseUtcOffset ignores daylight saving, so the list offers standard offsets only. GroupBy
        // keeps the first zone per minute value, so each offset appears once, labelled with that
        // zone's DisplayName. The list is then sorted ascending, for example -300 before 0 before
        // 330.
        var offset = (int)tz.BaseUtcOffset.TotalMinutes;
        return new OffsetOption
        {
          Minutes = offset,
          Label = tz.DisplayName
        };
      })
      .GroupBy(o => o.Minutes)
      .Select(g => g.First())
      .OrderBy(o => o.Minutes)
      .ToList();
}
