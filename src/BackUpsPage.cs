/*
 * Finds the phone backups of the selected device, loads the messages of each backup into a table,
 * and shows one backup at a time in a grid that can be filtered or exported to an Excel workbook.
 * On load, the info plist in each backup folder supplies the device name, backup date and target
 * identifier. For folders of the selected device, contacts and messages are read through SQLite.
 * ChangeDataTableData puts contact names in place of addresses and ChangeDateTimeColumn turns raw
 * dates into local times. Each result goes into GlobalVariables.BackUpDevFilesList with a combo
 * entry. The export runs on a BackgroundWorker: DoWork fills a workbook from the grid,
 * ProgressChanged moves the bar, and RunWorkerCompleted asks for a file name, saves a copy and
 * releases the Excel COM objects. State passes between these handlers through fields and
 * GlobalVariables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

using System.Drawing.Printing;

namespace SMS_Export
{
    public class BackUpsPage : Form
    {
        /// <summary>
        /// Converted table of the backup now on screen, which the search box wraps in a DataView.
        /// After Load it holds the last backup converted; each combo selection points it at the
        /// stored table of that entry.
        /// </summary>
        DataTable Temporary;
        /// <summary>
        /// Contact rows from the contacts database. Columns are read by position: 0 and 1 are name
        /// parts and 2 is the phone number. Load adds rows to it for each matching backup, and
        /// nothing here clears it.
        /// </summary>
        private DataTable TempContacts = new DataTable();
        /// <summary>
        /// Combo text of the chosen backup in the form "DeviceName - BackUpDate"; it is null until
        /// an entry is selected, and the export derives its default file name from it.
        /// </summary>
        string selectedval = null;
        /// <summary>
        /// Index into GlobalVariables.BackUpDevFilesList of the shown backup; being static, it is
        /// shared by every instance of this form.
        /// </summary>
        static int selectedIndex = 0;
        /// <summary>
        /// Progress bar maximum, set to grid rows minus one because DoWork reports row indexes 0 to
        /// Rows.Count - 1; with 50 rows the last report is 49, equal to Maximum.
        /// </summary>
        int calculaterows;
        string address = null;
        string contactNumber = null;
        /// <summary>
        /// Missing.Value, passed for the optional COM arguments of Workbook.Close.
        /// </summary>
        object misValue = Missing.Value;
        /// <summary>
        /// Either "Message" or "Address"; txtSearchbyMsg_TextChanged uses it to pick which columns
        /// the filter tests.
        /// </summary>
        string searchKey;
        /// <summary>
        /// Set by DoWork from the Excel ProgID lookup and read by RunWorkerCompleted on the UI
        /// thread; null means Excel is not registered and no workbook was built.
        /// </summary>
        Type officeType;
        public List<string> BackUpdates = new List<string>();
        public List<string> InstalledAppsInDevice = new List<string>();
        public List<string> DeletedApps = new List<string>();
        /// <summary>
        /// Info plist of the folder being scanned; GetPListInfo reads this field, so it must be
        /// loaded before any call to GetPListInfo.
        /// </summary>
        public XDocument document;
        //Variables for Excel
        Microsoft.Office.Interop.Excel._Application App = null;
        /// <summary>
        /// Created in DoWork on the worker thread and released in RunWorkerCompleted, so these live
        /// across the two handlers and are nulled after release.
        /// </summary>
        Microsoft.Office.Interop.Excel._Workbook workbook = null;
        Microsoft.Office.Interop.Excel._Worksheet worksheet = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnHome;
        private System.Windows.Forms.DataGridView dtgridBackMsgList;
        private System.Windows.Forms.ComboBox cmbbackupdateslist;
        private System.Windows.Forms.Button btndwnloadExcel;
        private System.Windows.Forms.ProgressBar prgbCreateExcel;
        private System.ComponentModel.BackgroundWorker bgworker_GenerateExcel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSearchbyMsg;
        private System.Windows.Forms.RadioButton rbSrchbyName;
        private System.Windows.Forms.RadioButton rbSrchbyMsg;
        private System.Windows.Forms.GroupBox grpSearchBox;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lblcopyright;

        /// <summary>
        /// Radio and worker handlers are attached after InitializeComponent because the controls
        /// exist only then. The designer checks rbSrchbyMsg before its handler is attached, so no
        /// CheckedChanged runs for it and searchKey is set here by hand.
        /// </summary>
        public BackUpsPage()
        {
            try
            {
                InitializeComponent();
                lblcopyright.Text = "© Copyrights 2014 @ Northwind Labs. All Rights Reserved";
                rbSrchbyName.CheckedChanged += new System.EventHandler(this.rbSrchbyName_CheckedChanged);
                rbSrchbyMsg.CheckedChanged += new System.EventHandler(this.rbSrchbyMsg_CheckedChanged);
                searchKey = "Message";
                bgworker_GenerateExcel.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworker_GenerateExcel_DoWork);
                bgworker_GenerateExcel.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgworker_GenerateExcel_ProgressChanged);
                bgworker_GenerateExcel.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgworker_GenerateExcel_RunWorkerCompleted);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. Colons and slashes from the date text are replaced
        /// with dashes so they cannot break the path; a date like d/m/y h:mm becomes d-m-y h-mm in
        /// the suggested name.
        /// </summary>
        private void bgworker_GenerateExcel_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                string fileName = selectedval.Replace(":", "-");
                fileName = fileName.Replace("/", "-");
                // A null officeType means DoWork found no Excel registration, so there is nothing
                // to save and the user is told to install Office instead.
                if (officeType != null)
                {
                    SaveFileDialog savefile = new SaveFileDialog
                    {
                        Filter = "Excel Files|*.xlsx",
                        DefaultExt = "xlsx",
                        FileName = fileName.Trim(),
                        Title = "Save Excel",
                        AddExtension = true
                    };

                    DialogResult dr = savefile.ShowDialog();

                    switch (dr)
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            // SaveCopyAs writes the workbook to the chosen path but leaves it
                            // unsaved, which is why finally can close it with SaveChanges false.
                            workbook.SaveCopyAs(@savefile.FileName);
                            break;
                        // Any other dialog result, such as Cancel, only resets the progress bar.
                        default:
                            prgbCreateExcel.Visible = false;
                            prgbCreateExcel.Minimum = 0;
                            prgbCreateExcel.Value = 0;
                            prgbCreateExcel.Step = 1;
                            calculaterows = dtgridBackMsgList.Rows.Count - 1;
                            prgbCreateExcel.Maximum = calculaterows;
                            break;
                    }
                }
                else
                {
                    MessageBox.Show("Please install MS Office to open excel file", "Install MS Office");
                    prgbCreateExcel.Visible = false;
                    prgbCreateExcel.Minimum = 0;
                    prgbCreateExcel.Value = 0;
                    prgbCreateExcel.Step = 1;
                    calculaterows = dtgridBackMsgList.Rows.Count - 1;
                    prgbCreateExcel.Maximum = calculaterows;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Release goes worksheet, then workbook, then application. Close(false) drops
                // unsaved changes, Quit ends Excel, and nulling the fields plus GC.Collect lets
                // the runtime wrappers be finalized so the Excel process can exit. This runs only
                // when DoWork created an application.
                if (officeType != null && App != null)
                {
                    if (worksheet != null)
                        Marshal.ReleaseComObject(worksheet);
                    if (workbook != null)
                    {
                        workbook.Close(false, misValue, misValue);
                        Marshal.ReleaseComObject(workbook);
                    }
                    App.Quit();
                    Marshal.ReleaseComObject(App); //"EXCEL" will be your processing name in Task manager                  
                    worksheet = null;
                    workbook = null;
                    App = null;
                    GC.Collect();
                }
                // Hides the bar and rebuilds its range from the current grid so the next export
                // starts from zero.
                prgbCreateExcel.Visible = false;
                prgbCreateExcel.Minimum = 0;
                prgbCreateExcel.Value = 0;
                prgbCreateExcel.Step = 1;
                calculaterows = dtgridBackMsgList.Rows.Count - 1;
                prgbCreateExcel.Maximum = calculaterows;
            }
        }

        /// <summary>
        /// ProgressPercentage here carries the row index sent by DoWork, not a percentage; it fits
        /// because Maximum was set to Rows.Count - 1.
        /// </summary>
        private void bgworker_GenerateExcel_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                prgbCreateExcel.Value = e.ProgressPercentage;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on the worker thread. Type.GetTypeFromProgID returns null when the ProgID is not
        /// registered, so a missing Excel skips all workbook work. The grid must have both rows and
        /// columns for a workbook to be made.
        /// </summary>
        private void bgworker_GenerateExcel_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                officeType = Type.GetTypeFromProgID("Excel.Application");
                if (officeType != null)
                {
                    if (dtgridBackMsgList.Rows.Count > 0 && dtgridBackMsgList.Columns.Count > 0)
                    {
                        App = new Microsoft.Office.Interop.Excel.Application();    //Application
                        workbook = App.Workbooks.Add(Type.Missing);     //workbook
                        worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];
                        App.Visible = false;
                        worksheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.Sheets["Sheet1"];
                        worksheet.Name = "Exported from gridview";
                        // Row 1 becomes the header row. Only A to D are styled and sized because
                        // the loops below copy grid columns 1 to 4 into sheet columns 1 to 4:
                        // Address to A, Date to B, Message Received to C, Message Sent to D.
                        worksheet.Range["A1", "D1"].Interior.Color = Microsoft.Office.Interop.Excel.XlRgbColor.rgbBlanchedAlmond;
                        worksheet.Range["A1", "D1"].Font.Color = Microsoft.Office.Interop.Excel.XlRgbColor.rgbBlack;
                        worksheet.Range["A1", "D1"].Font.Bold = true;
                        Microsoft.Office.Interop.Excel.Range range1 = worksheet.Columns["A", Type.Missing];
                        range1.EntireColumn.ColumnWidth = 32;
                        range1.EntireColumn.Font.Size = 13;
                        Microsoft.Office.Interop.Excel.Range range2 = worksheet.Columns["B", Type.Missing];
                        range2.EntireColumn.ColumnWidth = 25;
                        range2.EntireColumn.Font.Size = 13;
                        Microsoft.Office.Interop.Excel.Range range3 = worksheet.Columns["C", Type.Missing];
                        range3.EntireColumn.ColumnWidth = 30;
                        range3.EntireColumn.Font.Size = 13;
                        Microsoft.Office.Interop.Excel.Range range4 = worksheet.Columns["D", Type.Missing];
                        range4.EntireColumn.ColumnWidth = 30;
                        range4.EntireColumn.Font.Size = 13;
                        // j starts at 1 to skip grid column 0, the hidden ID column, and because
                        // Excel cells are 1-based, grid column j lands in sheet column j.
                        for (int j = 1; j < dtgridBackMsgList.Columns.Count; j++)
                        {
                            worksheet.Cells[1, j] = dtgridBackMsgList.Columns[j].HeaderText;
                        }
                        for (int i = 0; i < dtgridBackMsgList.Rows.Count; i++)
                        {
                            for (int j = 1; j < dtgridBackMsgList.Columns.Count; j++)
                            {
                                // Grid row i goes to sheet row i + 2 because row 1 holds headers,
                                // so grid row 0 lands in row 2. The leading apostrophe makes Excel
                                // keep the value as text, so numbers and dates are not
                                // reformatted.
                                worksheet.Cells[i + 2, j] = "'" + dtgridBackMsgList.Rows[i].Cells[j].Value.ToString();
                            }
                            // Passes the row index; ProgressChanged puts it straight into the bar
                            // value.
                            bgworker_GenerateExcel.ReportProgress(i);
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing unless a device is selected. The global tables and backup list are reset
        /// first so entries from an earlier load are not mixed in. The info file name is appended
        /// straight to each folder path, so that name must begin with a path separator.
        /// </summary>
        private void BackUpsPage_Load(object sender, EventArgs e)
        {
            if (GlobalVariables.SelectedDevice != "")
            {
                string DateOfBackup;
                string PlistDeviceId = string.Empty;
                int id = 0;
                GlobalVariables.Dt = new DataTable();
                GlobalVariables.ClonedDt = new DataTable();
                GlobalVariables.Dt.Locale = CultureInfo.InvariantCulture;
                GlobalVariables.BackUpDevFilesList.Clear();
                var BackupDirectories = Directory.GetDirectories(GlobalVariables.BackUpPath);
                foreach (string backupFolder in BackupDirectories)
                {
                    if (File.Exists(backupFolder + GlobalVariables.InfoFile))
                    {
                        // A folder whose info file cannot be read is skipped.
                        try
                        {
                            document = XDocument.Load(backupFolder + GlobalVariables.InfoFile);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        // A flat list of the children of every dict, keys and values interleaved
                        // in document order. The value for a key is the element right after it,
                        // hence keyIndex + 1.
                        var PlistElements = document.Descendants("dict").Elements().ToList();
                        // GetPListInfo gives the index of the key element, and the value sits
                        // right after it.
                        int keyIndex = GetPListInfo("Device Name");
                        string DeviceName = PlistElements.ElementAt(keyIndex + 1).Value;
                        keyIndex = GetPListInfo("Last Backup Date");
                        try
                        {
                            // The parsed date is moved to UTC and back to local time, then
                            // formatted with the current culture; that text appears in the combo
                            // and the file name.
                            DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.Parse(PlistElements.ElementAt(keyIndex + 1).Value));
                            DateTime localTime = utcTime.ToLocalTime();
                            DateOfBackup = localTime.ToString();
                        }
                        catch (Exception)
                        {
                            // A date that does not parse is shown as it stands.
                            DateOfBackup = PlistElements.ElementAt(keyIndex + 1).Value;
                        }
                        keyIndex = GetPListInfo("Target Identifier");
                        // An empty identifier is not taken as the device id.
                        if (PlistElements.ElementAt(keyIndex + 1).Value.Length > 0)
                        {
                            PlistDeviceId = PlistElements.ElementAt(keyIndex + 1).Value;
                        }
                        // Only folders whose identifier equals the selected device go further.
                        if (PlistDeviceId == GlobalVariables.SelectedDevice)
                        {
                            // The messages database is required, while the contacts database is
                            // optional; contacts are read first so ChangeDataTableData can put
                            // names in place of numbers.
                            if (File.Exists(backupFolder + GlobalVariables.BackUpFileName))
                            {
                                if (File.Exists(backupFolder + GlobalVariables.ContactsFileName))
                                {
                                    try
                                    {
                                        GlobalVariables.conn = new SQLiteConnection("data source=" + backupFolder + GlobalVariables.ContactsFileName);
                                        GlobalVariables.cmd = new SQLiteCommand(GlobalVariables.ContactsQuery, GlobalVariables.conn);
                                        GlobalVariables.conn.Open();
                                        GlobalVariables.reader = GlobalVariables.cmd.ExecuteReader();
                                        if (GlobalVariables.reader.HasRows)
                                        {
                                            TempContacts.Load(GlobalVariables.reader);
                                            GlobalVariables.reader.Close();
                                            GlobalVariables.conn.Close();
                                        }
                                        else
                                        {
                                            GlobalVariables.reader.Close();
                                            GlobalVariables.conn.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalVariables.conn.Close();
                                    }
                                }
                                // The IOS67 query is tried first; if it throws, IOS5 is tried
                                // next, unless SQLite reports that the file is not a database.
                                GlobalVariables.conn = new SQLiteConnection("data source=" + backupFolder + GlobalVariables.BackUpFileName);
                                try
                                {
                                    GlobalVariables.cmd = new SQLiteCommand(GlobalVariables.IOS67, GlobalVariables.conn);
                                    GlobalVariables.conn.Open();
                                    GlobalVariables.reader = GlobalVariables.cmd.ExecuteReader();
                                    if (GlobalVariables.reader.HasRows)
                                    {
                                        // ChangeDataTableData also clears GlobalVariables.Dt, so
                                        // the shared table is empty again when the next folder
                                        // loads into it.
                                        GlobalVariables.Dt.Load(GlobalVariables.reader);
                                        Temporary = ChangeDataTableData(GlobalVariables.Dt);
                                        // Clone copies only the schema and ImportRow copies each
                                        // row, so every BackUpFileInfo gets its own table.
                                        // ChangeDateTimeColumn edits GlobalVariables.ClonedDt in
                                        // place, so it has to run after this copy and before the
                                        // table is stored.
                                        GlobalVariables.ClonedDt = Temporary.Clone();
                                        foreach (DataRow row in Temporary.Rows)
                                        {
                                            GlobalVariables.ClonedDt.ImportRow(row);
                                        }
                                        ChangeDateTimeColumn();
                                        GlobalVariables.reader.Close();
                                        GlobalVariables.conn.Close();
                                        // ID is the folder counter id; it rises for each folder of
                                        // the selected device that has a messages file, even when
                                        // nothing is stored, so IDs can skip numbers.
                                        GlobalVariables.BackUpDevFilesList.Add(new BackUpFileInfo
                                        {
                                            ID = id,
                                            DeviceID = PlistDeviceId,
                                            DeviceName = DeviceName,
                                            BackUpDate = DateOfBackup,
                                            BackUpmsgTable = GlobalVariables.ClonedDt
                                        });
                                    }
                                    else
                                    {
                                        GlobalVariables.reader.Close();
                                        GlobalVariables.conn.Close();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any error other than "is not a database" gets a second try
                                    // with the IOS5 query on the same connection.
                                    if (!ex.Message.Contains("is not a database"))
                                    {
                                        // A backup that IOS5 cannot read either is skipped.
                                        try
                                        {
                                            GlobalVariables.cmd = new SQLiteCommand(GlobalVariables.IOS5, GlobalVariables.conn);
                                            GlobalVariables.reader = GlobalVariables.cmd.ExecuteReader();
                                            if (GlobalVariables.reader.HasRows)
                                            {
                                                GlobalVariables.Dt.Load(GlobalVariables.reader);
                                                Temporary = ChangeDataTableData(GlobalVariables.Dt);
                                                GlobalVariables.ClonedDt = Temporary.Clone();
                                                foreach (DataRow row in Temporary.Rows)
                                                {
                                                    GlobalVariables.ClonedDt.ImportRow(row);
                                                }
                                                ChangeDateTimeColumn();
                                                GlobalVariables.reader.Close();
                                                GlobalVariables.conn.Close();
                                                GlobalVariables.BackUpDevFilesList.Add(new BackUpFileInfo
                                                {
                                                    ID = id,
                                                    DeviceID = PlistDeviceId,
                                                    DeviceName = DeviceName,
                                                    BackUpDate = DateOfBackup,
                                                    BackUpmsgTable = GlobalVariables.ClonedDt
                                                });
                                            }
                                            else
                                            {
                                                GlobalVariables.reader.Close();
                                                GlobalVariables.conn.Close();
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            GlobalVariables.conn.Close();
                                        }
                                    }
                                    else
                                    {
                                        // The text of this error leads to the encryption warning.
                                        // The form is then closed and break stops scanning any
                                        // further folders.
                                        MessageBox.Show(
                                        "Make sure that \"Encrypt iPhone Backup\" is UNCHECKED while taking Backup in iTunes."
                                        , "WARNING!!");
                                        Close();
                                        break;
                                    }
                                }
                                id = id + 1;
                                // This text becomes selectedval, which the export later turns into
                                // the default file name. Only a backup whose messages were loaded
                                // gets an entry.
                                if (GlobalVariables.BackUpDevFilesList.Exists(x => x.ID == id - 1))
                                    cmbbackupdateslist.Items.Add(DeviceName + " - " + DateOfBackup);
                            }
                            else
                            {
                                // The info file matched the device, but the folder has no messages
                                // database.
                                MessageBox.Show("Backup not found", "No Backup");
                            }
                        }
                    }
                }
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which binds the grid. Because the
            // combo is Sorted, index 0 is the entry that is alphabetically first, not the first
            // one loaded.
            if (cmbbackupdateslist.Items.Count > 0)
            {
                cmbbackupdateslist.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Flattens the children of every dict and returns the index of the first element, from
        /// index 1 on, whose text equals the requested key. It handles only "Target Identifier",
        /// "Last Backup Date" and "Device Name"; any other key, a key that is not found, or an
        /// exception all give 25.
        /// </summary>
        private int GetPListInfo(string Requiredfield)
        {
            try
            {
                int value = 25;
                List<XElement> PlistElements = document.Descendants("dict").Elements().ToList();
                for (int i = 1; i < PlistElements.Count; i++)
                {
                    if (Requiredfield == "Target Identifier")
                    {
                        if (PlistElements.ElementAt(i).Value == "Target Identifier")
                        {
                            value = i;
                            break;
                        }
                    }
                    else if (Requiredfield == "Last Backup Date")
                    {
                        if (PlistElements.ElementAt(i).Value == "Last Backup Date")
                        {
                            value = i;
                            break;
                        }
                    }
                    else if (Requiredfield == "Device Name")
                    {
                        if (PlistElements.ElementAt(i).Value == "Device Name")
                        {
                            value = i;
                            break;
                        }
                    }
                }
                return value;
            }
            catch (Exception ex)
            {
                return 25;
            }
        }

        /// <summary>
        /// Builds a five-column table: ID, Address, Date, Message_Received, Message_Sent. Source
        /// columns are read by position: 0 is the id, 1 the address, 2 the date, 3 the text and 4
        /// the value that picks the target column. When contacts are loaded, the address is
        /// replaced with a contact name where the numbers match.
        /// </summary>
        private DataTable ChangeDataTableData(DataTable DT)
        {
            try
            {
                DataTable Converted = new DataTable();
                Converted.Columns.Add("ID");
                Converted.Columns.Add("Address");
                Converted.Columns.Add("Date");
                Converted.Columns.Add("Message_Received");
                Converted.Columns.Add("Message_Sent");
                string startsWithDigit = "^[0-9]";
                int indexofstr;
                int subindex;
                foreach (DataRow row in DT.Rows)
                {
                    DataRow convertedRow = Converted.NewRow();

                    if (TempContacts.Rows.Count > 0)
                    {
                        // '+' is removed and only the last 10 characters are kept. For example,
                        // "+15551234567" has 11 characters after the removal and becomes
                        // "5551234567".
                        address = row[1].ToString();
                        address = address.Replace("+", "");
                        if (address.Length > 10)
                        {
                            indexofstr = address.Length - 10;
                            address = address.Substring(indexofstr, 10);
                        }
                        else
                        {
                            convertedRow[1] = row[1];
                        }
                        // Only addresses of 10 or more characters that start with a digit are
                        // looked up; anything else, such as an address holding letters, keeps its
                        // raw value.
                        if (address.Length >= 10 && Regex.IsMatch(address, startsWithDigit))
                        {
                            foreach (DataRow contact in TempContacts.Rows)
                            {
                                if (contact[2] != System.DBNull.Value)
                                {
                                    contactNumber = (string)contact[2];
                                    // Contact numbers are stripped of spaces, brackets, dashes and
                                    // other whitespace, then cut to their last 10 characters. For
                                    // example, "(555) 123-4567" becomes "5551234567", which
                                    // matches the address above.
                                    contactNumber = contactNumber.Replace(" ", "").Replace("(", "").Replace(")", "").Replace("-", "");
                                    contactNumber = Regex.Replace(contactNumber, @"\s", "");
                                    if (contactNumber.Length > 10)
                                    {
                                        subindex = contactNumber.Length - 10;
                                        contactNumber = contactNumber.Substring(subindex, 10);
                                    }
                                    // On a match the name becomes "first last", or whichever part
                                    // is present, and the loop stops. If both parts are null, the
                                    // loop goes on to later contacts. A contact that does not
                                    // match writes the raw address, so unmatched rows keep it.
                                    if (contactNumber == address)
                                    {
                                        if (contact[0] != System.DBNull.Value && contact[1] != System.DBNull.Value)
                                        {
                                            convertedRow[1] = (string)contact[0] + " " + (string)contact[1];
                                            break;
                                        }
                                        else if (contact[0] != System.DBNull.Value && contact[1] == System.DBNull.Value)
                                        {
                                            convertedRow[1] = (string)contact[0];
                                            break;
                                        }
                                        else if (contact[0] == System.DBNull.Value && contact[1] != System.DBNull.Value)
                                        {
                                            convertedRow[1] = (string)contact[1];
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        convertedRow[1] = row[1];
                                    }
                                }
                            }
                        }
                        else
                        {
                            convertedRow[1] = row[1];
                        }
                    }
                    else
                    {
                        convertedRow[1] = row[1];
                    }
                    convertedRow[0] = row[0];
                    convertedRow[2] = row[2];
                    // If the fifth source column reads "0" or "2", the text goes to
                    // Message_Received; any other value sends it to Message_Sent. The other column
                    // is set to an empty string, so each row has text in only one of the two.
                    if (row[4].ToString() == "0" || row[4].ToString() == "2")
                    {
                        convertedRow[3] = row[3];
                        convertedRow[4] = "";
                    }
                    else
                    {
                        convertedRow[3] = "";
                        convertedRow[4] = row[3];
                    }
                    Converted.Rows.Add(convertedRow);
                }
                // Empties the source table the caller passed in, which Load relies on to reuse
                // GlobalVariables.Dt; if any step throws, null is returned instead.
                DT.Clear();
                return Converted;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Rewrites column 2 (Date) of GlobalVariables.ClonedDt from a count of seconds into a
        /// local time through ConvertFromAppleTimeStamp. The column loop only serves to reach index
        /// 2, and an empty table is left as it is.
        /// </summary>
        private void ChangeDateTimeColumn()
        {
            try
            {
                if (GlobalVariables.ClonedDt.Rows.Count > 0)
                {
                    for (int i = 0; i < GlobalVariables.ClonedDt.Columns.Count; i++)
                    {
                        if (i == 2)
                        {
                            foreach (DataRow row in GlobalVariables.ClonedDt.Rows)
                            {
                                double val = Convert.ToDouble(row.ItemArray[i]);

                                DateTime localTime = ConvertFromAppleTimeStamp(val);
                                row.SetField(i, localTime);
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds the seconds to a fixed origin whose Kind is Unspecified; ToLocalTime treats such a
        /// value as UTC, so the result is shifted into the local zone. For example, 86400 gives one
        /// day after the origin. If adding to the origin throws, the seconds are added to the
        /// current time instead.
        /// </summary>
        private DateTime ConvertFromAppleTimeStamp(double AppleTime)
        {
            try
            {
                DateTime origin = new DateTime(2001, 1, 1, 0, 0, 0, 0);
                DateTime tstamp = origin.AddSeconds(AppleTime);
                return tstamp.ToLocalTime();
            }
            catch (Exception ex)
            {
                DateTime origin = DateTime.Now;
                return origin.AddSeconds(AppleTime).ToLocalTime();
            }
        }

        /// <summary>
        /// Only errors raised while committing a cell produce a message; because the event is
        /// handled, the grid's own error dialog does not appear for any context.
        /// </summary>
        private void dtgridBackMsgList_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                if (e.Exception != null && e.Context == DataGridViewDataErrorContexts.Commit)
                {
                    MessageBox.Show("ID value must be unique.");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The export starts only when GlobalVariables.IsPurchasedVersion is true; otherwise the
        /// registration dialog opens with its button labelled "Buy Now". A click while the worker
        /// is still busy makes RunWorkerAsync throw, and the catch absorbs it.
        /// </summary>
        private void btndwnloadExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (GlobalVariables.IsPurchasedVersion)
                {
                    prgbCreateExcel.Visible = true;
                    bgworker_GenerateExcel.RunWorkerAsync();
                }
                else
                {
                    UserRegistration objUserReg = new UserRegistration();
                    objUserReg.BtnText = "Buy Now";
                    objUserReg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Finds the list entry by rebuilding the same "DeviceName - BackUpDate" text, so if two
        /// entries share that text, FindIndex returns the first. Temporary is repointed here so the
        /// search filters the table now shown.
        /// </summary>
        private void cmbbackupdateslist_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                selectedval = cmbbackupdateslist.SelectedItem.ToString();
                selectedIndex = GlobalVariables.BackUpDevFilesList.FindIndex(x => x.DeviceName + " - " + x.BackUpDate == selectedval);
                Temporary = GlobalVariables.BackUpDevFilesList.ElementAt(selectedIndex).BackUpmsgTable;
                dtgridBackMsgList.DataSource = GlobalVariables.BackUpDevFilesList.ElementAt(selectedIndex).BackUpmsgTable;
                ResizeDataGridView();
                prgbCreateExcel.Minimum = 0;
                prgbCreateExcel.Value = 0;
                prgbCreateExcel.Step = 1;
                calculaterows = dtgridBackMsgList.Rows.Count - 1;
                prgbCreateExcel.Maximum = calculaterows;
                // ReportProgress throws unless this flag is true, and since Load selects an entry
                // whenever any exist, it is set before any export can start.
                bgworker_GenerateExcel.WorkerReportsProgress = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Columns are addressed by position and assume the five-column layout from
        /// ChangeDataTableData. Each new DataSource regenerates the columns, so every rebinding
        /// calls this again.
        /// </summary>
        public void ResizeDataGridView()
        {
            try
            {
                dtgridBackMsgList.Columns[0].Visible = false;
                dtgridBackMsgList.Columns[1].Width = 160;
                dtgridBackMsgList.Columns[2].Width = 160;
                dtgridBackMsgList.Columns[3].Width = 150;
                dtgridBackMsgList.Columns[3].HeaderText = "Message Received";
                dtgridBackMsgList.Columns[4].Width = 150;
                dtgridBackMsgList.Columns[4].HeaderText = "Message Sent";
            }
            catch (Exception ex)
            {
            }
        }

        #region Control Clicks
        /// <summary>
        /// The page is modal, so Close hides it without disposing it and the loaded backups stay
        /// in memory.
        /// </summary>
        private void btnHome_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Process.Start with a web address opens it in the default handler of the shell.
        /// </summary>
        private void lbllink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("https://shopper.mycommerce.com/checkout/cart/add/PRODUCT_ID");
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        /// <summary>
        /// Clearing the text fires txtSearchbyMsg_TextChanged, which rebinds the full table before
        /// the search key changes.
        /// </summary>
        private void rbSrchbyName_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtSearchbyMsg.Text.Trim().Length > 0)
                    txtSearchbyMsg.Text = "";
                searchKey = "Address";
            }
            catch (Exception ex)
            {
            }
        }

        private void rbSrchbyMsg_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtSearchbyMsg.Text.Trim().Length > 0)
                    txtSearchbyMsg.Text = "";
                searchKey = "Message";
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebinds the stored table of selectedIndex; setting DataSource to null first forces the
        /// grid to rebuild its columns.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                txtSearchbyMsg.Text = "";
                if (string.IsNullOrEmpty(txtSearchbyMsg.Text.Trim()))
                {
                    dtgridBackMsgList.DataSource = null;
                    dtgridBackMsgList.DataSource = GlobalVariables.BackUpDevFilesList.ElementAt(selectedIndex).BackUpmsgTable;
                    dtgridBackMsgList.Refresh();
                    ResizeDataGridView();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Wraps Temporary in a DataView whose RowFilter uses LIKE with % on both sides, so any row
        /// containing the text matches. Single quotes are doubled so they stay inside the string
        /// literal; "don't" becomes "don''t". Address mode filters the Address column, which holds
        /// contact names where a match was found. Message mode tests both text columns because each
        /// row fills only one.
        /// </summary>
        private void txtSearchbyMsg_TextChanged(object sender, EventArgs e)
        {
            try
            {
                DataView dv = new DataView(Temporary);
                if (!string.IsNullOrEmpty(txtSearchbyMsg.Text.Trim()))
                {
                    string filterText = txtSearchbyMsg.Text.Trim().ToLower().Replace("'", "''");
                    if (searchKey == "Address")
                    {
                        dv.RowFilter = searchKey + " LIKE '%" + filterText + "%'";
                    }
                    else if (searchKey == "Message")
                    {
                        dv.RowFilter = "Message_Received" + " LIKE '%" + filterText + "%' OR Message_Sent" + " LIKE '%" + filterText + "%'";
                    }
                    dtgridBackMsgList.DataSource = dv;
                    ResizeDataGridView();
                }
                else
                {
                    // Empty or blank text restores the stored table of the selected backup.
                    dtgridBackMsgList.DataSource = null;
                    dtgridBackMsgList.DataSource = GlobalVariables.BackUpDevFilesList.ElementAt(selectedIndex).BackUpmsgTable;
                    dtgridBackMsgList.Refresh();
                    ResizeDataGridView();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Disposes the designer components container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the form. It wires Click, SelectedIndexChanged, TextChanged,
        /// DataError and Load, while the radio and worker handlers are attached in the constructor.
        /// The grid is read-only and allows no added or deleted rows, and the combo is a sorted
        /// drop-down list.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackUpsPage));
            this.btnHome = new System.Windows.Forms.Button();
            this.dtgridBackMsgList = new System.Windows.Forms.DataGridView();
            this.cmbbackupdateslist = new System.Windows.Forms.ComboBox();
            this.btndwnloadExcel = new System.Windows.Forms.Button();
            this.prgbCreateExcel = new System.Windows.Forms.ProgressBar();
            this.bgworker_GenerateExcel = new System.ComponentModel.BackgroundWorker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSearchbyMsg = new System.Windows.Forms.TextBox();
            this.rbSrchbyName = new System.Windows.Forms.RadioButton();
            this.rbSrchbyMsg = new System.Windows.Forms.RadioButton();
            this.grpSearchBox = new System.Windows.Forms.GroupBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblcopyright = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtgridBackMsgList)).BeginInit();
            this.grpSearchBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnHome
            // 
            this.btnHome.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHome.Location = new System.Drawing.Point(31, 25);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(65, 30);
            this.btnHome.TabIndex = 0;
            this.btnHome.Text = "Home";
            this.btnHome.UseVisualStyleBackColor = true;
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // dtgridBackMsgList
            // 
            this.dtgridBackMsgList.AllowUserToAddRows = false;
            this.dtgridBackMsgList.AllowUserToDeleteRows = false;
            this.dtgridBackMsgList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dtgridBackMsgList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgridBackMsgList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtgridBackMsgList.Location = new System.Drawing.Point(30, 66);
            this.dtgridBackMsgList.MultiSelect = false;
            this.dtgridBackMsgList.Name = "dtgridBackMsgList";
            this.dtgridBackMsgList.ReadOnly = true;
            this.dtgridBackMsgList.Size = new System.Drawing.Size(693, 304);
            this.dtgridBackMsgList.TabIndex = 1;
            this.dtgridBackMsgList.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgridBackMsgList_DataError);
            // 
            // cmbbackupdateslist
            // 
            this.cmbbackupdateslist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbackupdateslist.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbbackupdateslist.FormattingEnabled = true;
            this.cmbbackupdateslist.Location = new System.Drawing.Point(494, 29);
            this.cmbbackupdateslist.Name = "cmbbackupdateslist";
            this.cmbbackupdateslist.Size = new System.Drawing.Size(229, 23);
            this.cmbbackupdateslist.Sorted = true;
            this.cmbbackupdateslist.TabIndex = 4;
            this.cmbbackupdateslist.SelectedIndexChanged += new System.EventHandler(this.cmbbackupdateslist_SelectedIndexChanged);
            // 
            // btndwnloadExcel
            // 
            this.btndwnloadExcel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btndwnloadExcel.Location = new System.Drawing.Point(283, 386);
            this.btndwnloadExcel.Name = "btndwnloadExcel";
            this.btndwnloadExcel.Size = new System.Drawing.Size(154, 40);
            this.btndwnloadExcel.TabIndex = 5;
            this.btndwnloadExcel.Text = "Download Excel";
            this.btndwnloadExcel.UseVisualStyleBackColor = true;
            this.btndwnloadExcel.Click += new System.EventHandler(this.btndwnloadExcel_Click);
            // 
            // prgbCreateExcel
            // 
            this.prgbCreateExcel.Location = new System.Drawing.Point(227, 192);
            this.prgbCreateExcel.Name = "prgbCreateExcel";
            this.prgbCreateExcel.Size = new System.Drawing.Size(295, 40);
            this.prgbCreateExcel.TabIndex = 5;
            this.prgbCreateExcel.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(450, 389);
            this.label1.MaximumSize = new System.Drawing.Size(280, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(272, 32);
            this.label1.TabIndex = 6;
            this.label1.Text = "If you are facing any problems.Please reach us at  ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(482, 405);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(207, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "support@textarchive.example";
            // 
            // txtSearchbyMsg
            // 
            this.txtSearchbyMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSearchbyMsg.Location = new System.Drawing.Point(236, 30);
            this.txtSearchbyMsg.MaxLength = 40;
            this.txtSearchbyMsg.Name = "txtSearchbyMsg";
            this.txtSearchbyMsg.Size = new System.Drawing.Size(188, 21);
            this.txtSearchbyMsg.TabIndex = 3;
            this.txtSearchbyMsg.TextChanged += new System.EventHandler(this.txtSearchbyMsg_TextChanged);
            // 
            // rbSrchbyName
            // 
            this.rbSrchbyName.AutoSize = true;
            this.rbSrchbyName.Location = new System.Drawing.Point(3, 14);
            this.rbSrchbyName.Name = "rbSrchbyName";
            this.rbSrchbyName.Size = new System.Drawing.Size(63, 17);
            this.rbSrchbyName.TabIndex = 1;
            this.rbSrchbyName.Tag = "0";
            this.rbSrchbyName.Text = "Address";
            this.rbSrchbyName.UseVisualStyleBackColor = true;
            // 
            // rbSrchbyMsg
            // 
            this.rbSrchbyMsg.AutoSize = true;
            this.rbSrchbyMsg.Checked = true;
            this.rbSrchbyMsg.Location = new System.Drawing.Point(68, 15);
            this.rbSrchbyMsg.Name = "rbSrchbyMsg";
            this.rbSrchbyMsg.Size = new System.Drawing.Size(68, 17);
            this.rbSrchbyMsg.TabIndex = 2;
            this.rbSrchbyMsg.TabStop = true;
            this.rbSrchbyMsg.Tag = "1";
            this.rbSrchbyMsg.Text = "Message";
            this.rbSrchbyMsg.UseVisualStyleBackColor = true;
            // 
            // grpSearchBox
            // 
            this.grpSearchBox.BackColor = System.Drawing.Color.Transparent;
            this.grpSearchBox.Controls.Add(this.rbSrchbyName);
            this.grpSearchBox.Controls.Add(this.rbSrchbyMsg);
            this.grpSearchBox.Location = new System.Drawing.Point(98, 16);
            this.grpSearchBox.Name = "grpSearchBox";
            this.grpSearchBox.Size = new System.Drawing.Size(135, 40);
            this.grpSearchBox.TabIndex = 12;
            this.grpSearchBox.TabStop = false;
            this.grpSearchBox.Text = "Search by";
            // 
            // btnClear
            // 
            this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClear.Location = new System.Drawing.Point(431, 28);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(55, 25);
            this.btnClear.TabIndex = 13;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lblcopyright
            // 
            this.lblcopyright.AutoSize = true;
            this.lblcopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblcopyright.Location = new System.Drawing.Point(212, 444);
            this.lblcopyright.Name = "lblcopyright";
            this.lblcopyright.Size = new System.Drawing.Size(0, 15);
            this.lblcopyright.TabIndex = 14;
            // 
            // BackUpsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 461);
            this.Controls.Add(this.lblcopyright);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.grpSearchBox);
            this.Controls.Add(this.txtSearchbyMsg);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.prgbCreateExcel);
            this.Controls.Add(this.btndwnloadExcel);
            this.Controls.Add(this.cmbbackupdateslist);
            this.Controls.Add(this.dtgridBackMsgList);
            this.Controls.Add(this.btnHome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackUpsPage";
            this.Text = "iPhone SMS BackUp/Extractor ";
            this.Load += new System.EventHandler(this.BackUpsPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtgridBackMsgList)).EndInit();
            this.grpSearchBox.ResumeLayout(false);
            this.grpSearchBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
