// Stand-in for DevExpress's tab page control (not the vendor's library): its tab pages, written in
// the markup, shown one under another, each under its title with its ContentControl.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTabControl
{
    [ParseChildren(false)]
    public class ASPxPageControl : WebControl
    {
    }

    [ParseChildren(true)]
    public class TabPage : Control
    {
        public string Text { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ControlCollection ContentCollection { get { return Controls; } }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<fieldset><legend>" + HttpUtility.HtmlEncode(Text) + "</legend>");
            RenderChildren(writer);
            writer.Write("</fieldset>");
        }
    }
}
