/*
 * Drives the date-time-offset pickers by invoking the EventCallbacks of their inner MudDatePicker,
 * MudDateRangePicker, MudTimePicker and MudSelect<int> on the renderer's dispatcher, then checks
 * the values the pickers raise. The offset selector counts in minutes, so 120 is +02:00 and -300
 * is -05:00. At builds each value at the machine's offset, so the expectations hold on any
 * machine, and Away and FurtherAway supply offsets that differ from it. BoundRange binds a range
 * picker both ways, so raised values come back as parameters, as they do on a page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Jalnovik.IxlaLix.Inputs.Tests;

/// <summary>
/// The date-time-offset pickers: each pick reaches the Changed callback at the selected offset, or the TimeZone's.
/// A pick is what the inner MudBlazor picker reports through its own Changed callback: a range pick is two dates at midnight.
/// </summary>
public class DateTimeOffsetPickerTests : InputsTestContext
{
    /// <summary>
    /// Taken once from the current moment rather than from the test dates, so At gives every value
    /// the same offset even where the local zone shifts during the year.
    /// </summary>
    private static readonly TimeSpan Local = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
    /// <summary>
    /// A fixed zone at +05:30, 330 minutes, with no adjustment rules, so its offset is the same on
    /// every date.
    /// </summary>
    private static readonly TimeZoneInfo PlusFiveThirty = TimeZoneInfo.CreateCustomTimeZone("Test+05:30", TimeSpan.FromMinutes(330), "Test+05:30", "Test+05:30");

    /// <summary>
    /// All values fall in one month at the machine's offset; for example, At(25, 9, 15) is day 25
    /// at 09:15.
    /// </summary>
    private static DateTimeOffset At(int day, int hour, int minute = 0) => new(2026, 12, day, hour, minute, 0, Local);

    [Fact]
    public async Task MudDateTimeOffsetPicker_each_date_time_and_offset_pick_raises_ValueChanged()
    {
        var values = new List<DateTimeOffset>();
        var cut = RenderWithPopovers<MudDateTimeOffsetPicker>(ps => ps
            .Add(p => p.Value, At(24, 18))
            .Add(p => p.ValueChanged, v => values.Add(v)));

        // Each callback stands in for one pick in the inner control; the picks run one after
        // another, so each raise builds on the previous one.
        await cut.InvokeAsync(() => cut.FindComponent<MudDatePicker>().Instance.DateChanged.InvokeAsync(new DateTime(2026, 12, 25)));
        await cut.InvokeAsync(() => cut.FindComponent<MudTimePicker>().Instance.TimeChanged.InvokeAsync(new TimeSpan(9, 15, 0)));
        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync(120));

        // The date pick keeps 18:00 and the time pick keeps day 25. The offset pick of 120 keeps
        // the clock time 09:15 and moves it to +02:00; the instant itself is not converted.
        Assert.Equal(
            [At(25, 18), At(25, 9, 15), new DateTimeOffset(2026, 12, 25, 9, 15, 0, TimeSpan.FromHours(2))],
            values);
        Assert.Equal(TimeSpan.FromHours(2), values[^1].Offset);
    }

    [Fact]
    public async Task MudDateTimeOffsetPicker_with_a_TimeZone_hides_the_selector_and_uses_its_offset()
    {
        DateTimeOffset? value = null;
        var cut = RenderWithPopovers<MudDateTimeOffsetPicker>(ps => ps
            .Add(p => p.Value, new DateTimeOffset(2026, 12, 24, 18, 0, 0, TimeSpan.FromMinutes(330)))
            .Add(p => p.TimeZone, PlusFiveThirty)
            .Add(p => p.ValueChanged, v => value = v));
        // The time picker shows the value's own +05:30 clock time, 18:00, not the local clock.
        Assert.Equal(new TimeSpan(18, 0, 0), cut.FindComponent<MudTimePicker>().Instance.Time);

        await cut.InvokeAsync(() => cut.FindComponent<MudTimePicker>().Instance.TimeChanged.InvokeAsync(new TimeSpan(7, 0, 0)));

        // With a TimeZone no offset selector is rendered, and the time pick keeps the date and the
        // zone's +05:30.
        Assert.Empty(cut.FindComponents<MudSelect<int>>());
        Assert.Equal(new DateTimeOffset(2026, 12, 24, 7, 0, 0, TimeSpan.FromMinutes(330)), value);
    }

    [Fact]
    public async Task MudDateTimeOffsetRangePicker_range_time_and_offset_picks_raise_both_callbacks()
    {
        DateTimeOffset? start = null, end = null;
        var cut = RenderWithPopovers<MudDateTimeOffsetRangePicker>(ps => ps
            .Add(p => p.StartDateTime, At(1, 9))
            .Add(p => p.EndDateTime, At(2, 17))
            .Add(p => p.StartDateTimeChanged, v => start = v)
            .Add(p => p.EndDateTimeChanged, v => end = v));

        // A range pick reports two midnights; the start keeps its 09:00 and the end its 17:00 from
        // the earlier values.
        await cut.InvokeAsync(() => cut.FindComponent<MudDateRangePicker>().Instance.DateRangeChanged.InvokeAsync(
            new DateRange(new DateTime(2026, 12, 24), new DateTime(2026, 12, 31))));
        Assert.Equal(At(24, 9), start);
        Assert.Equal(At(31, 17), end);

        // The first time picker sets the start and the second sets the end.
        var timePickers = cut.FindComponents<MudTimePicker>();
        await cut.InvokeAsync(() => timePickers[0].Instance.TimeChanged.InvokeAsync(new TimeSpan(8, 30, 0)));
        await cut.InvokeAsync(() => timePickers[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(18, 45, 0)));
        Assert.Equal(At(24, 8, 30), start);
        Assert.Equal(At(31, 18, 45), end);

        // -300 minutes is -05:00; both ends keep their clock times and change only the offset.
        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync(-300));
        Assert.Equal(new DateTimeOffset(2026, 12, 24, 8, 30, 0, TimeSpan.FromHours(-5)), start);
        Assert.Equal(new DateTimeOffset(2026, 12, 31, 18, 45, 0, TimeSpan.FromHours(-5)), end);
    }

    [Fact]
    public async Task MudDateTimeOffsetRangePicker2_summarises_the_value_and_each_pick_raises_ValueChanged()
    {
        (DateTimeOffset Start, DateTimeOffset End)? value = (At(24, 9), At(31, 17));
        // The callback writes back into value, so each later assertion sees the latest raise.
        var cut = RenderWithPopovers<MudDateTimeOffsetRangePicker2>(ps => ps
            .Add(p => p.Value, value)
            .Add(p => p.ShowTimeZoneSelector, true)
            .Add(p => p.ValueChanged, v => value = v));
        // The summary prints the offset as UTC followed by a sign and Local in hh:mm; that custom
        // format has no sign of its own, so the sign is built here.
        var sign = Local < TimeSpan.Zero ? "-" : "+";

        // Each end is printed month/day/year with its time, the two ends joined by a dash and
        // followed by the shared offset.
        Assert.Contains($"12/24/2026 09:00 - 12/31/2026 17:00 UTC{sign}{Local:hh\\:mm}", cut.Markup);
        // The adornment button expands the collapse that holds the inner pickers.
        cut.Find(".mud-input-adornment button").Click();
        Assert.True(cut.FindComponent<MudCollapse>().Instance.Expanded);

        await cut.InvokeAsync(() => cut.FindComponent<MudDateRangePicker>().Instance.DateRangeChanged.InvokeAsync(
            new DateRange(new DateTime(2026, 12, 25), new DateTime(2026, 12, 26))));
        // The new range keeps both clock times, 09:00 and 17:00.
        Assert.Equal((At(25, 9), At(26, 17)), value);

        await cut.InvokeAsync(() => cut.FindComponents<MudTimePicker>()[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(20, 0, 0)));
        // Changing the end time leaves the start as it was.
        Assert.Equal(At(26, 20), value!.Value.End);

        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync(60));
        // An offset pick of 60 keeps the start's 09:00 and moves it to +01:00.
        Assert.Equal(new DateTimeOffset(2026, 12, 25, 9, 0, 0, TimeSpan.FromHours(1)), value!.Value.Start);
    }

    [Fact]
    public async Task MudDateTimeOffsetRangePicker3_typing_a_start_raises_StartDateTimeChanged()
    {
        // A TaskCompletionSource is used because the typed start is raised asynchronously;
        // TrySetResult ignores any later raise.
        var start = new TaskCompletionSource<DateTimeOffset>();
        var cut = RenderWithPopovers<MudDateTimeOffsetRangePicker3>(ps => ps
            .Add(p => p.StartDateTime, At(24, 9))
            .Add(p => p.EndDateTime, At(31, 17))
            .Add(p => p.StartDateTimeChanged, v => start.TrySetResult(v)));

        // Change sends a datetime-local string as a browser would; index 0 is the start field.
        cut.FindAll("input[type=datetime-local]")[0].Change("2026-12-25T10:30:00");

        // WaitAsync bounds the wait, so a missing raise fails after five seconds instead of
        // hanging the run.
        Assert.Equal(At(25, 10, 30), await start.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    /// <summary>
    /// An offset that is not the machine's, and another that is neither: a value at either is shown in its own clock time, not the local one.
    /// </summary>
    private static readonly TimeSpan Away = TimeSpan.FromHours(Local > TimeSpan.Zero ? -3 : 3), FurtherAway = Away * 2;

    /// <summary>
    /// A page that binds a range picker, so that every raised value comes back as a parameter.
    /// It renders on the renderer's dispatcher, so a value raised from elsewhere does not come back.
    /// </summary>
    private sealed class BoundRange<TPicker, TValue> : ComponentBase where TPicker : IComponent
    {
        [Parameter] public TValue Start { get; set; } = default!;

        [Parameter] public TValue End { get; set; } = default!;

        [Parameter] public TimeZoneInfo? TimeZone { get; set; }

        [Parameter] public bool? ShowTimeZoneSelector { get; set; }

        /// <summary>
        /// Parameters are passed by name so that any range picker type fits; a name the picker
        /// lacks makes Blazor throw when it sets the parameters.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TPicker>(0);
            builder.AddComponentParameter(1, "StartDateTime", Start);
            // The callback's receiver is this component, so after the assignment the renderer
            // re-renders BoundRange and hands the new Start back as StartDateTime.
            builder.AddComponentParameter(2, "StartDateTimeChanged", EventCallback.Factory.Create<TValue>(this, v => Start = v));
            builder.AddComponentParameter(3, "EndDateTime", End);
            builder.AddComponentParameter(4, "EndDateTimeChanged", EventCallback.Factory.Create<TValue>(this, v => End = v));
            builder.AddComponentParameter(5, "TimeZone", TimeZone);
            builder.AddComponentParameter(6, "ShowTimeZoneSelector", ShowTimeZoneSelector);
            builder.CloseComponent();
        }
    }

    [Fact]
    public async Task MudDateTimeOffsetRangePicker3_after_an_offset_pick_an_end_edit_leaves_the_bound_start_and_its_field_alone()
    {
        var cut = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker3, DateTimeOffset>>(ps => ps
            .Add(p => p.Start, At(24, 9))
            .Add(p => p.End, At(31, 17)));

        // The offset pick is Away in minutes; since Away is never the local offset, the pick
        // changes the bound Start.
        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync((int)Away.TotalMinutes));
        // Only the end field, index 1, is edited, with a clock time of 10:00.
        cut.FindAll("input[type=datetime-local]")[1].Change("2027-01-15T10:00:00");

        // The end arrives at the picked offset with its typed clock time; WaitForAssertion retries
        // because the raise may come later.
        cut.WaitForAssertion(() => Assert.Equal(new DateTimeOffset(2027, 1, 15, 10, 0, 0, Away), cut.Instance.End));
        Assert.Equal(cut.Instance.End, cut.FindComponent<MudDateTimeOffsetRangePicker3>().Instance.EndDateTime);
        // The offset pick moved the bound start to Away with its 09:00 clock time, and its field
        // still shows that clock time without an offset.
        Assert.Equal(new DateTimeOffset(2026, 12, 24, 9, 0, 0, Away), cut.Instance.Start);
        Assert.Equal("2026-12-24T09:00:00", cut.FindAll("input[type=datetime-local]")[0].GetAttribute("value"));
    }

    /// <summary>
    /// The timeout makes a hung async pick fail the test instead of stalling the run.
    /// </summary>
    [Fact(Timeout = 20000)]
    public async Task MudDateTimeOffsetRangePicker4_starts_at_the_values_offset_and_each_pick_reaches_the_bound_values_and_the_printout()
    {
        var cut = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker4, DateTimeOffset?>>(ps => ps
            .Add(p => p.Start, new DateTimeOffset(2026, 12, 24, 9, 0, 0, Away))
            .Add(p => p.End, new DateTimeOffset(2026, 12, 31, 17, 0, 0, Away)));
        var host = cut.Instance;
        // The selector starts at the values' own offset, Away, in minutes, not at the local one.
        Assert.Equal((int)Away.TotalMinutes, cut.FindComponent<MudSelect<int>>().Instance.Value);

        // A new start date keeps 09:00 and Away; the bound end stays as it was.
        await cut.InvokeAsync(() => cut.FindComponents<MudDatePicker>()[0].Instance.DateChanged.InvokeAsync(new DateTime(2027, 1, 2)));
        Assert.Equal(new DateTimeOffset(2027, 1, 2, 9, 0, 0, Away), host.Start);
        Assert.Equal(new DateTimeOffset(2026, 12, 31, 17, 0, 0, Away), host.End);

        // After an offset pick of FurtherAway and a start time of 08:40, both ends are expected at
        // FurtherAway with their own clock times.
        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync((int)FurtherAway.TotalMinutes));
        await cut.InvokeAsync(() => cut.FindComponents<MudTimePicker>()[0].Instance.TimeChanged.InvokeAsync(new TimeSpan(8, 40, 0)));
        Assert.Equal(new DateTimeOffset(2027, 1, 2, 8, 40, 0, FurtherAway), host.Start);
        Assert.Equal(new DateTimeOffset(2026, 12, 31, 17, 0, 0, FurtherAway), host.End);
        // The printout holds both bound values in their default string form, separated by a space.
        Assert.Contains($"{host.Start} {host.End}", cut.Markup);
    }

    /// <summary>
    /// An offset pick that moves a value's clock time past DateTimeOffset's range clamps it to that extreme at the picked offset.
    /// RangePicker recomputes with the clamp when its parent renders; RangePicker2 at once.
    /// </summary>
    [Fact]
    public async Task Range_pickers_clamp_a_value_that_a_picked_offset_moves_past_the_extremes_of_DateTimeOffset()
    {
        // Each value is one hour inside its extreme at UTC. Keeping the start's clock time 01:00
        // at +03:00 would put it at 22:00 UTC on the previous day, before MinValue; the end at
        // -03:00 would go past MaxValue in the same way.
        var (start, end) = (DateTimeOffset.MinValue.AddHours(1), DateTimeOffset.MaxValue.AddHours(-1));
        (DateTimeOffset Start, DateTimeOffset End)? value = null;
        var first = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker, DateTimeOffset>>(ps => ps
            .Add(p => p.Start, start)
            .Add(p => p.End, end)
            .Add(p => p.TimeZone, TimeZoneInfo.Utc)
            .Add(p => p.ShowTimeZoneSelector, true));
        var second = RenderWithPopovers<MudDateTimeOffsetRangePicker2>(ps => ps
            .Add(p => p.Value, (start, end))
            .Add(p => p.TimeZone, TimeZoneInfo.Utc)
            .Add(p => p.ShowTimeZoneSelector, true)
            .Add(p => p.ValueChanged, v => value = v));

        async Task PickOffset(int hours)
        {
            await first.InvokeAsync(() => first.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync(hours * 60));
            // Re-rendering the parent hands the raised values back to the first picker, so it
            // applies the clamp before Start is read.
            first.Render();
            await second.InvokeAsync(() => second.FindComponent<MudSelect<int>>().Instance.ValueChanged.InvokeAsync(hours * 60));
        }

        await PickOffset(3);
        // DateTimeOffset equality compares only the instant, so the offset is checked as well:
        // after +3 the start is MinValue at +03:00.
        Assert.All(new[] { first.Instance.Start, value!.Value.Start }, v => Assert.Equal((DateTimeOffset.MinValue, TimeSpan.FromHours(3)), (v, v.Offset)));
        await PickOffset(-3);
        // The -3 pick follows the +3 one, so only the ends are checked here, each clamped to
        // MaxValue at -03:00.
        Assert.All(new[] { first.Instance.End, value!.Value.End }, v => Assert.Equal((DateTimeOffset.MaxValue, TimeSpan.FromHours(-3)), (v, v.Offset)));
    }

    [Fact]
    public async Task Pickers_load_a_value_that_the_parent_assigns_later_and_raise_nothing_for_it()
    {
        var values = new List<DateTimeOffset>();
        (DateTimeOffset Start, DateTimeOffset End)? pair = null;
        // Each picker is rendered with one value first, then given a new one by its parent.
        var single = RenderWithPopovers<MudDateTimeOffsetPicker>(ps => ps.Add(p => p.Value, At(24, 18)).Add(p => p.ValueChanged, v => values.Add(v)));
        var range = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker, DateTimeOffset>>(ps => ps.Add(p => p.Start, At(24, 9)).Add(p => p.End, At(31, 17)));
        var range2 = RenderWithPopovers<MudDateTimeOffsetRangePicker2>(ps => ps.Add(p => p.Value, (At(24, 9), At(31, 17))).Add(p => p.ValueChanged, v => pair = v));

        // Parent-assigned values must load without being raised again through ValueChanged.
        single.Render(ps => ps.Add(p => p.Value, At(20, 8)));
        range.Render(ps => ps.Add(p => p.Start, At(20, 8)));
        range2.Render(ps => ps.Add(p => p.Value, (At(20, 8), At(21, 8))));

        Assert.Empty(values);
        Assert.Null(pair);
        // range's Start is the parameter itself; the time picker showing 08:00 shows that the
        // inner picker loaded it.
        Assert.Equal(At(20, 8), range.Instance.Start);
        Assert.Equal(new TimeSpan(8, 0, 0), range.FindComponents<MudTimePicker>()[0].Instance.Time);
        Assert.Contains("12/20/2026 08:00 - 12/21/2026 08:00", range2.Markup);
        // A later time pick combines with the loaded day 20, not with the first value's day 24.
        await single.InvokeAsync(() => single.FindComponent<MudTimePicker>().Instance.TimeChanged.InvokeAsync(new TimeSpan(9, 0, 0)));
        Assert.Equal([At(20, 9)], values);
    }

    /// <summary>
    /// A zone at +01:00 that moves to +02:00 from April to October: a value there keeps the offset of its own date.
    /// The pickers are given the values in UTC, an offset that is not the zone's; an offset selector starts at the offset of the value's date.
    /// </summary>
    private static readonly TimeZoneInfo Seasonal = TimeZoneInfo.CreateCustomTimeZone("Seasonal", TimeSpan.FromHours(1), "Seasonal", "Seasonal", "Seasonal summer",
        [TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, TimeSpan.FromHours(1),
            TimeZoneInfo.TransitionTime.CreateFixedDateRule(new DateTime(1, 1, 1, 2, 0, 0), 4, 1),
            TimeZoneInfo.TransitionTime.CreateFixedDateRule(new DateTime(1, 1, 1, 3, 0, 0), 10, 1))]);

    [Fact]
    public async Task Pickers_with_a_TimeZone_show_values_in_its_clock_time_and_give_each_date_its_own_offset()
    {
        // summer is 09:00 at +02:00 inside the April-to-October rule, winter is 17:00 at +01:00,
        // and laterWinter is one hour after winter, 18:00.
        var (summer, winter) = (new DateTimeOffset(2026, 7, 1, 9, 0, 0, TimeSpan.FromHours(2)), new DateTimeOffset(2027, 1, 10, 17, 0, 0, TimeSpan.FromHours(1)));
        // In UTC they are 07:00 and 16:00, an offset that is not the zone's on either date.
        var (summerUtc, winterUtc, laterWinter) = (summer.ToUniversalTime(), winter.ToUniversalTime(), winter.AddHours(1));
        // Same also compares the offset, since DateTimeOffset equality looks only at the instant.
        static void Same(DateTimeOffset expected, DateTimeOffset? actual) => Assert.Equal((expected, expected.Offset), (actual!.Value, actual.Value.Offset));
        DateTimeOffset? value = null;
        (DateTimeOffset Start, DateTimeOffset End)? pair = null;
        var single = RenderWithPopovers<MudDateTimeOffsetPicker>(ps => ps.Add(p => p.Value, summerUtc).Add(p => p.TimeZone, Seasonal).Add(p => p.ValueChanged, v => value = v));
        var withSelector = RenderWithPopovers<MudDateTimeOffsetPicker>(ps => ps.Add(p => p.Value, summerUtc).Add(p => p.TimeZone, Seasonal).Add(p => p.ShowTimeZoneSelector, true).Add(p => p.ValueChanged, v => value = v));
        var range = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker, DateTimeOffset>>(ps => ps.Add(p => p.Start, summerUtc).Add(p => p.End, winterUtc).Add(p => p.TimeZone, Seasonal));
        var range2 = RenderWithPopovers<MudDateTimeOffsetRangePicker2>(ps => ps.Add(p => p.Value, (summerUtc, winterUtc)).Add(p => p.TimeZone, Seasonal).Add(p => p.ValueChanged, v => pair = v));
        var range3 = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker3, DateTimeOffset>>(ps => ps.Add(p => p.Start, summerUtc).Add(p => p.End, winterUtc).Add(p => p.TimeZone, Seasonal));
        var range4 = RenderWithPopovers<BoundRange<MudDateTimeOffsetRangePicker4, DateTimeOffset?>>(ps => ps.Add(p => p.Start, summerUtc).Add(p => p.End, winterUtc).Add(p => p.TimeZone, Seasonal));

        // 07:00 UTC shows as 09:00, the zone's summer clock time.
        Assert.Equal(new TimeSpan(9, 0, 0), single.FindComponent<MudTimePicker>().Instance.Time);
        Assert.Equal(new TimeSpan(9, 0, 0), range.FindComponents<MudTimePicker>()[0].Instance.Time);
        // The selector starts at 120 minutes, the zone's offset on the value's date.
        Assert.Equal(120, withSelector.FindComponent<MudSelect<int>>().Instance.Value);
        // Both ends print in the zone's clock time, 09:00 and 17:00, under the start's offset
        // label.
        Assert.Contains("07/01/2026 09:00 - 01/10/2027 17:00 UTC+02:00", range2.Markup);
        Assert.Equal("2026-07-01T09:00:00", range3.FindAll("input[type=datetime-local]")[0].GetAttribute("value"));
        // Loading the UTC values into the zone raises nothing.
        Assert.Null(value);

        // single picks 10:00 for its one value; each range picker moves the winter end to 18:00.
        await single.InvokeAsync(() => single.FindComponent<MudTimePicker>().Instance.TimeChanged.InvokeAsync(new TimeSpan(10, 0, 0)));
        await range.InvokeAsync(() => range.FindComponents<MudTimePicker>()[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(18, 0, 0)));
        await range2.InvokeAsync(() => range2.FindComponents<MudTimePicker>()[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(18, 0, 0)));
        range3.FindAll("input[type=datetime-local]")[1].Change("2027-01-10T18:00:00");
        await range4.InvokeAsync(() => range4.FindComponents<MudTimePicker>()[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(18, 0, 0)));

        // 10:00 in July at +02:00 is summer plus one hour.
        Same(summer.AddHours(1), value);
        // The start comes back as summer at +02:00, not at the UTC offset it was given.
        Same(summer, pair!.Value.Start);
        // The end comes back at +01:00, its own date's offset, not the summer one.
        Same(laterWinter, pair.Value.End);
        foreach (var (start, end) in new[] { (range.Instance.Start, range.Instance.End), (range3.Instance.Start, range3.Instance.End), (range4.Instance.Start!.Value, range4.Instance.End!.Value) })
        {
            // The bound starts are compared by instant only; the ends are compared with their
            // offset.
            Assert.Equal(summer, start);
            Same(laterWinter, end);
        }
    }
}
