/*
 * Lists the device backups found under GlobalVariables.BackUpPath in a grid, with one row per
 * device name, and opens BackUpsPage for the row whose button is clicked. On load the form records
 * a MAC address and sends an install record through Parse if the startup connection check passed.
 * It then scans: LoadList reads each backup folder's property-list info file to collect
 * identifiers, and GetDeviceListFromBackup reopens those folders to build BackupDevList and
 * DistinctDevices. The shared document field carries the loaded XML into GetPListInfo, so each
 * lookup must follow the load it reads from. Refresh reruns the same scan and rebinds the grid.
 */
using Parse;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SMS_Export
{
    public class Home : Form
    {
        #region DeclaredVariables
        private IContainer components;
        private Label lblTitle;
        private DataGridView dtgridDeviceList;
        private Button btnRefresh;
        /// <summary>
        /// The grid's data source. GetDeviceListFromBackup clears and refills this same list object
        /// instead of replacing it.
        /// </summary>
        List<BackUpDeviceInfo> DistinctDevices = new List<BackUpDeviceInfo>();
        private PictureBox PBImage;
        /// <summary>
        /// Written only by LoadList. As a field, its value outlives both a single folder's
        /// iteration and a whole scan.
        /// </summary>
        public string DevID;
        private Label lblRefreshMsg;
        private Label lblMessage1;
        private Label lblMessage2;
        private Label lblcopyright;
        /// <summary>
        /// Holds the info file most recently loaded. GetPListInfo searches whatever this holds, so
        /// it must be assigned before each lookup.
        /// </summary>
        public XDocument document;
        #endregion
        #region Forms Intialization & Main Page Functions
        /// <summary>
        /// Startup errors are swallowed, so a failure here leaves the form partly set up instead of
        /// stopping it. The connection check runs only here, and later uploads rely on that single
        /// result.
        /// </summary>
        public Home()
        {
            try
            {
                InitializeComponent();
                CheckInternetConnection();
                lblcopyright.Text = "© Copyrights 2014 @ Dalrizo Dratafen Drarezo. All Rights Reserved";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets GlobalVariables.IsConnectedToInternet by opening and closing a TCP connection to a
        /// fixed host on port 80. Any failure, including name resolution, counts as offline. The
        /// call blocks until the connect succeeds or fails.
        /// </summary>
        public void CheckInternetConnection()
        {
            try
            {
                TcpClient tcpClient = new TcpClient("WWW.GMAIL.COM", 80);
                tcpClient.Close();
                GlobalVariables.IsConnectedToInternet = true;
            }
            catch
            {
                GlobalVariables.IsConnectedToInternet = false;
            }
        }

        /// <summary>
        /// Being async void, this runs fire-and-forget: ShowDeviceList goes on without waiting.
        /// Everything before the await runs synchronously, so the MACID, purchase flag and version
        /// sent are the values at call time. Nothing is sent when the startup check failed, and a
        /// failed save is dropped.
        /// </summary>
        private async void AddDetailsInParse()
        {
            try
            {
                GlobalVariables.AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                if (GlobalVariables.IsConnectedToInternet)
                {
                    var install = new ParseObject("Installs");
                    install["MACID"] = GlobalVariables.MACID;
                    install["Purchased"] = GlobalVariables.IsPurchasedVersion;
                    install["Version"] = GlobalVariables.AppVersion;
                    await install.SaveAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on first load: scans the folders, builds the device lists, binds DistinctDevices
        /// and sets up the columns. If no folders or no devices are found, it shows the help image
        /// and refresh hint instead, and both empty cases give the same view.
        /// </summary>
        private void ShowDeviceList()
        {
            try
            {
                AddDetailsInParse();

                lblTitle.Text = "List of Backups found in your PC";
                // An already filled grid is hidden during the rescan. It becomes visible again
                // only if devices are found below.
                if (this.DistinctDevices.Count > 0)
                {
                    dtgridDeviceList.Visible = false;
                }
                LoadList();
                if (GlobalVariables.BackUpFolders.Count == 0)
                {
                    PBImage.Visible = true;
                    lblTitle.Text = "No Backups found";
                    lblRefreshMsg.Visible = true;
                    lblMessage1.Visible = false;
                    lblMessage2.Visible = false;
                }
                else
                {
                    GetDeviceListFromBackup();


                    // DistinctDevices holds the rows that are shown, with one per device name.
                    // BackupDevList keeps every folder.
                    if (GlobalVariables.BackupDevList.Count > 0)
                    {

                        dtgridDeviceList.Visible = true;
                        btnRefresh.Visible = true;
                        dtgridDeviceList.DataSource = DistinctDevices;
                        // Columns are generated from BackUpDeviceInfo's properties when the source
                        // is bound. Indexes 0 and 3 are hidden, and the button column is added
                        // after them as the fifth column.
                        if (dtgridDeviceList.Columns.Count > 0)
                        {
                            dtgridDeviceList.Columns[0].Visible = false;
                            dtgridDeviceList.Columns[1].HeaderText = "Device Name";
                            dtgridDeviceList.Columns[1].Width = 130;
                            dtgridDeviceList.Columns[2].HeaderText = "Last Backup Date";
                            dtgridDeviceList.Columns[2].Width = 135;
                            dtgridDeviceList.Columns[3].Visible = false;
                            // The button column is added only once here. Refresh checks for more
                            // than four columns to tell whether it already exists.
                            DataGridViewButtonColumn btndetails = new DataGridViewButtonColumn();
                            btndetails.Width = 65;
                            btndetails.HeaderText = "";
                            btndetails.Text = "Back Up";
                            btndetails.UseColumnTextForButtonValue = true;
                            dtgridDeviceList.Columns.Add(btndetails);
                        }
                    }
                    else
                    {
                        PBImage.Visible = true;
                        lblTitle.Text = "No Backups found";
                        lblRefreshMsg.Visible = true;
                        lblMessage1.Visible = false;
                        lblMessage2.Visible = false;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// MACID is assigned only while it still equals string.Empty, so later interfaces are
        /// skipped once an assigned address is non-empty. If MACID held any other value beforehand,
        /// it is never changed.
        /// </summary>
        private void GetMACID()
        {
            try
            {
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var networkInterface in networkInterfaces)
                {
                    if (GlobalVariables.MACID == string.Empty)
                    {
                        GlobalVariables.MACID = networkInterface.GetPhysicalAddress().ToString();
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Handles the Load event: MAC lookup, then the scan and install upload, then the purchase
        /// check. An unpurchased copy opens UserRegistration modally, and the home form waits until
        /// that dialog closes.
        /// </summary>
        private void Home_Load(object sender, EventArgs e)
        {
            try
            {
                Application.EnableVisualStyles();
                // Must come before ShowDeviceList, which sends MACID in the install record.
                GetMACID();
                ShowDeviceList();
                // The stored setting defaults to False, so a fresh install takes the registration
                // branch below.
                GlobalVariables.IsPurchasedVersion = SMS_Export.Properties.Settings.Default.IsPurchased;
                if (!SMS_Export.Properties.Settings.Default.IsPurchased)
                {
                    UserRegistration userRegPage = new UserRegistration();
                    userRegPage.ShowDialog();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds GlobalVariables.BackUpFolders from the subfolders of BackUpPath that contain
        /// the info file, adding each folder's Target Identifier rather than its folder name.
        /// GetDeviceListFromBackup later treats these entries as folder names under BackUpPath, so
        /// a backup is listed only when its folder carries that name. A missing BackUpPath makes
        /// GetDirectories throw and leaves the list empty.
        /// </summary>
        public void LoadList()
        {
            try
            {
                GlobalVariables.BackUpFolders.Clear();
                foreach (string dir in Directory.GetDirectories(GlobalVariables.BackUpPath))
                {
                    // Takes the text after the last separator: for example, a directory ending in
                    // Backup\abc123 gives abc123, which is joined back onto BackUpPath with a
                    // backslash.
                    string lastfolder = dir.Substring(dir.LastIndexOf(Path.DirectorySeparatorChar) + 1, dir.Length - dir.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                    string path = GlobalVariables.BackUpPath + "\\" + lastfolder;
                    // InfoFile is appended with no separator, so GlobalVariables.InfoFile must
                    // carry its own leading one.
                    if (File.Exists(path + GlobalVariables.InfoFile))
                    {
                        // A folder whose info file cannot be read is skipped; the scan goes on.
                        try
                        {
                            document = XDocument.Load(dir + GlobalVariables.InfoFile);
                            // The value is the element after its key. If the key is at index 3,
                            // the identifier is read from index 4. When the key is absent, the
                            // fallback 25 makes the read use element 26, which throws on a shorter
                            // list and skips the folder.
                            int TargetIdentifierIndex = GetPListInfo("Target Identifier");
                            var PlistElements = document.Descendants("dict").Elements().ToList();
                            // An empty value is not taken. DevID then keeps the previous folder's
                            // value (null for the first), and that value is still added.
                            if (PlistElements.ElementAt(TargetIdentifierIndex + 1).Value.Length > 0)
                            {
                                DevID = PlistElements.ElementAt(TargetIdentifierIndex + 1).Value;
                            }

                            GlobalVariables.BackUpFolders.Add(DevID);
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The search runs over the shared document field, so that must already be loaded. The
        /// index points into the list built from all dict children, so callers have to use the
        /// same query. The scan starts at 1. Returns 25 when the key is not found or on any error.
        /// </summary>
        private int GetPListInfo(String RequiredField)
        {
            try
            {
                int returnval = 25;
                // The list holds the children of every dict, nested ones included, in document
                // order. A key inside a nested dict matches the same way as a top-level key.
                var PlistElements = document.Descendants("dict").Elements().ToList();

                // The first match in document order wins, so a repeated key later in the file is
                // ignored. Only the three field names listed can match, and any other argument
                // yields 25.
                for (int i = 1; i < PlistElements.Count; i++)
                {
                    if (RequiredField == "Last Backup Date" && PlistElements.ElementAt(i).Value == "Last Backup Date")
                    {
                        returnval = i;
                        break;
                    }
                    if (RequiredField == "Target Identifier" && PlistElements.ElementAt(i).Value == "Target Identifier")
                    {
                        returnval = i;
                        break;
                    }
                    if (RequiredField == "Device Name" && PlistElements.ElementAt(i).Value == "Device Name")
                    {
                        returnval = i;
                        break;
                    }
                }
                return returnval;
            }
            catch (Exception)
            {
                return 25;
            }
        }
        /// <summary>
        /// Reopens the info file for each entry in BackUpFolders, reads the device name and last
        /// backup date, and adds a BackupDevList row whose DevID is that entry. There is no
        /// per-folder catch, so one unreadable file ends the scan, and both lists keep only the
        /// rows built before it.
        /// </summary>
        private void GetDeviceListFromBackup()
        {
            try
            {
                int currentID = 1;
                GlobalVariables.BackupDevList.Clear();
                DistinctDevices.Clear();
                foreach (string dir in GlobalVariables.BackUpFolders)
                {
                    string path = GlobalVariables.BackUpPath + "\\" + dir;
                    if (File.Exists(path + GlobalVariables.InfoFile))
                    {
                        document = XDocument.Load(path + GlobalVariables.InfoFile);
                        var PlistElements = document.Descendants("dict").Elements().ToList();
                        // GetPListInfo searches the document loaded just above, so calling it
                        // before that load would search the previous folder's file.
                        int DeviceNameIndex = GetPListInfo("Device Name");
                        string DeviceName = PlistElements.ElementAt(DeviceNameIndex + 1).Value;
                        int LastBackUpDateIndex = GetPListInfo("Last Backup Date");

                        // doing the below step to normalise the time
                        string value = "";
                        // A date that does not parse is shown as it stands.
                        try
                        {

                            // Parses with the current culture and converts to UTC, treating an
                            // unspecified time as local, then converts back to local time. The
                            // text uses the current culture's default date and time pattern.
                            DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.Parse(PlistElements.ElementAt(LastBackUpDateIndex + 1).Value));
                            DateTime localTime = utcTime.ToLocalTime();
                            value = localTime.ToString();
                        }
                        catch (Exception)
                        {
                            value = PlistElements.ElementAt(LastBackUpDateIndex + 1).Value;
                        }

                        GlobalVariables.BackupDevList.Add(new BackUpDeviceInfo
                        {
                            ID = currentID,
                            DeviceName = DeviceName,
                            LastBackUpDate = value,
                            DevID = dir
                        });
                        // IDs count only folders whose info file exists. With entries A, B and C
                        // where B lacks the file, A gets 1 and C gets 2.
                        currentID++;
                    }
                }

                // Keeps the first backup for each device name. The original IDs are kept, so they
                // can have gaps. DistinctDevices rows carry no DevID.
                var distinctItems = GlobalVariables.BackupDevList.GroupBy(x => x.DeviceName).Select(y => y.First());
                // Example: BackupDevList rows 1 Phone, 2 Pad and 3 Phone give DistinctDevices rows
                // 1 Phone and 2 Pad, in first-seen order.
                foreach (BackUpDeviceInfo device in distinctItems)
                {

                    DistinctDevices.Add(new BackUpDeviceInfo { ID = device.ID, DeviceName = device.DeviceName, LastBackUpDate = device.LastBackUpDate });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Acts only when the current cell's value is the button text, which a button cell returns
        /// when its column uses its own text for buttons. BackUpsPage learns the device only
        /// through GlobalVariables.SelectedDevice, so that is set before the dialog is built. If no
        /// BackupDevList row has the ID, First throws and the click does nothing.
        /// </summary>
        private void dtgridDeviceList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                string cellText = dtgridDeviceList.CurrentCell.Value.ToString();
                if (cellText == "Back Up")
                {
                    // Grid rows are DistinctDevices, one per device name; its ID leads to the
                    // device's DevID.
                    GlobalVariables.SelectedDevice = GlobalVariables.BackupDevList.First(x => x.ID == DistinctDevices[e.RowIndex].ID).DevID;
                    BackUpsPage backUpsPage = new BackUpsPage();
                    backUpsPage.ShowDialog();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// LoadList must run before GetDeviceListFromBackup, which reads the folder list it builds.
        /// The grid is then rebound, and the view switches between the list and the no-backups
        /// screen.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadList();
                GetDeviceListFromBackup();
                if (DistinctDevices.Count > 0)
                {
                    // Clearing the source first makes the grid regenerate its bound columns, even
                    // though the list object is the same one.
                    dtgridDeviceList.DataSource = null;
                    dtgridDeviceList.DataSource = DistinctDevices;
                    dtgridDeviceList.Refresh();
                }
                else
                {

                    dtgridDeviceList.Visible = false;
                    PBImage.Visible = true;
                    lblTitle.Text = "No Backups found";
                    lblRefreshMsg.Visible = true;
                    lblMessage1.Visible = false;
                    lblMessage2.Visible = false;
                }
                if (DistinctDevices.Count > 0)
                {
                    dtgridDeviceList.Visible = true;
                    PBImage.Visible = false;
                    lblTitle.Text = "List of Backups found in your PC";
                    lblRefreshMsg.Visible = false;
                    lblMessage1.Visible = true;
                    lblMessage2.Visible = true;
                    // More than four columns means the button column from an earlier setup still
                    // exists. Rebinding regenerates only the generated columns, so the button
                    // stays at index 0 and the bound properties follow at 1 to 4. The display
                    // indexes put the button last again.
                    if (dtgridDeviceList.Columns.Count > 4)
                    {
                        dtgridDeviceList.Columns[0].DisplayIndex = 3;
                        dtgridDeviceList.Columns["ID"].Visible = false;
                        dtgridDeviceList.Columns["ID"].DisplayIndex = 0;
                        dtgridDeviceList.Columns[2].Width = 130;
                        dtgridDeviceList.Columns[2].HeaderText = "Device Name";
                        dtgridDeviceList.Columns[2].DisplayIndex = 1;
                        dtgridDeviceList.Columns[3].Width = 135;
                        dtgridDeviceList.Columns[3].HeaderText = "Last Backup Date";
                        dtgridDeviceList.Columns[3].DisplayIndex = 2;
                        dtgridDeviceList.Columns[4].Visible = false;
                    }
                    else
                    {
                        // Runs the first time the grid gets data, for example when startup found
                        // no backups. It sets up the columns as ShowDeviceList does, so the next
                        // refresh takes the branch above.
                        btnRefresh.Visible = true;
                        dtgridDeviceList.DataSource = DistinctDevices;
                        dtgridDeviceList.Columns[3].Visible = false;
                        dtgridDeviceList.Columns[2].HeaderText = "Last Backup Date";
                        dtgridDeviceList.Columns[2].Width = 135;
                        dtgridDeviceList.Columns[1].Width = 130;
                        dtgridDeviceList.Columns[0].Visible = false;
                        dtgridDeviceList.Columns[1].HeaderText = "Device Name";

                        DataGridViewButtonColumn btndetails = new DataGridViewButtonColumn();
                        btndetails.Width = 65;
                        btndetails.HeaderText = "";
                        btndetails.Text = "Back Up";
                        PBImage.Visible = false;
                        btndetails.UseColumnTextForButtonValue = true;
                        dtgridDeviceList.Columns.Add(btndetails);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only errors raised during a commit show a message, and others are swallowed. Having a
        /// handler at all stops the grid's default error dialog.
        /// </summary>
        private void dtgridDeviceList_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                if (e.Exception != null)
                {
                    if (e.Context == DataGridViewDataErrorContexts.Commit)
                    {
                        MessageBox.Show("CustomerID value must be unique.");
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid starts hidden, read-only and single-select with no user-added rows, and the
        /// help image and refresh hint also start hidden. The grid, Refresh and Load handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Home));
            this.lblTitle = new Label();
            this.dtgridDeviceList = new DataGridView();
            this.btnRefresh = new Button();
            this.PBImage = new PictureBox();
            this.lblRefreshMsg = new Label();
            this.lblMessage1 = new Label();
            this.lblMessage2 = new Label();
            this.lblcopyright = new Label();
            ((ISupportInitialize)(this.dtgridDeviceList)).BeginInit();
            ((ISupportInitialize)(this.PBImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(80, 31);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(607, 50);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Welcome to iPhone SMS BackUp/Extractor";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // dtgridDeviceList
            // 
            this.dtgridDeviceList.AllowUserToAddRows = false;
            this.dtgridDeviceList.AllowUserToDeleteRows = false;
            this.dtgridDeviceList.BackgroundColor = SystemColors.Control;
            this.dtgridDeviceList.BorderStyle = BorderStyle.None;
            this.dtgridDeviceList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgridDeviceList.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dtgridDeviceList.Location = new Point(183, 171);
            this.dtgridDeviceList.MultiSelect = false;
            this.dtgridDeviceList.Name = "dtgridDeviceList";
            this.dtgridDeviceList.ReadOnly = true;
            this.dtgridDeviceList.Size = new Size(403, 232);
            this.dtgridDeviceList.TabIndex = 2;
            this.dtgridDeviceList.Visible = false;
            this.dtgridDeviceList.CellContentClick += new DataGridViewCellEventHandler(this.dtgridDeviceList_CellContentClick);
            this.dtgridDeviceList.DataError += new DataGridViewDataErrorEventHandler(this.dtgridDeviceList_DataError);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.Location = new Point(523, 104);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(75, 31);
            this.btnRefresh.TabIndex = 5;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // PBImage
            // 
            this.PBImage.Image = global::SMS_Export.Properties.Resources.Helpscreen;
            this.PBImage.Location = new Point(170, 146);
            this.PBImage.Name = "PBImage";
            this.PBImage.Size = new Size(430, 260);
            this.PBImage.TabIndex = 6;
            this.PBImage.TabStop = false;
            this.PBImage.Visible = false;
            // 
            // lblRefreshMsg
            // 
            this.lblRefreshMsg.AutoSize = true;
            this.lblRefreshMsg.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblRefreshMsg.ForeColor = Color.Blue;
            this.lblRefreshMsg.Location = new Point(121, 111);
            this.lblRefreshMsg.Name = "lblRefreshMsg";
            this.lblRefreshMsg.Size = new Size(393, 16);
            this.lblRefreshMsg.TabIndex = 7;
            this.lblRefreshMsg.Text = "After taking backup, Please click on \"Refresh\" button -->";
            this.lblRefreshMsg.Visible = false;
            // 
            // lblMessage1
            // 
            this.lblMessage1.AutoSize = true;
            this.lblMessage1.FlatStyle = FlatStyle.System;
            this.lblMessage1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage1.Location = new Point(171, 143);
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.Size = new Size(413, 16);
            this.lblMessage1.TabIndex = 8;
            this.lblMessage1.Text = "Please select the \"backup\" button for your iOS device from the below";
            // 
            // lblMessage2
            // 
            this.lblMessage2.AutoSize = true;
            this.lblMessage2.FlatStyle = FlatStyle.Flat;
            this.lblMessage2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage2.ForeColor = Color.Red;
            this.lblMessage2.Location = new Point(57, 414);
            this.lblMessage2.Name = "lblMessage2";
            this.lblMessage2.Size = new Size(657, 15);
            this.lblMessage2.TabIndex = 9;
            this.lblMessage2.Text = "If your iOS device is not in the list above, it's probably because your iOS device hasn't been backed up with iTunes before";
            // 
            // lblcopyright
            // 
            this.lblcopyright.AutoSize = true;
            this.lblcopyright.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblcopyright.Location = new Point(212, 440);
            this.lblcopyright.Name = "lblcopyright";
            this.lblcopyright.Size = new Size(0, 15);
            this.lblcopyright.TabIndex = 10;
            // 
            // Home
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(748, 457);
            this.Controls.Add(this.lblcopyright);
            this.Controls.Add(this.lblMessage2);
            this.Controls.Add(this.lblMessage1);
            this.Controls.Add(this.lblRefreshMsg);
            this.Controls.Add(this.PBImage);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.dtgridDeviceList);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Home";
            this.Text = "iPhone SMS BackUp/Extractor";
            this.Load += new EventHandler(this.Home_Load);
            ((ISupportInitialize)(this.dtgridDeviceList)).EndInit();
            ((ISupportInitialize)(this.PBImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
