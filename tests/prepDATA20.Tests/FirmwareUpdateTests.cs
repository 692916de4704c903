using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraPdfViewer;
using Newtonsoft.Json.Linq;
using prepDATA20.Forms;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    public class FirmwareUpdateTests : IDisposable
    {
        private readonly string httpProxy = Environment.GetEnvironmentVariable("http_proxy"), httpsProxy = Environment.GetEnvironmentVariable("https_proxy");

        /// <summary>HttpClient reads the proxy on each request; the test's own is set back in Dispose.</summary>
        private static void SetProxy(string proxy)
        {
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            Environment.SetEnvironmentVariable("https_proxy", proxy);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("http_proxy", httpProxy);
            Environment.SetEnvironmentVariable("https_proxy", httpsProxy);
        }

        /// <summary>
        /// For a by-ref or out parameter, reflection writes the result back into args.
        /// VersionsCompareByTheirThreeNumbers reads the parsed Version there.
        /// </summary>
        private static object Call(string name, params object[] args) =>
            typeof(FirmwareUpdate).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        /// <summary>
        /// Needs the update server stand-in (stubs/UpdateServer/start.sh): its support page and its
        /// releases list name 2.1.0 as the latest version, its release notes have two pages.
        /// </summary>
        [Fact]
        public void UpdateCheckAndReleaseNotesComeFromTheUpdateServer()
        {
            SetProxy("http://127.0.0.1:3128");
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = new frmMain())
            {
                form.Show();
                driver.OnMessage();
                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiCheckForUpdates").PerformClick();
                // The check runs asynchronously, so the message box appears only while WaitUntil
                // pumps messages; OnMessage was queued before the click.
                DialogDriver.WaitUntil(() => driver.Messages.Count == 1);
                Assert.StartsWith("A newer version is available: V2.1.0", driver.Messages[0]);

                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiReleaseNotes").PerformClick();
                DialogDriver.WaitUntil(() => Application.OpenForms.OfType<frmPdfViewer>().Any());
                // Disposing closes the viewer, so later tests find no leftover PDF form.
                using (frmPdfViewer viewer = Application.OpenForms.OfType<frmPdfViewer>().Single())
                    Assert.Equal(2, DialogDriver.Field<PdfViewer>(viewer, "pdfViewer").PageCount);

                // With the registry switch on, the check reads the releases list instead.
                DialogDriver.Wait(FirmwareUpdate.GetGithubReleasesAsync());
                Assert.Equal("2.1.0", FirmwareUpdate.latestVersion);
            }
        }

        [Theory]
        [InlineData("V2.0.9 Release", "2.1.0", true)]
        [InlineData("V2.1.0 Release", "V2.1.0", false)]
        [InlineData("V2.1.0 Release", "2.0.10", false)]
        public void VersionsCompareByTheirThreeNumbers(string current, string latest, bool newer)
        {
            // Element 1 of each array receives the Version. For example, 2.0.10 versus 2.1.0
            // compares the middle number, 0 against 1, so it is not newer even though "10" has
            // more digits.
            object[] a = { current, null }, b = { latest, null };
            Assert.True((bool)Call("TryGetVersion", a) && (bool)Call("TryGetVersion", b));
            Assert.Equal(newer, (Version)b[1] > (Version)a[1]);
        }

        /// <summary>
        /// Releases without a .zip are dropped, pre-releases never become the latest version.
        /// </summary>
        [Fact]
        public void LatestReleaseIsTheHighestFullReleaseWithAZip()
        {
            // Json.NET accepts the single quotes. v2.0.5 has no prerelease key and an upper-case
            // ".ZIP", yet it is kept in the list.
            JArray releases = JArray.Parse(@"[
                { 'tag_name': 'v2.1.0', 'prerelease': false, 'assets': [ { 'name': 'prepDATA2_V2_1_0.zip', 'browser_download_url': 'u210' } ] },
                { 'tag_name': 'v2.3.0', 'prerelease': true,  'assets': [ { 'name': 'prepDATA2_V2_3_0.zip', 'browser_download_url': 'u230' } ] },
                { 'tag_name': 'v2.4.0', 'prerelease': false, 'assets': [ { 'name': 'notes.pdf', 'browser_download_url': 'u240' } ] },
                { 'tag_name': 'v2.0.5', 'assets': [ { 'name': 'PREPDATA2_V2_0_5.ZIP', 'browser_download_url': 'u205' } ] } ]");
            // Versions is set directly so that SetLatestVersion works on this list and not on a
            // download.
            typeof(FirmwareUpdate).GetProperty("Versions").SetValue(null, Call("ParseReleases", releases));
            Call("SetLatestVersion");

            Assert.Equal(new[] { "2.1.0", "2.3.0", "2.0.5" }, FirmwareUpdate.GetFirmwareVersionListCopy().ConvertAll(v => v.Version));
            // 2.3.0 is higher but a pre-release, and 2.4.0 has no .zip, so 2.1.0 is the latest.
            Assert.Equal("2.1.0", FirmwareUpdate.latestVersion);
        }

        [Theory]
        [InlineData("prepDATA2_V2_4_0_setup", "2.4.0")]
        [InlineData("PREPDATA2_v10_0_12", "10.0.12")]
        [InlineData("prepDATA2_2_4_0", "")]
        public void VersionExtractorReadsTheFileName(string fileName, string version) => Assert.Equal(version, VersionExtractor.ExtractVersion(fileName));

        /// <summary>
        /// Nothing may leave this machine, so the requests go to a closed port here, which is what a
        /// missing connection looks like to the program.
        /// </summary>
        [Fact]
        public async Task WithoutAConnectionTheCheckSaysSo()
        {
            // Nothing listens on port 9, so each request fails to connect.
            SetProxy("http://127.0.0.1:9");

            Assert.Equal(FirmwareUpdate.UpdateCheckResult.NoInternetConnection, await FirmwareUpdate.RefreshVersionsAsync());
            Assert.False(await FirmwareUpdate.IsNewerVersionAvailableAsync());
            // Unlike the check, the release notes pass the HttpRequestException on instead of
            // giving a result.
            await Assert.ThrowsAsync<HttpRequestException>(FirmwareUpdate.GetReleaseNotesAsync);
        }
    }
}
