namespace prepDATA20.Utility
{
    internal static class StringTools
    {
        /// <summary>
        /// left at the start and right at the end of a line of the given width, e.g. for a
        /// balance display: ("PLACE THEN PRINT", "3", 20) gives "PLACE THEN PRINT   3". The left
        /// text is cut where both do not fit.
        /// </summary>
        public static string FormatRightAligned(string left, string right, int width)
        {
            int space = width - right.Length - 1;
            if (left.Length > space)
                left = left.Substring(0, System.Math.Max(0, space));
            return left.PadRight(width - right.Length) + right;
        }
    }
}
