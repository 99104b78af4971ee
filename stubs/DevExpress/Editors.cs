// Stand-in for DevExpress's editors (not the vendor's library): text, memo, date and combo box
// editors holding the values that the site's code reads and writes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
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

        /// <summary>Reads the posted value; true when it changed.</summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (ReadOnly || postCollection[postDataKey] == null) return false;
            string old = PostedText;
            PostedText = postCollection[postDataKey];
            return old != PostedText;
        }

        public virtual void RaisePostDataChangedEvent()
        {
        }

        protected string InputAttributes()
        {
            return " id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (ReadOnly ? " readonly=\"readonly\"" : "");
        }

        protected virtual string InputType { get { return "text"; } }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"" + InputType + "\"" + InputAttributes() + " value=\"" + HttpUtility.HtmlAttributeEncode(PostedText) + "\" />");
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

        protected override string InputType { get { return "date"; } }

        /// <summary>The browser's date input posts and shows yyyy-MM-dd.</summary>
        protected override string PostedText
        {
            get { return Value == null ? "" : Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
            set { Value = string.IsNullOrEmpty(value) ? (object)null : DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }
    }

    public class ListEditItem
    {
        public ListEditItem() { }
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

    public class RequiredFieldValidationPattern
    {
        public bool IsRequired { get; set; }
        public string ErrorText { get; set; }
    }

    public class ValidationSettings
    {
        private readonly RequiredFieldValidationPattern requiredField = new RequiredFieldValidationPattern();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RequiredFieldValidationPattern RequiredField { get { return requiredField; } }
    }

    /// <summary>A grid column's editor settings: the edit form refuses an empty required editor.</summary>
    public class EditPropertiesBase
    {
        private readonly ValidationSettings validationSettings = new ValidationSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ValidationSettings ValidationSettings { get { return validationSettings; } }
    }

    public class TextBoxProperties : EditPropertiesBase
    {
    }

    public class ListEditClientSideEvents
    {
        /// <summary>A script function (s, e) run when the user chooses another item.</summary>
        public string SelectedIndexChanged { get; set; }
    }

    /// <summary>The list of a combo box column's editor: a data source and its text and value fields.</summary>
    public class ComboBoxProperties : EditPropertiesBase
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();
        private readonly ListEditClientSideEvents clientSideEvents = new ListEditClientSideEvents();

        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public string ClientInstanceName { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditClientSideEvents ClientSideEvents { get { return clientSideEvents; } }
    }

    /// <summary>
    /// A select list. Its value is the chosen item's value; items come from the markup, the code or
    /// the data source named by DataSourceID.
    /// </summary>
    public class ASPxComboBox : ASPxEditBase, IPostBackEventHandler
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();

        public event CallbackEventHandlerBase Callback;
        public event EventHandler SelectedIndexChanged;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        public bool AutoPostBack { get; set; }
        /// <summary>The client object's name; its PerformCallback(arg) raises Callback.</summary>
        public string ClientInstanceName { get; set; }
        public ListEditClientSideEvents ClientSideEvents { get; set; } = new ListEditClientSideEvents();
        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }

        public int SelectedIndex
        {
            get { return items.FindIndex(item => Convert.ToString(item.Value) == Convert.ToString(Value)); }
            set { Value = value >= 0 && value < items.Count ? items[value].Value : null; }
        }

        public ListEditItem SelectedItem
        {
            get { return SelectedIndex >= 0 ? items[SelectedIndex] : null; }
        }

        protected override string PostedText
        {
            get { return Convert.ToString(Value); }
            set { Value = string.IsNullOrEmpty(value) ? null : value; }
        }

        /// <summary>The list that the last callback made is made again on later postbacks, as the browser still shows it.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            ViewState["CallbackParameter"] = eventArgument;
        }

        public override void RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The Callback event is raised here, in PreRender of a normal postback, whenever a
        /// callback parameter has been stored. DevExpress instead raises Callback during a callback
        /// request sent by PerformCallback, which does not post back the whole page.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Callback != null && ViewState["CallbackParameter"] != null)
                Callback(this, new CallbackEventArgsBase((string)ViewState["CallbackParameter"]));
            if (string.IsNullOrEmpty(DataSourceID) || items.Count > 0) return;
            Control source = null;
            for (Control container = NamingContainer; source == null && container != null; container = container.NamingContainer)
                source = container.FindControl(DataSourceID);
            ((IDataSource)source).GetView("").Select(DataSourceSelectArguments.Empty, data =>
            {
                foreach (object row in data)
                    items.Add(Convert.ToString(DataBinder.Eval(row, TextField)), Convert.ToString(DataBinder.Eval(row, ValueField)));
            });
        }

        /// <summary>
        /// This writes a plain select element, and the client object it registers has only
        /// PerformCallback. DevExpress renders its own client-side combo box, whose client object
        /// also offers methods such as GetValue and SetValue.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (ClientInstanceName != null)
                writer.Write("<script type=\"text/javascript\">window['" + ClientInstanceName + "'] = { PerformCallback: function (arg) { "
                    + Page.ClientScript.GetPostBackEventReference(this, "").Replace("''", "arg") + "; } };</script>");
            // The select stands for the client object s, whose GetValue() is the chosen value.
            string changed = ClientSideEvents.SelectedIndexChanged == null ? ""
                : "this.GetValue = function () { return this.value; }; (" + ClientSideEvents.SelectedIndexChanged + ")(this, {});";
            writer.Write("<select" + InputAttributes() + " onchange=\"" + HttpUtility.HtmlAttributeEncode(changed)
                + (AutoPostBack ? Page.ClientScript.GetPostBackEventReference(this, "") : "") + "\">");
            if (SelectedIndex < 0) writer.Write("<option value=\"\" selected=\"selected\"></option>");
            foreach (ListEditItem item in items)
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(Convert.ToString(item.Value)) + "\"" + (item == SelectedItem ? " selected=\"selected\"" : "")
                    + ">" + HttpUtility.HtmlEncode(item.Text) + "</option>");
            writer.Write("</select>");
        }
    }
}
