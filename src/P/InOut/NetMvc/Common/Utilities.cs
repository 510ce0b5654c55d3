/*
 * Static helpers that turn dates into short display phrases and turn user-entered text into HTML
 * with clickable links, line breaks and emoticon spans. FormatText is an ordered pipeline. It
 * HTML-encodes the input, decodes a few entities, and wraps links using the characters ￩ and ￫ in
 * place of tag brackets. It then re-encodes every remaining < and >, and only after that converts
 * the marker characters into real brackets, so only tags it built itself survive as markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Text.RegularExpressions;

namespace P.InOut.NetMvc.Common
{
    public static class Utilities
    {
        #region Sexes
        public static string[] Sexes = { "Male", "Female" };
        #endregion

        public static string GetTimeElapsed(DateTime dateTime)
        {
            // Math.Abs counts past and future dates alike, measured against local time. The cast
            // truncates, so 1.9 hours becomes 1.
            int hoursElapsed = (int)Math.Abs(dateTime.Subtract(DateTime.Now).TotalHours);
            var phrase = string.Empty;


            // Examples: 0 hours gives "just recently", 5 gives "around 5 hours ago", and 50 gives
            // 50/24 = 2, so "around 2 days ago".
            if (hoursElapsed < 24)
                if (hoursElapsed < 1)
                    phrase = "just recently";
                else
                    phrase = string.Format("around {0} hours ago", hoursElapsed.ToString());
            else
                phrase = string.Format("around {0} days ago", (hoursElapsed/24).ToString());

            return phrase;
        }

        public static string GetFormattedDate(DateTime datetime)
        {
            var dayOfWeek = Enum.GetName(typeof (DayOfWeek), (int)datetime.DayOfWeek + 1);
            // The month number 1–12 is passed straight to Enum.GetName as a MonthOfYear value.
            var monthText = Enum.GetName(typeof (MonthOfYear), datetime.Month);
            // Gives "day name, month name day" with no year and no leading zero on the day.
            return string.Format("{0}, {1} {2}", dayOfWeek, monthText, datetime.Day);
        }

        /// <summary>
        /// Encoding first means any markup in the input is neutralised. Only the anchor, line-break
        /// and emoticon tags added below end up as live HTML.
        /// </summary>
        public static string FormatText(string text)
        {
            //Encode HTML
            text = HttpUtility.HtmlEncode(text);

            //Convert HTML return tags to new line and carriage returns
            text = Regex.Replace(text, @"(&lt;br&gt;|&lt;br /&gt;)", "\n", RegexOptions.IgnoreCase);

            //Replace remaining HTML encoded characters
            text = Regex.Replace(text, @"&quot;", "\"");
            // Entities are decoded so the link pattern sees plain characters. Its [^<>] class then
            // stops a link at any angle bracket.
            text = Regex.Replace(text, @"&gt;", ">");
            text = Regex.Replace(text, @"&lt;", "<");

            //Replace hyperlinks
            text = Regex.Replace(text, @"\b(https?://)?[-a-z0-9]+(\.[-a-z0-9]+)*\.(com|net|org|gov|edu|biz|int|info|mil|name|museum|coop|aero|[a-z][a-z])\b(:\d+)?([^<>""\s')]*)?(?<![.,!;?])", "￩a href=\"$&\" title=\"$&\"￫$&￩/a￫", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            //Replace > and < with HTML equivalent
            text = Regex.Replace(text, @">", "&gt;");
            // This must run before the markers are turned into brackets, or the new anchor tags
            // would be encoded too.
            text = Regex.Replace(text, @"<", "&lt;");
            text = Regex.Replace(text, @"￩", "<");
            text = Regex.Replace(text, @"￫", ">");

            //Add protocol to unqualified href links
            text = Regex.Replace(text, @"<a\s+href=""(?!https?://)", "<a href=\"http://", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            //Encode quotes used in hyperlink tags
            text = Regex.Replace(text, @"""", "&quot;");
            // All quotes were just encoded, and this restores real quotes only around the href and
            // title values. Named groups are numbered after unnamed ones, so $1–$4 are "<a href=",
            // the href value, " title=" and the title value.
            text = Regex.Replace(text, @"(<a\s+href=)(?<q1>&quot;)(.*?)(?<q2>&quot;)(\s+title=)(?<q3>&quot;)(.*?)(?<q3>&quot;)", @"$1""$2""$3""$4""", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            //Convert carriage returns to HTML return tags
            text = Regex.Replace(text, "\n", "<br />", RegexOptions.IgnoreCase);

            //Convert emoticons
            text = Regex.Replace(text, @"(\s+|^)(:|;|=)(-)?(\(|\)|D|P|p|o)", "<span class=\"emoticon\">$&</span>");
            

            return text;
        }
    }
}
