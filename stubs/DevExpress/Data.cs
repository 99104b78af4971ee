// Stand-in for DevExpress's data event arguments (not the vendor's library): the keys and the
// old and new values of a grid row that is validated or deleted.
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Web.Data
{
    public class ASPxDataValidationEventArgs : System.EventArgs
    {
        public ASPxDataValidationEventArgs(bool isNewRow)
        {
            IsNewRow = isNewRow;
            Keys = new OrderedDictionary();
            OldValues = new OrderedDictionary();
            NewValues = new OrderedDictionary();
        }
        public bool IsNewRow { get; private set; }
        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary OldValues { get; private set; }
        public OrderedDictionary NewValues { get; private set; }
        public string RowError { get; set; }
    }

    public class ASPxDataDeletingEventArgs : CancelEventArgs
    {
        public ASPxDataDeletingEventArgs()
        {
            Keys = new OrderedDictionary();
            Values = new OrderedDictionary();
        }
        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary Values { get; private set; }
    }
}
