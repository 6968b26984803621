/*
 * Tests the SRich date, date-range and time pickers. It clicks rendered calendar day buttons or
 * types into the time input, then reads the bound callbacks and the state of the inner MudBlazor
 * pickers. Static pickers render their calendar inline, so their days can be clicked without
 * opening anything. Day finds a visible calendar day button by its number.
 */
using System.Globalization;

namespace Jalnovik.IxlaLix.Inputs.Tests;

public class PickerTests : InputsTestContext
{
    [Fact]
    public void SRichDatePicker_picking_a_day_raises_DateChanged_and_the_week_follows_the_culture()
    {
        DateTime? picked = null;
        var cut = Render<SRichDatePicker>(ps => ps
            .Add(p => p.PrimaryText, "Date")
            .Add(p => p.PickerVariant, PickerVariant.Static)
            .Add(p => p.OpenTo, OpenTo.Date)
            .Add(p => p.Culture, CultureInfo.GetCultureInfo("de-DE"))
            .Add(p => p.Date, new DateTime(2026, 12, 10))
            .Add(p => p.DateChanged, d => picked = d));

        // Moves the calendar from December to January, so day 14 is picked in the next month.
        cut.Find(".mud-picker-nav-button-next").Click();
        Day(cut, "14").Click();

        // The pick completes asynchronously, so WaitForAssertion retries until DateChanged has
        // arrived.
        cut.WaitForAssertion(() => Assert.Equal(new DateTime(2027, 1, 14), picked));
        // The pick is fed back as Date, as two-way binding would, before the shown month is read.
        cut.Render(ps => ps.Add(p => p.Date, picked));
        Assert.Equal(new DateTime(2027, 1, 1), cut.FindComponent<MudDatePicker>().Instance.PickerMonth);
        // de-DE starts its weeks on Monday, so FirstDayOfWeek follows the given culture.
        Assert.Equal(DayOfWeek.Monday, cut.FindComponent<MudDatePicker>().Instance.FirstDayOfWeek);
    }

    [Fact]
    public void SRichDatePicker_opens_on_StartMonth_else_Date_else_this_month()
    {
        // StartMonth takes priority over Date when both are given.
        var withStart = RenderWithPopovers<SRichDatePicker>(ps => ps.Add(p => p.PrimaryText, "Start")
            .Add(p => p.Date, new DateTime(2026, 12, 10)).Add(p => p.StartMonth, new DateTime(2027, 3, 1)));
        var withDate = Render<SRichDatePicker>(ps => ps.Add(p => p.PrimaryText, "Date").Add(p => p.Date, new DateTime(2026, 12, 10)));
        var empty = Render<SRichDatePicker>(ps => ps.Add(p => p.PrimaryText, "Empty"));

        Assert.Equal(new DateTime(2027, 3, 1), withStart.FindComponent<MudDatePicker>().Instance.PickerMonth);
        Assert.Equal(new DateTime(2026, 12, 1), withDate.FindComponent<MudDatePicker>().Instance.PickerMonth);
        var today = DateTime.Today;
        // With neither StartMonth nor Date, the picker opens on the first of the current month.
        Assert.Equal(new DateTime(today.Year, today.Month, 1), empty.FindComponent<MudDatePicker>().Instance.PickerMonth);
    }

    [Fact]
    public void SRichDateRangePicker_picking_two_days_raises_DateRangeChanged()
    {
        DateRange? picked = null;
        var cut = Render<SRichDateRangePicker>(ps => ps
            .Add(p => p.PrimaryText, "Range")
            .Add(p => p.PickerVariant, PickerVariant.Static)
            .Add(p => p.DisplayMonths, 1)
            .Add(p => p.OpenTo, OpenTo.Date)
            .Add(p => p.DateRange, new DateRange(new DateTime(2026, 12, 1), new DateTime(2026, 12, 2)))
            .Add(p => p.DateRangeChanged, r => picked = r));

        // The first click sets the start and the second sets the end; one displayed month keeps
        // each day label unique among the visible buttons.
        Day(cut, "24").Click();
        Day(cut, "28").Click();

        cut.WaitForAssertion(() => Assert.Equal(new DateTime(2026, 12, 28), picked?.End));
        Assert.Equal(new DateTime(2026, 12, 24), picked!.Start);
    }

    /// <summary>
    /// Hidden day buttons are excluded; First takes the first visible button whose trimmed text
    /// equals the day number.
    /// </summary>
    private static AngleSharp.Dom.IElement Day(IRenderedComponent<Microsoft.AspNetCore.Components.IComponent> cut, string day) =>
        cut.FindAll("button.mud-picker-calendar-day:not(.mud-hidden)").First(b => b.TextContent.Trim() == day);

    [Fact]
    public void SRichTimePicker_typing_a_time_raises_TimeChanged_and_AmPm_switches_the_format()
    {
        TimeSpan? picked = null;
        var cut = RenderWithPopovers<SRichTimePicker>(ps => ps
            .Add(p => p.PrimaryText, "Time")
            .Add(p => p.Editable, true)
            .Add(p => p.AmPm, true)
            .Add(p => p.Time, new TimeSpan(21, 30, 0))
            .Add(p => p.TimeChanged, t => picked = t));

        // With AmPm, 21:30 is shown as 09:30 PM.
        Assert.Equal("09:30 PM", cut.Find("input").GetAttribute("value"));
        // Editable lets the typed text parse back into a TimeSpan, here 10:15.
        cut.Find("input").Change("10:15 AM");

        Assert.Equal(new TimeSpan(10, 15, 0), picked);
        // With AmPm the inner picker uses the 12-hour format with a designator.
        Assert.Equal("hh:mm tt", cut.FindComponent<MudTimePicker>().Instance.TimeFormat);
    }
}
