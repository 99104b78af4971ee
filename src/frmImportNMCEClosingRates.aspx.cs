/*
 * Imports an uploaded CSV through the stored procedure SP_INSUP_NMCEClosingRates. It saves the
 * upload under a GUID name in one configured folder and copies it to a second folder. It then
 * takes a date from the file's third line and the trimmed text of its eighth line, and passes them
 * with the copy's path and the session userid. BtnSave_Click drives the flow: ReadBillFile
 * supplies the two lines joined by '#', and ClearArray resets the shared
 * InputName/InputType/InputValue arrays before they are filled. The result is shown in a
 * client-side alert, and both copies are then deleted.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using System.IO;
using System.Data.OleDb;

public partial class management_frmImportNMCEClosingRates : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {

        /// <summary>
        /// Parallel arrays of procedure parameters: slot i holds one parameter's name, type code
        /// and value, and BtnSave_Click fills slots 0 to 4 before passing all three to
        /// SQLProcedures.SelectProcedureArr.
        /// </summary>
        public string[] InputName = new string[20];
        public string[] InputType = new string[20];
        public string[] InputValue = new string[20];
        private string path;
        private string path1;
        private System.Data.DataTable dt1 = new System.Data.DataTable();
        private string FileName;
        private string s;
        private string time;
        private string cannotParse;
        System.IO.StreamWriter StreamWriter1;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session userid the page still renders and only queues the client-side
            // SignOff() call, while height() is queued on every load.
            if (Session["userid"] == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            }
            this.Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");
        }
        protected void BtnSave_Click(object sender, EventArgs e)
        {

            // Any failure in here ends in the catch, which says that the import failed. This
            // includes a parse error or a missing session userid.
            string fullSourceFilePath = null;
            try
            {
                // An empty or absent upload has length zero and takes the else branch, so no file
                // is written.
                if (ProductFile.FileContent.Length != 0)
                {
                    path = string.Empty;
                    path1 = string.Empty;
                    FileName = string.Empty;
                    s = string.Empty;
                    time = string.Empty;
                    cannotParse = string.Empty;

                    string FilePath = System.IO.Path.GetFullPath(ProductFile.PostedFile.FileName);
                    // The stored copy gets a new GUID name with a .csv extension rather than the
                    // client's name, so uploads running at the same time do not overwrite each
                    // other's files.
                    FileName = Guid.NewGuid().ToString("N") + ".csv";


                    // SaveCSV is joined to the file name by plain concatenation, so the setting
                    // must end in a path separator; if the setting is missing, ToString throws and
                    // the import reports failure.
                    fullSourceFilePath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
                    ProductFile.PostedFile.SaveAs(fullSourceFilePath);

                    // SaveCSVsql is joined with Path.Combine, and the path of this second copy is
                    // the one sent to the procedure as FilePath.
                    path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
                    System.IO.File.Copy(fullSourceFilePath, path, true);


                    string BillFrm = ReadBillFile(path);

                    // ReadBillFile returns line three, then '#', then trimmed line eight, so
                    // date[0] is line three and date[1] is line eight; an empty result from a read
                    // error has no date[1] and ends in the catch.
                    string[] date = BillFrm.Split('#');
                    string RowOne = date[1].ToString().Trim();
                    string datename = date[0].ToString();
                    string[] ArrDate = datename.Split('/');
                    // Field 3 is the text between the third and fourth '/' of line three, so it
                    // must hold a date written without slashes, such as "2010-03-15", that the
                    // invariant culture can parse.
                    string Date = ArrDate[3].ToString();
                    // This round-trips through the invariant culture, whatever the server's:
                    // "03/15/2010 00:00:00" splits into "03", "15" and "2010 00:00:00", giving
                    // stdate "2010-03-15".
                    string dt = Convert.ToDateTime(Date.ToString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    string[] ArrDate1 = dt.Split('/');

                    string[] ArrDate2 = (ArrDate1[2].ToString()).Split(' ');

                    string year = ArrDate2[0].ToString();

                    string stdate = year + '-' + ArrDate1[0].ToString() + '-' + ArrDate1[1].ToString(); 


                ClearArray();  

                InputName[0] = "Module";
                InputName[1] = "FilePath";
                InputName[2] = "ModifyUser";
                InputName[3] = "StartDate";
                InputName[4] = "RowOne";
                InputType[0] = "V";
                InputType[1] = "V";
                InputType[2] = "V";
                InputType[3] = "V";
                InputType[4] = "V";
                InputValue[0] = "InsertClosingRates";
                InputValue[1] = path.ToString().Trim();
                InputValue[2] = HttpContext.Current.Session["userid"].ToString().Trim();
                InputValue[3] = stdate.ToString();
                InputValue[4] = RowOne.ToString().Trim();
                // The return value is not read, so success is reported whenever the call returns
                // without throwing.
                SQLProcedures.SelectProcedureArr("SP_INSUP_NMCEClosingRates", InputName, InputType, InputValue);

                    Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully');</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
                }
            }
            catch (Exception)
            {
                // Every exception, whether from configuration, file I/O, parsing, indexing or the
                // procedure, gets this same message, and its details are discarded.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Failed!');</script>");
            }
            finally
            {
                // Both copies are removed once the procedure has returned or the import has
                // failed, so the procedure must be done with the file by then.
                if (System.IO.File.Exists(fullSourceFilePath))
                {
                    // File.Exists returns false for a null or empty path, so these checks also
                    // cover a failure before either copy was written.
                    System.IO.File.Delete(fullSourceFilePath);
                }
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }

        }
        /// <summary>
        /// With a count of Length - 1, slots 0 through 18 are reset to null and slot 19 is left as
        /// it was.
        /// </summary>
        public void ClearArray()
        {
            Array.Clear(InputName, 0, InputName.Length - 1);
            Array.Clear(InputType, 0, InputType.Length - 1);
            Array.Clear(InputValue, 0, InputValue.Length - 1);
        }
        /// <summary>
        /// Reads every line into a list and returns line three (index 2), '#', and trimmed line
        /// eight (index 7); an IOException gives an empty string, while a file with fewer than
        /// eight lines throws out of the method.
        /// </summary>
        public string ReadBillFile(string Filename)
        {
            string result = "";
            string RowOne = "";
            try
            {
                System.IO.StreamReader objNextLine = System.IO.File.OpenText(Filename);
                ArrayList arrLines = new ArrayList();
                while (objNextLine.EndOfStream != true)
                {
                    arrLines.Add(objNextLine.ReadLine());
                }
                objNextLine.Close();

                RowOne = arrLines[7].ToString().Trim();
                result = arrLines[2].ToString() + "#" + RowOne.ToString().Trim();

            }
            catch (System.IO.IOException)
            {
            }
            return result;
        }
    }
