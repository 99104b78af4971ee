// Stand-in for DevExpress's tab page control (not the vendor's library): a container that the
// edit forms' controls are found in.
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTabControl
{
    public class ASPxPageControl : WebControl
    {
    }
}
