/*
 * Finds out whether a newer program release exists and downloads the release notes.
 * RefreshVersionsAsync picks a source from a machine registry flag: the GitHub releases API or a
 * support web page. The GitHub path fills Versions with each release that has a .zip asset; the
 * web page path yields only the newest version. Both paths reset the shared static Versions and
 * latestVersion, which IsNewerVersionAvailableAsync then compares with currentVersion, built from
 * the assembly version. The update checks report problems through UpdateCheckResult, while
 * GetReleaseNotesAsync lets exceptions reach its caller.
 */
using DevExpress.Utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    public static class FirmwareUpdate
    {
        // Assembly version and configuration
        static string assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        /// <summary>
        /// Empty when the assembly has no configuration attribute.
        /// </summary>
        static string assemblyConfiguration = System.Reflection.Assembly.GetExecutingAssembly()
            .GetCustomAttribute<System.Reflection.AssemblyConfigurationAttribute>()?.Configuration ?? "";


        public static List<FirmwareVersion> GetFirmwareVersionListCopy()
        {
            // Returns a new list of new FirmwareVersion objects built from the entries, so callers
            // can change the list without altering Versions.
            return Versions.Select(v => new FirmwareVersion(v)).ToList();
        }

        public static string latestVersion { get; internal set; } = string.Empty;
        public static string currentVersion { get; internal set; } = $"V{assemblyVersion} {assemblyConfiguration}";
        public static string downloadUrl { get; internal set; } = string.Empty;
        public static List<FirmwareVersion> Versions { get; internal set; } = new();

        // Public API and Update Checks

        public static async Task<bool> IsNewerVersionAvailableAsync()
        {
            // Any failed refresh is reported as no newer version.
            var updateCheckResult = await RefreshVersionsAsync();
            if (updateCheckResult != UpdateCheckResult.Success)
                return false;

            // Both strings are reduced to their first x.y.z and compared numerically: "V1.4.0
            // Release" against "V1.10.0" gives 1.4.0 < 1.10.0, so the result is true. If either
            // string has no such part, the result is false.
            return TryGetVersion(currentVersion, out var current) &&
                TryGetVersion(latestVersion, out var latest) &&
                latest > current;
        }

        static bool TryGetVersion(string value, out Version version)
        {
            // With no match, Value is empty and TryParse fails.
            string numericPart = Regex.Match(value, @"\d+\.\d+\.\d+").Value;
            return Version.TryParse(numericPart, out version);
        }

        public enum UpdateCheckResult
        {
            Success,
            RateLimitExceeded,
            NoInternetConnection,
            Timeout,
            InvalidResponse,
            UnknownError
        }

        public static async Task<UpdateCheckResult> RefreshVersionsAsync()
        {
            return IsInAppUpdateEnabled() ? await GetGithubReleasesAsync() : await CheckForUpdatesFromWebsiteAsync();
        }

        public static bool IsInAppUpdateEnabled()
        {
            using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\prepDATA2");
            // True only when EnableUpdates is stored as an integer equal to 1; a missing key, a
            // missing value or any other type selects the website check.
            return key?.GetValue("EnableUpdates") is int value && value == 1;
        }

        // Update From Github

        public static async Task<UpdateCheckResult> GetGithubReleasesAsync()
        {
            // Versions is emptied first, so a failed download leaves an empty list.
            Versions = new List<FirmwareVersion>();
            var (result, responseBody) = await DownloadGithubReleasesAsync("https://api.github.com/repos/ElbeliaReleases/prepDATA2/releases");
            if (result != UpdateCheckResult.Success)
                return result;

            try
            {
                Versions = ParseReleases(JArray.Parse(responseBody));
                SetLatestVersion();
                return UpdateCheckResult.Success;
            }
            catch (JsonException)
            {
                Versions.Clear();
                return UpdateCheckResult.InvalidResponse;
            }
            catch
            {
                Versions.Clear();
                return UpdateCheckResult.UnknownError;
            }
        }

        static async Task<(UpdateCheckResult Result, string ResponseBody)> DownloadGithubReleasesAsync(string url)
        {
            try
            {
                // A 5-second timeout; when it expires, the resulting TaskCanceledException is
                // reported as Timeout.
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                client.DefaultRequestHeaders.UserAgent.ParseAdd("prepDATA2");

                HttpResponseMessage response = await client.GetAsync(url);

                // A 403 response is checked before EnsureSuccessStatusCode, so it maps to
                // RateLimitExceeded instead of NoInternetConnection.
                if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    return (UpdateCheckResult.RateLimitExceeded, null);

                // Other non-success status codes throw HttpRequestException, which is reported as
                // NoInternetConnection.
                response.EnsureSuccessStatusCode();

                string responseBody = await response.Content.ReadAsStringAsync();
                return (UpdateCheckResult.Success, responseBody);
            }
            catch (TaskCanceledException) { return (UpdateCheckResult.Timeout, null); }
            catch (HttpRequestException) { return (UpdateCheckResult.NoInternetConnection, null); }
            catch { return (UpdateCheckResult.UnknownError, null); }
        }

        static List<FirmwareVersion> ParseReleases(JArray releases)
        {
            var parsed = new List<FirmwareVersion>();
            foreach (var token in releases)
            {
                // An array element that is not a JSON object makes the cast throw, which
                // GetGithubReleasesAsync reports as UnknownError.
                FirmwareVersion release = ParseRelease((JObject)token);
                if (release != null)
                    parsed.Add(release);
            }
            return parsed;
        }

        static FirmwareVersion ParseRelease(JObject release)
        {
            // A missing prerelease field counts as a normal release.
            bool isPreRelease = release["prerelease"]?.ToObject<bool>() ?? false;
            var tagName = release["tag_name"]?.ToString();
            if (string.IsNullOrEmpty(tagName))
                return null;

            // Only a lowercase leading 'v' is stripped, so "v1.2.3" becomes "1.2.3".
            string version = tagName.TrimStart('v');
            string downloadUrl = GetDownloadUrl(release);
            // Releases without a .zip asset are left out of Versions.
            if (string.IsNullOrEmpty(downloadUrl))
                return null;

            return new FirmwareVersion { Version = version, DownloadUrl = downloadUrl, IsPreRelease = isPreRelease };
        }

        static string GetDownloadUrl(JObject release)
        {
            var assets = release["assets"] as JArray;
            if (assets == null)
                return string.Empty;

            foreach (JObject asset in assets)
            {
                string name = asset["name"]?.ToString();
                // The first asset whose name ends in .zip wins, compared case-insensitively.
                if (!string.IsNullOrEmpty(name) && name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                    return asset["browser_download_url"]?.ToString() ?? string.Empty;
            }
            return string.Empty;
        }

        static void SetLatestVersion()
        {
            latestVersion = string.Empty;

            Version latest = null;
            foreach (var ver in Versions)
            {
                // Pre-releases and versions that Version.TryParse rejects, such as "1.2.3-beta",
                // are ignored. If nothing qualifies, latestVersion stays empty and no update is
                // reported.
                if (!ver.IsPreRelease && Version.TryParse(ver.Version.TrimStart('v', 'V'), out var parsed))
                {
                    if (latest == null || parsed > latest)
                    {
                        latest = parsed;
                        // Keeps the release's own string, not the parsed form.
                        latestVersion = ver.Version;
                    }
                }
            }
        }

        // Update From Website

        public static async Task<UpdateCheckResult> CheckForUpdatesFromWebsiteAsync()
        {
            string url = "https://www.elbelia.com/support/";
            try
            {
                Versions = new List<FirmwareVersion>();
                latestVersion = string.Empty;

                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

                string html = await client.GetStringAsync(url);

                // Gets first .zip download link (sorted latest to earliest)
                var match = Regex.Match(
                    html,
                    "href\\s*=\\s*[\"']([^\"']*prepDATA2_[^\"']*\\.zip)[\"']",
                    RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    // Takes the file name without its extension from the link's path; a relative
                    // href makes the Uri constructor throw, which ends in UnknownError.
                    string fileName = Path.GetFileNameWithoutExtension(new Uri(match.Groups[1].Value).LocalPath);
                    latestVersion = "V" + VersionExtractor.ExtractVersion(fileName); // to classic V1.2.3.
                }

                // Adds exactly one entry, whose version is empty when no link matched; this entry
                // has no download URL.
                Versions.Add(new FirmwareVersion { Version = latestVersion, DownloadUrl = string.Empty });
                return UpdateCheckResult.Success;
            }
            catch (HttpRequestException) { return UpdateCheckResult.NoInternetConnection; }
            catch (TaskCanceledException) { return UpdateCheckResult.Timeout; }
            catch { latestVersion = string.Empty; return UpdateCheckResult.UnknownError; }
        }

        // Release Notes

        public static async Task<string> GetReleaseNotesAsync()
        {
            // Saves to the user's application data folder and overwrites any earlier copy.
            var openPDFFile = Path.Combine(Application.UserAppDataPath, "ReleaseNotes.pdf");
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
            using var response = await client.GetAsync("https://raw.githubusercontent.com/ElbeliaReleases/prepDATA2/main/ReleaseNotes.pdf");
            // Download and HTTP errors propagate to the caller here.
            response.EnsureSuccessStatusCode();
            var pdfBytes = await response.Content.ReadAsByteArrayAsync();
            File.WriteAllBytes(openPDFFile, pdfBytes);
            return openPDFFile;
        }
    }
}
