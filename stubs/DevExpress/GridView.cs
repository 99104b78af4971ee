// Stand-in for DevExpress's ASPxGridView (not the vendor's library): a data-bound grid with its
// columns, settings, filter, edit state and the events that the site's pages handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxGridView
{
    public enum GridViewRowType { Data, Header, Filter, EditForm }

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

    public class ASPxGridView : DataBoundControl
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

        public string KeyFieldName
        {
            get { return (string)ViewState["KeyFieldName"] ?? string.Empty; }
            set { ViewState["KeyFieldName"] = value; }
        }

        public string FilterExpression
        {
            get { return (string)ViewState["FilterExpression"] ?? string.Empty; }
            set { ViewState["FilterExpression"] = value; }
        }

        public bool IsNewRowEditing
        {
            get { return ViewState["IsNewRowEditing"] != null && (bool)ViewState["IsNewRowEditing"]; }
            private set { ViewState["IsNewRowEditing"] = value; }
        }

        public int EditingRowVisibleIndex
        {
            get { return ViewState["EditingRow"] == null ? -1 : (int)ViewState["EditingRow"]; }
            private set { ViewState["EditingRow"] = value; }
        }

        public void CancelEdit()
        {
            IsNewRowEditing = false;
            EditingRowVisibleIndex = -1;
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

        protected override void PerformSelect()
        {
            if (BeforePerformDataSelect != null) BeforePerformDataSelect(this, EventArgs.Empty);
            base.PerformSelect();
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            rows.Clear();
            if (data == null) return;
            foreach (object row in data) rows.Add(row);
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
