/*
 * Renders an image whose URL points to a cached thumbnail of a source file, and writes that
 * thumbnail to disk when it is missing. Settings live in ViewState, and default values are not
 * stored. OnPreRender fixes the filename before ViewState is saved. Render then builds the URL,
 * maps it to a physical path and has ImageUtility create the file there.
 */
using System;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;
using System.IO;
using System.Web;
using System.Web.UI;
using Quadalia.DotNetLibrary.ImageLibrary;

namespace Quadalia.DotNetLibrary.WebControlLibrary
{
    public class ThumbnailImage : System.Web.UI.WebControls.Image
    {
        public string SourceImagePath
        {
            get { return (string)ViewState["path"]; }
            set { ViewState["path"] = value; }
        }

        public string ThumbnailRootDirectory
        {
            get
            {
                string val = (string)ViewState["dir"];
                // An unset or empty value falls back to "thumbnails", which the setter stores as
                // null.
                return string.IsNullOrEmpty(val) ? "thumbnails" : val;
            }
            set
            {
                if (value == "thumbnails")
                    ViewState["dir"] = null;
                else
                    ViewState["dir"] = value.TrimEnd('/');
            }
        }

        public string ThumbnailFilename
        {
            get { return (string)ViewState["filename"]; }
            set { ViewState["filename"] = value; }
        }

        public bool UseOriginalFilename
        {
            get
            {
                bool? val = (bool?)ViewState["useOriginal"];
                // A missing entry means true, so only an explicit false is stored.
                return val == null || (bool)val;
            }
            set
            {
                if (value == true)
                    ViewState["useOriginal"] = null;
                else
                    ViewState["useOriginal"] = value;
            }
        }

        public int ThumbnailWidth
        {
            get
            {
                int? val = (int?)ViewState["width"];
                // The default is 100 pixels, and the setter stores null for 100.
                return val == null ? 100 : (int)val;
            }
            set
            {
                if (value == 100)
                    ViewState["width"] = null;
                else
                    ViewState["width"] = value;
            }
        }

        public int ThumbnailHeight
        {
            get
            {
                int? val = (int?)ViewState["height"];
                return val == null ? 100 : (int)val;
            }
            set
            {
                if (value == 100)
                    ViewState["height"] = null;
                else
                    ViewState["height"] = value;
            }
        }

        public InterpolationMode InterpolationMode
        {
            get
            {
                string val = (string)ViewState["mode"];
                // The mode is kept as its enum name and parsed back case-insensitively.
                return string.IsNullOrEmpty(val) ? InterpolationMode.Default : (InterpolationMode)Enum.Parse(typeof(InterpolationMode), val, true);
            }
            set
            {
                if (value == InterpolationMode.Default)
                    ViewState["mode"] = null;
                else
                    ViewState["mode"] = Regex.Replace(value.ToString(), "^System\\.Drawing\\.Drawing2D\\.InterpolationMode\\.", "");
            }
        }

        public string ThumbnailPath
        {
            // Each mode and size gets its own folder, so thumbnails of one source at different
            // sizes never share a file. With all defaults this gives
            // "~/thumbnails/Default/100x100/".
            get { return "~/" + ThumbnailRootDirectory + "/" + InterpolationMode.ToString() + "/" + ThumbnailWidth + "x" + ThumbnailHeight + "/"; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // An explicitly set ThumbnailFilename is kept.
            if (!string.IsNullOrEmpty(SourceImagePath) && string.IsNullOrEmpty(ThumbnailFilename))
            {
                // The generated filename is stored back into ViewState before it is saved, so a
                // GUID name stays the same across postbacks instead of producing a new file each
                // time.
                if (UseOriginalFilename)
                    ThumbnailFilename = Path.GetFileName(SourceImagePath);
                else
                    ThumbnailFilename = Guid.NewGuid().ToString().Replace("-", "") + Path.GetExtension(SourceImagePath);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(SourceImagePath))
            {
                ImageUrl = ThumbnailPath + ThumbnailFilename;
                // MapPath turns the app-relative URL into the physical file path to check and
                // write.
                string thumbPath = HttpContext.Current.Server.MapPath(ImageUrl);

                // SourceImagePath is used as a filesystem path. An existing thumbnail is reused
                // without being compared to the source.
                if (!File.Exists(thumbPath) && File.Exists(SourceImagePath))
                {
                    ImageUtility imageUtility = new ImageUtility(SourceImagePath);
                    imageUtility.CreateThumbnail(thumbPath, ThumbnailWidth, ThumbnailHeight, InterpolationMode);
                }
            }

            // The image tag is always rendered. Without a source path, ImageUrl is left unchanged.
            base.Render(writer);
        }
    }
}
