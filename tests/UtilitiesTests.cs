/*
 * Calls the Utilities text helpers and ToPagedList directly, with no running application, and
 * compares their output with exact expected strings and sequences.
 */
using System;
using System.Linq;
using P.InOut.NetMvc.Common;
using Xunit;

namespace Tests
{
    /// <summary>The text helpers that the views use, and PagedList paging.</summary>
    public class UtilitiesTests
    {
        [Fact]
        public void FormatTextEncodesMarkupAndLinksAddressesEmoticonsAndLineBreaks()
        {
            // Markup is encoded before any links or emoticons are added.
            Assert.Equal("&lt;b&gt;hi&lt;/b&gt;", Utilities.FormatText("<b>hi</b>"));
            Assert.Equal("see <a href=\"http://example.com\" title=\"example.com\">example.com</a>", Utilities.FormatText("see example.com"));
            Assert.Equal("see <a href=\"https://example.com\" title=\"https://example.com\">https://example.com</a>", Utilities.FormatText("see https://example.com"));
            // The emoticon's span includes the space before it.
            Assert.Equal("fine<span class=\"emoticon\"> :)</span>", Utilities.FormatText("fine :)"));
            Assert.Equal("one<br />two", Utilities.FormatText("one\ntwo"));
        }

        [Fact]
        public void GetTimeElapsedSaysRecentlyThenHoursThenDays()
        {
            Assert.Equal("just recently", Utilities.GetTimeElapsed(DateTime.Now.AddMinutes(-30)));
            // 5.5 hours reads as 5 hours, and 3.2 days as 3 days.
            Assert.Equal("around 5 hours ago", Utilities.GetTimeElapsed(DateTime.Now.AddHours(-5.5)));
            Assert.Equal("around 3 days ago", Utilities.GetTimeElapsed(DateTime.Now.AddDays(-3.2)));
        }

        [Fact]
        public void GetFormattedDateNamesTheRightDay()
        {
            // 14 December 2026 is a Monday, and the day before is a Sunday, which checks that the
            // day names line up with the dates.
            Assert.Equal("MONDAY, DEC 14", Utilities.GetFormattedDate(new DateTime(2026, 12, 14)));
            Assert.Equal("SUNDAY, DEC 13", Utilities.GetFormattedDate(new DateTime(2026, 12, 13)));
        }

        [Fact]
        public void PagedListHoldsOnePageAndKnowsItsNeighbours()
        {
            var numbers = Enumerable.Range(1, 25).AsQueryable();

            // Without a size, the first page holds items 1 to 10.
            var first = numbers.ToPagedList(1);
            Assert.Equal(Enumerable.Range(1, 10), first);
            Assert.False(first.HasPreviousPage);
            Assert.True(first.HasNextPage);

            var middle = numbers.ToPagedList(2, 10);
            Assert.Equal(Enumerable.Range(11, 10), middle);
            // 25 items in pages of 10 need 3 pages, the last one partly full.
            Assert.Equal(3, middle.TotalPages);
            Assert.True(middle.HasPreviousPage);
            Assert.True(middle.HasNextPage);

            var last = numbers.ToPagedList(3, 10);
            // The last page holds only the remaining 5 items, 21 to 25.
            Assert.Equal(Enumerable.Range(21, 5), last);
            Assert.False(last.HasNextPage);
        }
    }
}
