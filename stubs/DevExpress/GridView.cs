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
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.Data;
using DevExpress.Web.ASPxGridView.Rendering;

namespace DevExpress.Web.ASPxGridView
{
    public enum GridViewRowType { Data }

    public class GridViewColumn
    {
        public GridViewColumn() { Visible = true; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
    }

    public class GridViewColumnEditFormSettings
    {
        public GridViewColumnEditFormSettings() { Visible = true; }
        public bool Visible { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        private readonly GridViewColumnEditFormSettings editFormSettings = new GridViewColumnEditFormSettings();

        public string FieldName { get; set; }

        /// <summary>Visible false leaves the column out of the edit form.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnEditFormSettings EditFormSettings { get { return editFormSettings; } }

        /// <summary>The editor of this column in the edit form.</summary>
        internal virtual ASPxEditBase CreateEditor() { return new ASPxTextBox(); }

        internal virtual EditPropertiesBase PropertiesEdit { get { return new EditPropertiesBase(); } }
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
        private readonly TextBoxProperties properties = new TextBoxProperties();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TextBoxProperties PropertiesTextEdit { get { return properties; } }

        internal override EditPropertiesBase PropertiesEdit { get { return properties; } }
    }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        internal override ASPxEditBase CreateEditor() { return new ASPxDateEdit(); }
    }

    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        private readonly ComboBoxProperties properties = new ComboBoxProperties();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox { get { return properties; } }

        internal override EditPropertiesBase PropertiesEdit { get { return properties; } }

        internal override ASPxEditBase CreateEditor()
        {
            ASPxComboBox combo = new ASPxComboBox { DataSourceID = properties.DataSourceID, TextField = properties.TextField, ValueField = properties.ValueField,
                ClientInstanceName = properties.ClientInstanceName, ClientSideEvents = properties.ClientSideEvents };
            combo.Items.AddRange(properties.Items);
            return combo;
        }
    }

