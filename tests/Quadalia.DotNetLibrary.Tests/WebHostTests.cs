/*
 * Hosts real ASP.NET pages in-process to test the ThumbnailImage control and
 * WebConfiguration.ConfigureApplication. ApplicationHost creates PageHost in a new web AppDomain,
 * and the test calls it through a remoting proxy, which is why it derives from MarshalByRefObject.
 * Create first copies the test's DLLs into the application's bin folder so that domain can load
 * them. Render sends one GET or form POST through HttpRuntime and returns the response text. Every
 * test works in fresh temporary directories, so thumbnails and config files start absent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using Quadalia.DotNetLibrary.WebLibrary;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    /// <summary>Runs inside a web application's AppDomain, made by ApplicationHost.</summary>
    public class PageHost : MarshalByRefObject
    {
        public static PageHost Create(string applicationDirectory)
        {
            // CreateDirectory returns an existing bin folder, but File.Copy without overwrite
            // throws if a DLL is already there, so each application directory is hosted once.
            string bin = Directory.CreateDirectory(Path.Combine(applicationDirectory, "bin")).FullName;
            foreach (string assembly in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(assembly, Path.Combine(bin, Path.GetFileName(assembly)));
            // The returned object is a proxy; its methods run inside the new web AppDomain.
            return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", applicationDirectory);
        }

        public string Render(string page, string postData = null)
        {
            var output = new StringWriter();
            // A null postData sends a plain GET; otherwise PostRequest supplies a form body. The
            // empty string is the query.
            HttpRuntime.ProcessRequest(postData == null ? new SimpleWorkerRequest(page, "", output) : new PostRequest(page, postData, output));
            return output.ToString();
        }

        /// <summary>
        /// Makes SimpleWorkerRequest, whose default verb is GET, carry a preloaded form-encoded
        /// body.
        /// </summary>
        private class PostRequest : SimpleWorkerRequest
        {
            private readonly byte[] _body;

            public PostRequest(string page, string postData, TextWriter output) : base(page, "", output)
            {
                // ASCII is enough because the body text is already URL-escaped by the caller.
                _body = Encoding.ASCII.GetBytes(postData);
            }

            public override string GetHttpVerbName() { return "POST"; }
            public override byte[] GetPreloadedEntityBody() { return _body; }
            /// <summary>
            /// With the whole body marked preloaded, ASP.NET takes it from GetPreloadedEntityBody
            /// and reads nothing more.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override string GetKnownRequestHeader(int index)
            {
                // The content type and length let ASP.NET parse the body as form fields, which is
                // how __VIEWSTATE reaches the page.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return _body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }
        }

        public void ConfigureApplication(string defaultConfigDirectory, string configDirectory)
        {
            // Called through the proxy, so it runs inside the hosted application's AppDomain.
            WebConfiguration.ConfigureApplication(defaultConfigDirectory, configDirectory, "/", true);
        }
    }

    public class WebHostTests
    {
        private static string NewDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>Writes Thumb.aspx with a ThumbnailImage of the photo in a form, and hosts it.</summary>
        private static PageHost HostThumbnailPage(string application, string attributes)
        {
            // The control's assembly is registered by name and loaded from bin; it sits in a
            // server form so view state round-trips on postback, and attributes are spliced into
            // the tag as given.
            File.WriteAllText(Path.Combine(application, "Thumb.aspx"),
                "<%@ Page Language=\"C#\" %>\n" +
                "<%@ Register TagPrefix=\"q\" Namespace=\"Quadalia.DotNetLibrary.WebControlLibrary\" Assembly=\"Quadalia.DotNetLibrary.WebControlLibrary\" %>\n" +
                "<form runat=\"server\"><q:ThumbnailImage ID=\"Thumbnail\" runat=\"server\" SourceImagePath=\"" + ImageUtilityTests.Photo + "\" " +
                attributes + " /></form>\n");
            return PageHost.Create(application);
        }

        [Fact]
        public void ThumbnailImageRendersImgAndMakesThumbnailOnce()
        {
            string application = NewDirectory();
            PageHost host = HostThumbnailPage(application, "ThumbnailWidth=\"80\" ThumbnailHeight=\"80\" InterpolationMode=\"HighQualityBicubic\"");

            // The src path is built from the interpolation mode, the box and, by default, the
            // original file name.
            Assert.Contains("src=\"thumbnails/HighQualityBicubic/80x80/photo.jpg\"", host.Render("Thumb.aspx"));

            string thumbnail = Path.Combine(application, "thumbnails", "HighQualityBicubic", "80x80", "photo.jpg");
            using (var bitmap = new Bitmap(thumbnail))
                Assert.Equal(new Size(80, 60), bitmap.Size);
            var made = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Back-dating the thumbnail and rendering again checks that an existing thumbnail is
            // reused rather than rewritten.
            File.SetLastWriteTimeUtc(thumbnail, made);
            host.Render("Thumb.aspx");
            Assert.Equal(made, File.GetLastWriteTimeUtc(thumbnail));
        }

        [Fact]
        public void ThumbnailImageKeepsGeneratedNameOnPostBack()
        {
            string application = NewDirectory();
            PageHost host = HostThumbnailPage(application, "UseOriginalFilename=\"false\"");

            string first = host.Render("Thumb.aspx");
            // Posting the first response's view state back makes the second request a postback.
            string viewState = Regex.Match(first, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
            string second = host.Render("Thumb.aspx", "__VIEWSTATE=" + Uri.EscapeDataString(viewState));

            // With UseOriginalFilename false the name is 32 lowercase hex digits; the postback
            // must render the same name and leave a single file, so no new name is generated.
            string src = Regex.Match(first, "src=\"(thumbnails/Default/100x100/[0-9a-f]{32}\\.jpg)\"").Groups[1].Value;
            Assert.NotEmpty(src);
            Assert.Contains("src=\"" + src + "\"", second);
            Assert.Single(Directory.GetFiles(Path.Combine(application, "thumbnails", "Default", "100x100")));
        }

        [Fact]
        public void ConfigureApplicationCopiesDefaultsAndWritesMachineKeyOnce()
        {
            string application = NewDirectory();
            string webConfig = Path.Combine(application, "web.config");
            // The application starts with a web.config lacking machineKey and its own
            // connections.config; the defaults hold two .config files and one other file.
            File.WriteAllText(webConfig, "<?xml version=\"1.0\"?>\n<configuration />\n");
            File.WriteAllText(Path.Combine(application, "connections.config"), "<connectionStrings><!-- own --></connectionStrings>");
            string defaults = NewDirectory();
            File.WriteAllText(Path.Combine(defaults, "connections.config"), "<connectionStrings />");
            File.WriteAllText(Path.Combine(defaults, "settings.config"), "<appSettings />");
            File.WriteAllText(Path.Combine(defaults, "notes.txt"), "not a config file");
            PageHost host = PageHost.Create(application);

            host.ConfigureApplication(defaults, application);

            // Only missing .config files are copied: the existing one keeps its content and the
            // non-config file is skipped.
            Assert.Equal("<appSettings />", File.ReadAllText(Path.Combine(application, "settings.config")));
            Assert.Equal("<connectionStrings><!-- own --></connectionStrings>", File.ReadAllText(Path.Combine(application, "connections.config")));
            Assert.False(File.Exists(Path.Combine(application, "notes.txt")));
            XElement machineKey = XDocument.Load(webConfig).Descendants("machineKey").Single();
            Assert.Equal("AES", (string)machineKey.Attribute("decryption"));
            // Uppercase hex keys: 128 digits are 64 bytes for validation and 48 digits are 24
            // bytes for AES decryption.
            Assert.Matches("^[0-9A-F]{128}$", (string)machineKey.Attribute("validationKey"));
            Assert.Matches("^[0-9A-F]{48}$", (string)machineKey.Attribute("decryptionKey"));

            // A second run leaves the machineKey unchanged, so keys are written only when none
            // exists yet.
            host.ConfigureApplication(defaults, application);
            Assert.Equal(machineKey.ToString(), XDocument.Load(webConfig).Descendants("machineKey").Single().ToString());
        }
    }
}
