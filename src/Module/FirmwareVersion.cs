/*
 * Holds a firmware release's version text, download link and pre-release flag. The copy
 * constructor copies all three, and setters stay internal.
 */
namespace prepDATA20.Module
{
  public class FirmwareVersion
  {
    public FirmwareVersion()
    { }

    public FirmwareVersion(FirmwareVersion other)
    {
      Version = other.Version;
      DownloadUrl = other.DownloadUrl;
      IsPreRelease = other.IsPreRelease;
    }

    public string Version { get; internal set; } = string.Empty;
    public string DownloadUrl { get; internal set; } = string.Empty;
    public bool IsPreRelease { get; internal set; } = false;
  }
}
