// Stand-in for DevExpress's shared control classes (not the vendor's library): the callback
// event types, the content control of a tab page and the hyperlink that grid command buttons
// wrap, as the site's code and markup use them.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxClasses
{
    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; private set; }
    }

    public class ContentControl : Control
    {
    }
}

namespace DevExpress.Web.ASPxClasses.Internal
{
    public class InternalHyperLink : HyperLink
    {
    }
}
