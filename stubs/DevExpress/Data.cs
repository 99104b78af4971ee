// Stand-in for DevExpress's data event arguments (not the vendor's library): the keys of a grid
// row that is validated or deleted, and the old and new values of one that is validated.
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Web.Data
{
    public class ASPxDataValidationEventArgs : System.EventArgs
    {
        public ASPxDataValidationEventArgs()
        {
            Keys = new OrderedDictionary();
            OldValues = new OrderedDictionary();
            NewValues = new OrderedDictionary();
        }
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
        }
        public OrderedDictionary Keys { get; private set; }
    }
}
