// Stand-in for DevExpress's editors (not the vendor's library): text, memo, date and combo box
// editors holding the values that the site's code reads and writes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    /// <summary>An editor whose value is posted back under its UniqueID.</summary>
    public class ASPxEditBase : WebControl, IPostBackDataHandler
    {
        public virtual object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value; }
        }

        public bool ReadOnly
        {
            get { return ViewState["ReadOnly"] != null && (bool)ViewState["ReadOnly"]; }
            set { ViewState["ReadOnly"] = value; }
        }

        /// <summary>The value as the input shows it, and back.</summary>
        protected virtual string PostedText
        {
            get { return Convert.ToString(Value); }
            set { Value = value; }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (ReadOnly || postCollection[postDataKey] == null) return false;
            PostedText = postCollection[postDataKey];
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        protected string InputAttributes()
        {
            return " id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (ReadOnly ? " readonly=\"readonly\"" : "");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"text\"" + InputAttributes() + " value=\"" + HttpUtility.HtmlAttributeEncode(PostedText) + "\" />");
        }
    }

    public class ASPxTextBox : ASPxEditBase
    {
        public string Text
        {
            get { return Convert.ToString(Value); }
            set { Value = value; }
        }
    }

    public class ASPxMemo : ASPxTextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea" + InputAttributes() + ">" + HttpUtility.HtmlEncode(PostedText) + "</textarea>");
        }
    }

    public class ASPxDateEdit : ASPxEditBase
    {
        public string EditFormatString
        {
            get { return (string)ViewState["EditFormatString"] ?? "d"; }
            set { ViewState["EditFormatString"] = value; }
        }

        public DateTime Date
        {
            get { return Value == null ? DateTime.MinValue : Convert.ToDateTime(Value); }
            set { Value = value; }
        }
    }

    public class ListEditItem
    {
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : List<ListEditItem>
    {
        public ListEditItem Add(string text, object value)
        {
            ListEditItem item = new ListEditItem(text, value);
            Add(item);
            return item;
        }
    }

    public class ASPxComboBox : ASPxEditBase
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();

        public event CallbackEventHandlerBase Callback;
        public event EventHandler SelectedIndexChanged;

        public ListEditItemCollection Items { get { return items; } }

        public int SelectedIndex
        {
            get { return ViewState["SelectedIndex"] == null ? -1 : (int)ViewState["SelectedIndex"]; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public ListEditItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; }
        }
    }
}
