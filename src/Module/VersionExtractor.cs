using System;
using System.Text.RegularExpressions;

namespace prepDATA20.Module
{
  public class VersionExtractor
  {
    /// <summary>
    /// Example: "prepDATA2_V2_4_0_setup" gives "2.4.0". Only the first match counts; no match or
    /// empty input gives "".
    /// </summary>
    public static string ExtractVersion(string input)
    {
      if (string.IsNullOrEmpty(input))
        return string.Empty;

      // Regex: prepDATA2_V gefolgt von drei Nummern (\d+) getrennt durch Unterstrich, z.B. 2_4_0
      Match match = Regex.Match(input, @"prepDATA2_V(\d+_\d+_\d+)", RegexOptions.IgnoreCase);

      if (!match.Success)
        return string.Empty;

      // Ersetzt Unterstrich durch Punkt
      return match.Groups[1].Value.Replace('_', '.');
    }
  }

}
