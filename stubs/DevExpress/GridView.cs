// Stand-in for DevExpress's ASPxGridView (not the vendor's library): a data-bound grid with its
// columns, settings, filter, edit state and the events that the site's pages handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxGridView
{
    public enum GridViewRowType { Data }

    public class GridViewColumn
    {
        public GridViewColumn() { Visible = true; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
    }

    public class GridViewCommandColumn : GridViewColumn
    {
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
    }

    public class ASPxGridViewSettings
    {
        private readonly StateBag state;
        internal ASPxGridViewSettings(StateBag state) { this.state = state; }
        public bool ShowFilterRow
        {
            get { return state["ShowFilterRow"] != null && (bool)state["ShowFilterRow"]; }
            set { state["ShowFilterRow"] = value; }
        }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }

    public class ASPxGridViewClientJSPropertiesEventArgs : EventArgs
    {
        public ASPxGridViewClientJSPropertiesEventArgs(Dictionary<string, object> properties) { Properties = properties; }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public class ASPxGridViewRowEventArgs : EventArgs
    {
        public ASPxGridViewRowEventArgs(int visibleIndex, object keyValue) { VisibleIndex = visibleIndex; KeyValue = keyValue; }
        public int VisibleIndex { get; private set; }
        public object KeyValue { get; private set; }
    }

    public class ASPxGridViewEditorEventArgs : ASPxGridViewRowEventArgs
    {
        public ASPxGridViewEditorEventArgs(int visibleIndex, object keyValue, GridViewDataColumn column, Control editor)
            : base(visibleIndex, keyValue)
        {
            Column = column;
            Editor = editor;
        }
        public GridViewDataColumn Column { get; private set; }
        public Control Editor { get; private set; }
    }

    public class ASPxGridViewTableRowEventArgs : ASPxGridViewRowEventArgs
    {
        public ASPxGridViewTableRowEventArgs(int visibleIndex, object keyValue, GridViewRowType rowType, TableRow row)
            : base(visibleIndex, keyValue)
        {
            RowType = rowType;
            Row = row;
        }
        public GridViewRowType RowType { get; private set; }
        public TableRow Row { get; private set; }
    }

    /// <summary>
    /// Renders a plain HTML table: a header, the filter row when it is shown, one row per data
    /// row, one cell per visible column. Its client object posts back instead of calling back.
    /// </summary>
    public class ASPxGridView : DataBoundControl, IPostBackEventHandler, IPostBackDataHandler
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private readonly Dictionary<string, object> jsProperties = new Dictionary<string, object>();
        private readonly List<object> rows = new List<object>();
        private ASPxGridViewSettings settings;

        public event EventHandler<ASPxGridViewCustomCallbackEventArgs> CustomCallback;
        public event EventHandler<ASPxGridViewClientJSPropertiesEventArgs> CustomJSProperties;
        public event EventHandler<ASPxDataValidationEventArgs> RowValidating;
        public event EventHandler<ASPxDataDeletingEventArgs> RowDeleting;
        public event EventHandler<ASPxGridViewTableRowEventArgs> HtmlRowCreated;
        public event EventHandler<ASPxGridViewEditorEventArgs> CellEditorInitialize;
        public event EventHandler BeforePerformDataSelect;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get { return columns; } }

        public ASPxGridViewSettings Settings
        {
            get { return settings ?? (settings = new ASPxGridViewSettings(ViewState)); }
        }

        public Dictionary<string, object> JSProperties { get { return jsProperties; } }

        public string ClientInstanceName
        {
            get { return (string)ViewState["ClientInstanceName"] ?? ClientID; }
            set { ViewState["ClientInstanceName"] = value; }
        }

        public string KeyFieldName
        {
            get { return (string)ViewState["KeyFieldName"] ?? string.Empty; }
            set { ViewState["KeyFieldName"] = value; }
        }

        public string FilterExpression
        {
            get { return (string)ViewState["FilterExpression"] ?? string.Empty; }
            set
            {
                ViewState["FilterExpression"] = value;
                if (string.IsNullOrEmpty(value)) ViewState["FilterValues"] = null;
                if (IsBoundUsingDataSourceID) RequiresDataBinding = true;
            }
        }

        /// <summary>What was typed into the filter row, by column index.</summary>
        private string[] FilterValues
        {
            get { return (string[])ViewState["FilterValues"] ?? new string[columns.Count]; }
            set { ViewState["FilterValues"] = value; }
        }

        public bool IsNewRowEditing
        {
            get { return ViewState["IsNewRowEditing"] != null && (bool)ViewState["IsNewRowEditing"]; }
            private set { ViewState["IsNewRowEditing"] = value; }
        }

        public void CancelEdit()
        {
            IsNewRowEditing = false;
        }

        public Control FindEditFormTemplateControl(string id)
        {
            return FindControl(id);
        }

        public object GetMasterRowKeyValue()
        {
            return ViewState["MasterRowKeyValue"];
        }

        public object GetRowValues(int visibleIndex, params string[] fieldNames)
        {
            if (visibleIndex < 0 || visibleIndex >= rows.Count) return null;
            return Values(rows[visibleIndex], fieldNames);
        }

        public object GetRowValuesByKeyValue(object keyValue, params string[] fieldNames)
        {
            foreach (object row in rows)
            {
                if (Equals(Convert.ToString(DataBinder.Eval(row, KeyFieldName)), Convert.ToString(keyValue)))
                    return Values(row, fieldNames);
            }
            return null;
        }

        private static object Values(object row, string[] fieldNames)
        {
            if (fieldNames.Length == 1) return DataBinder.Eval(row, fieldNames[0]);
            object[] values = new object[fieldNames.Length];
            for (int i = 0; i < fieldNames.Length; i++) values[i] = DataBinder.Eval(row, fieldNames[i]);
            return values;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsBoundUsingDataSourceID) RequiresDataBinding = true;
        }

        protected override void PerformSelect()
        {
            if (BeforePerformDataSelect != null) BeforePerformDataSelect(this, EventArgs.Empty);
            base.PerformSelect();
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            rows.Clear();
            if (data == null) return;
            DataView view = data as DataView;
            if (view != null && FilterExpression.Length > 0)
                data = new DataView(view.Table, FilterExpression, view.Sort, DataViewRowState.CurrentRows);
            foreach (object row in data) rows.Add(row);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("CB|") && CustomCallback != null)
                CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument.Substring(3)));
        }

        /// <summary>Reads the filter row: each typed value keeps the rows whose text contains it.</summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] values = FilterValues;
            List<string> conditions = new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                GridViewDataColumn column = columns[i] as GridViewDataColumn;
                if (column == null) continue;
                values[i] = postCollection[UniqueID + "$F" + i] ?? values[i];
                if (!string.IsNullOrEmpty(values[i]))
                    conditions.Add("Convert([" + column.FieldName + "], 'System.String') LIKE '%" + EscapeLike(values[i]) + "%'");
            }
            FilterExpression = string.Join(" AND ", conditions.ToArray());
            FilterValues = values;
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        private static string EscapeLike(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
                else if (c == '\'') sb.Append("''");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Settings.ShowFilterRow) Page.RegisterRequiresPostBack(this);
            if (CustomJSProperties != null) CustomJSProperties(this, new ASPxGridViewClientJSPropertiesEventArgs(jsProperties));
        }

        private static string Encode(object value)
        {
            return HttpUtility.HtmlEncode(Convert.ToString(value));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Page.ClientScript.GetPostBackClientHyperlink(this, string.Empty);
            List<GridViewColumn> visible = new List<GridViewColumn>();
            foreach (GridViewColumn column in columns) if (column.Visible) visible.Add(column);
            writer.Write("<div id=\"" + ClientID + "\"><table class=\"dxgvTable\" border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            List<TableRow> table = new List<TableRow>();
            TableRow header = new TableRow();
            foreach (GridViewColumn column in visible)
            {
                GridViewDataColumn data = column as GridViewDataColumn;
                header.Cells.Add(new TableHeaderCell { Text = Encode(column.Caption ?? (data == null ? "" : data.FieldName)) });
            }
            table.Add(header);
            if (Settings.ShowFilterRow)
            {
                TableRow filter = new TableRow();
                string[] values = FilterValues;
                foreach (GridViewColumn column in visible)
                {
                    int index = columns.IndexOf(column);
                    filter.Cells.Add(new TableCell
                    {
                        Text = column is GridViewDataColumn
                            ? "<input type=\"text\" name=\"" + UniqueID + "$F" + index + "\" value=\"" + Encode(values[index]) + "\" onchange=\"__doPostBack('" + UniqueID + "','F')\" />"
                            : ""
                    });
                }
                table.Add(filter);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                TableRow row = new TableRow();
                foreach (GridViewColumn column in visible)
                {
                    GridViewDataColumn data = column as GridViewDataColumn;
                    row.Cells.Add(new TableCell { Text = data == null ? "" : Encode(DataBinder.Eval(rows[i], data.FieldName)) });
                }
                if (HtmlRowCreated != null)
                    HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(i, KeyFieldName.Length == 0 ? null : DataBinder.Eval(rows[i], KeyFieldName), GridViewRowType.Data, row));
                table.Add(row);
            }
            if (rows.Count == 0)
            {
                TableRow empty = new TableRow();
                empty.Cells.Add(new TableCell { Text = "No data to display", ColumnSpan = Math.Max(visible.Count, 1) });
                table.Add(empty);
            }
            foreach (TableRow row in table) row.RenderControl(writer);
            writer.Write("</table></div><script type=\"text/javascript\">window['" + ClientInstanceName + "'] = { PerformCallback: function (arg) { __doPostBack('"
                + UniqueID + "', 'CB|' + arg); }");
            foreach (KeyValuePair<string, object> property in jsProperties)
                writer.Write(", " + property.Key + ": " + (property.Value == null ? "null" : HttpUtility.JavaScriptStringEncode(property.Value.ToString(), true)));
            writer.Write(" };</script>");
        }
    }
}

namespace DevExpress.Web.ASPxGridView.Rendering
{
    public class GridViewTableCommandCell : TableCell
    {
    }

    public class GridViewCommandColumnButtonControl : WebControl
    {
    }
}