    /// <summary>New in its header; Edit and Delete in each row.</summary>
    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowNewButton { get; set; }
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
    }

    public class GridViewTemplates
    {
        [TemplateContainer(typeof(GridViewEditFormTemplateContainer))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate EditForm { get; set; }
    }

    /// <summary>The edit form: the data columns' editors, then the EditForm template.</summary>
    public class GridViewEditFormTemplateContainer : Control, INamingContainer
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
        public ASPxGridViewRowEventArgs(object keyValue) { KeyValue = keyValue; }
        public object KeyValue { get; private set; }
    }

    public class ASPxGridViewEditorEventArgs : ASPxGridViewRowEventArgs
    {
        public ASPxGridViewEditorEventArgs(object keyValue, GridViewDataColumn column, Control editor)
            : base(keyValue)
        {
            Column = column;
            Editor = editor;
        }
        public GridViewDataColumn Column { get; private set; }
        public Control Editor { get; private set; }
    }

    public class ASPxGridViewTableRowEventArgs : ASPxGridViewRowEventArgs
    {
        public ASPxGridViewTableRowEventArgs(object keyValue, GridViewRowType rowType, TableRow row)
            : base(keyValue)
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
    public class ASPxGridView : DataBoundControl, IPostBackEventHandler, IPostBackDataHandler, INamingContainer
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private readonly GridViewTemplates templates = new GridViewTemplates();
        private GridViewEditFormTemplateContainer editForm;
        private string rowError;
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

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewTemplates Templates { get { return templates; } }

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

        /// <summary>The key of the row in the edit form; null when none is, or a new row is.</summary>
        private string EditingKey
        {
            get { return (string)ViewState["EditingKey"]; }
            set { ViewState["EditingKey"] = value; }
        }

        /// <summary>Set when an existing row's edit form opens, till its editors hold the row's values.</summary>
        private bool fillEditors;

        /// <summary>Opens the edit form on the row of the key, on a new row, or (neither) closes it.</summary>
        private void StartEdit(string key, bool newRow)
        {
            EditingKey = key;
            IsNewRowEditing = newRow;
            fillEditors = key != null;
            ChildControlsCreated = false;
            RequiresDataBinding = IsBoundUsingDataSourceID;
        }

        public void CancelEdit()
        {
            StartEdit(null, false);
        }

        /// <summary>The data columns; with <paramref name="editForm"/> those that the edit form shows.</summary>
        private List<GridViewDataColumn> DataColumns(bool editForm = false)
        {
            List<GridViewDataColumn> list = new List<GridViewDataColumn>();
            foreach (GridViewColumn column in columns)
            {
                GridViewDataColumn data = column as GridViewDataColumn;
                if (data != null && (!editForm || data.EditFormSettings.Visible)) list.Add(data);
            }
            return list;
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            editForm = null;
            if (!IsNewRowEditing && EditingKey == null) return;
            editForm = new GridViewEditFormTemplateContainer { ID = "ef" };
            Controls.Add(editForm);
            foreach (GridViewDataColumn data in DataColumns(true))
            {
                ASPxEditBase editor = data.CreateEditor();
                editor.ID = data.FieldName;
                editForm.Controls.Add(new LiteralControl("<div>" + Encode(data.Caption ?? data.FieldName) + " "));
                editForm.Controls.Add(editor);
                editForm.Controls.Add(new LiteralControl("</div>"));
            }
            if (templates.EditForm != null) templates.EditForm.InstantiateIn(editForm);
            if (CellEditorInitialize == null) return;
            if (EditingKey != null && rows.Count == 0 && IsBoundUsingDataSourceID) DataBind();
            foreach (GridViewDataColumn data in DataColumns(true))
                CellEditorInitialize(this, new ASPxGridViewEditorEventArgs(EditingKey, data, editForm.FindControl(data.FieldName)));
        }

        private ASPxEditBase Editor(GridViewDataColumn column)
        {
            EnsureChildControls();
            return (ASPxEditBase)editForm.FindControl(column.FieldName);
        }

        /// <summary>With required editors filled and no row error from RowValidating, the data source inserts or updates the row.</summary>
        private void UpdateEdit()
        {
            ASPxDataValidationEventArgs args = new ASPxDataValidationEventArgs();
            List<string> missing = new List<string>();
            EnsureDataBound();
            foreach (GridViewDataColumn data in DataColumns(true))
            {
                object value = Editor(data).Value;
                args.NewValues[data.FieldName] = "".Equals(value) ? null : value;
                if (!IsNewRowEditing) args.OldValues[data.FieldName] = GetRowValuesByKeyValue(EditingKey, data.FieldName);
                RequiredFieldValidationPattern required = data.PropertiesEdit.ValidationSettings.RequiredField;
                if (required.IsRequired && args.NewValues[data.FieldName] == null) missing.Add(required.ErrorText);
            }
            rowError = string.Join(" ", missing.ToArray());
            if (rowError.Length > 0) return;
            if (!IsNewRowEditing) args.Keys[KeyFieldName] = EditingKey;
            if (RowValidating != null) RowValidating(this, args);
            rowError = args.RowError;
            if (!string.IsNullOrEmpty(rowError)) return;
            // The data source is written to without a RowInserting or RowUpdating event being
            // raised first, unlike DevExpress, which raises one of these before inserting or
            // updating and lets the handler cancel the write.
            if (IsBoundUsingDataSourceID)
            {
                if (IsNewRowEditing) GetData().Insert(args.NewValues, (count, error) => false);
                else GetData().Update(args.Keys, args.NewValues, args.OldValues, (count, error) => false);
            }
            CancelEdit();
        }

        public Control FindEditFormTemplateControl(string id)
        {
            EnsureChildControls();
            return editForm == null ? null : editForm.FindControl(id);
        }

        /// <summary>For a grid inside another grid's edit form: the key of the row edited there.</summary>
        public object GetMasterRowKeyValue()
        {
            // This finds only an enclosing grid's edit form key, unlike DevExpress, where a detail
            // grid in a master row's detail row template gets that master row's key.
            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                ASPxGridView master = parent as ASPxGridView;
                if (master != null) return master.EditingKey;
            }
            return null;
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
            if (!fillEditors) return;
            fillEditors = false;
            foreach (GridViewDataColumn field in DataColumns(true))
            {
                object value = GetRowValuesByKeyValue(EditingKey, field.FieldName);
                Editor(field).Value = value is DBNull ? null : value;
            }
        }

        /// <summary>CB|argument (a custom callback), NEW, EDIT|key, UPD, CANCEL or DEL|key.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] parts = eventArgument.Split(new[] { '|' }, 2);
            switch (parts[0])
            {
                case "CB":
                    if (CustomCallback != null) CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(parts[1]));
                    break;
                case "NEW": StartEdit(null, true); break;
                case "EDIT": StartEdit(parts[1], false); break;
                case "UPD": UpdateEdit(); break;
                case "CANCEL": CancelEdit(); break;
                // Deleting a row here only raises RowDeleting and never calls the bound data
                // source's Delete, unlike DevExpress, which deletes the row through its data
                // source unless a RowDeleting handler sets Cancel.
                case "DEL":
                    ASPxDataDeletingEventArgs args = new ASPxDataDeletingEventArgs();
                    args.Keys[KeyFieldName] = parts[1];
                    if (RowDeleting != null) RowDeleting(this, args);
                    break;
            }
        }

        /// <summary>The visible data columns' captions and the rows' values as text, filtered, for the exporter.</summary>
        internal DataTable ExportTable()
        {
            EnsureDataBound();
            DataTable table = new DataTable(ID);
            List<GridViewDataColumn> fields = DataColumns().FindAll(field => field.Visible);
            foreach (GridViewDataColumn field in fields) table.Columns.Add(field.Caption ?? field.FieldName);
            foreach (object row in rows)
                table.Rows.Add(fields.ConvertAll(field => (object)Text(DataBinder.Eval(row, field.FieldName))).ToArray());
            return table;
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
            EnsureChildControls();
            if (editForm != null) editForm.DataBind();
        }

        private string PostBackLink(string text, string argument)
        {
            return "<a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, argument) + "\">" + text + "</a>";
        }

        /// <summary>A value as a cell shows it: a date without its time of day as the short date.</summary>
        private static string Text(object value)
        {
            return value is DateTime && ((DateTime)value).TimeOfDay == TimeSpan.Zero ? ((DateTime)value).ToShortDateString() : Convert.ToString(value);
        }

        private static string Encode(object value)
        {
            return HttpUtility.HtmlEncode(Text(value));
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
                GridViewCommandColumn command = column as GridViewCommandColumn;
                header.Cells.Add(new TableHeaderCell { Text = command != null && command.ShowNewButton ? PostBackLink("New", "NEW") : Encode(column.Caption ?? (data == null ? "" : data.FieldName)) });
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
            // Every bound row is rendered on one page with no pager, unlike DevExpress, which
            // pages the rows, ten per page by default, so GetRowValues here indexes all rows, not
            // only the current page.
            for (int i = 0; i < rows.Count; i++)
            {
                TableRow row = new TableRow();
                object key = KeyFieldName.Length == 0 ? null : DataBinder.Eval(rows[i], KeyFieldName);
                foreach (GridViewColumn column in visible)
                {
                    GridViewDataColumn data = column as GridViewDataColumn;
                    GridViewCommandColumn command = column as GridViewCommandColumn;
                    if (command == null)
                    {
                        row.Cells.Add(new TableCell { Text = data == null ? "" : Encode(DataBinder.Eval(rows[i], data.FieldName)) });
                        continue;
                    }
                    GridViewTableCommandCell cell = new GridViewTableCommandCell();
                    if (command.ShowEditButton) cell.Controls.Add(new GridViewCommandColumnButtonControl("Edit", Page.ClientScript.GetPostBackClientHyperlink(this, "EDIT|" + key)));
                    if (command.ShowDeleteButton) cell.Controls.Add(new GridViewCommandColumnButtonControl("Delete", "javascript:" + ClientInstanceName + ".DeleteRow('" + HttpUtility.JavaScriptStringEncode(Convert.ToString(key)) + "')"));
                    row.Cells.Add(cell);
                }
                // HtmlRowCreated is raised only for data rows in this stub, unlike DevExpress,
                // which also raises it for other row types, such as the filter row and the
                // empty-data row.
                if (HtmlRowCreated != null)
                    HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(key, GridViewRowType.Data, row));
                table.Add(row);
            }
            if (rows.Count == 0)
            {
                TableRow empty = new TableRow();
                empty.Cells.Add(new TableCell { Text = "No data to display", ColumnSpan = Math.Max(visible.Count, 1) });
                table.Add(empty);
            }
            foreach (TableRow row in table) row.RenderControl(writer);
            writer.Write("</table>");
            if (editForm != null)
            {
                writer.Write("<div class=\"dxgvEditForm\">");
                editForm.RenderControl(writer);
                if (!string.IsNullOrEmpty(rowError)) writer.Write("<div class=\"dxgvEditFormError\">" + Encode(rowError) + "</div>");
                writer.Write("<div>" + PostBackLink("Update", "UPD") + " " + PostBackLink("Cancel", "CANCEL") + "</div></div>");
            }
            writer.Write("</div><script type=\"text/javascript\">window['" + ClientInstanceName + "'] = { PerformCallback: function (arg) { __doPostBack('"
                + UniqueID + "', 'CB|' + arg); }, DeleteRow: function (key) { __doPostBack('" + UniqueID + "', 'DEL|' + key); }");
            foreach (KeyValuePair<string, object> property in jsProperties)
                writer.Write(", " + property.Key + ": " + (property.Value == null ? "null" : HttpUtility.JavaScriptStringEncode(property.Value.ToString(), true)));
            writer.Write(" };</script>");
        }
    }
}

namespace DevExpress.Web.ASPxGridView.Rendering
{
    using DevExpress.Web.ASPxClasses.Internal;

    public class GridViewTableCommandCell : TableCell
    {
    }

    /// <summary>A command button: a hyperlink with the command's text that posts the command back.</summary>
    public class GridViewCommandColumnButtonControl : WebControl
    {
        public GridViewCommandColumnButtonControl(string text, string url) : base(HtmlTextWriterTag.Span)
        {
            Style[HtmlTextWriterStyle.MarginRight] = "6px";
            Controls.Add(new InternalHyperLink { Text = text, NavigateUrl = url });
        }
    }
}
