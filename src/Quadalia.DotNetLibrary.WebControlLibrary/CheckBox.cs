/*
 * Adds a string Value to the standard ASP.NET checkbox, kept in ViewState so it survives
 * postbacks.
 */
namespace Quadalia.DotNetLibrary.WebControlLibrary
{
    public class CheckBox : System.Web.UI.WebControls.CheckBox
    {
        public string Value
        {
            get
            {
                return (string)ViewState["value"];
            }

            set
            {
                ViewState["value"] = value;
            }
        }
    }
}
