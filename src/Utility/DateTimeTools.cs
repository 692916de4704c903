using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace prepDATA20.Utility
{
    internal static class DateTimeTools
    {
        public static long Convert_LocalDateTime_To_UnixSeconds(DateTime localDateTime)
        {
            return new DateTimeOffset(DateTime.SpecifyKind(localDateTime, DateTimeKind.Local)).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Reads the date and time of a balance's calibration history line such as
        /// "  1:  14.03.2026 09:41  ..." (also yyyy-MM-dd and dd/MM/yyyy; the time is optional)
        /// as local time. A line without a date gives 0.
        /// </summary>
        public static long Convert_CalinfoDate_ToUnixTime(string calinfoLine)
        {
            Match match = Regex.Match(calinfoLine ?? "", @"(\d{4}-\d{2}-\d{2}|\d{2}[./]\d{2}[./]\d{4})(\s+\d{1,2}:\d{2}(:\d{2})?)?");
            string[] formats = { "yyyy-MM-dd", "dd.MM.yyyy", "dd/MM/yyyy" };
            if (!match.Success || !DateTime.TryParseExact(match.Groups[1].Value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return 0;
            if (TimeSpan.TryParse(match.Groups[2].Value.Trim(), CultureInfo.InvariantCulture, out TimeSpan time))
                date = date.Add(time);
            return Convert_LocalDateTime_To_UnixSeconds(date);
        }
    }
}
