/*
 * Checks Home's device list as the program starts it: the registration dialog, the empty state,
 * one row per device with its latest date, refresh, the Back Up cell and the install record. Each
 * test points BackUpPath at a new temporary folder, writes Info.plist files through Ui.Device and
 * closes Home at the end so no window stays on the shared UI thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SMS_Export.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Two devices named by their ids, Anna's with an archived backup. The ids are drawn until
        /// Anna's two folders are the ones read first, so there are more folders than rows before
        /// Carl's. Returns Anna's and Carl's ids.
        /// </summary>
        static string[] TwoDevices()
        {
            string root = Ui.NewBackUpPath();
            string[] folders;
            do
            {
                foreach (string dir in Directory.GetDirectories(root)) Directory.Delete(dir);
                // The N format gives 32 hex digits; the suffix brings each id to 40 characters, as
                // Ui.Anna and Ui.Carl have.
                string anna = Guid.NewGuid().ToString("N") + "00000000", carl = Guid.NewGuid().ToString("N") + "11111111";
                folders = new[] { anna, anna + "-20130105-100000", carl };
                foreach (string name in folders) Directory.CreateDirectory(Path.Combine(root, name));
            } while (!Directory.GetDirectories(root).Select(Path.GetFileName).SequenceEqual(folders));
            Ui.Device(folders[0], "Anna iPhone", "2014-05-01T10:00:00Z", folders[0]);
            // The archived backup names folders[0] as its target, so three folders are expected to
            // give two rows.
            Ui.Device(folders[1], "Anna iPhone", "2013-01-05T10:00:00Z", folders[0]);
            Ui.Device(folders[2], "Carl iPad", "2014-03-03T08:00:00Z", folders[2]);
            return new[] { folders[0], folders[2] };
        }

        [Fact]
        public void Start_WithEmptyBackupFolder_ShowsRegistrationThenNoBackupsFound()
        {
            Ui.Sta(() =>
            {
                Ui.NewBackUpPath();
                var home = Ui.ShowHome();
                // The only modal form while Home shows is UserRegistration, with its starting
                // text.
                var registration = Assert.IsType<UserRegistration>(Assert.Single(Ui.Seen));
                Assert.Equal("Register", registration.BtnText);
                Assert.Equal("No Backups found", Ui.Get<Label>(home, "lblTitle").Text);
                // With no backups, the image and the refresh hint are shown.
                Assert.True(Ui.Get<PictureBox>(home, "PBImage").Visible);
                Assert.True(Ui.Get<Label>(home, "lblRefreshMsg").Visible);
                Assert.True(home.Visible && home.Enabled);
                home.Close();
            });
        }

        [Fact]
        public void List_ShowsOneRowPerDeviceWithDateAndBackUpButton()
        {
            Ui.Sta(() =>
            {
                TwoDevices();
                var home = Ui.ShowHome();
                var grid = Ui.Get<DataGridView>(home, "dtgridDeviceList");
                Assert.Equal("List of Backups found in your PC", Ui.Get<Label>(home, "lblTitle").Text);
                Assert.Equal(new[] { "Anna iPhone", "Carl iPad" }, Ui.Column(grid, "DeviceName").OrderBy(n => n));
                var anna = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["DeviceName"].Value == "Anna iPhone");
                // The Anna iPhone row carries the newer of its two backup dates; both sides are
                // parsed so the date format doesn't matter.
                Assert.Equal(DateTime.Parse("2014-05-01T10:00:00Z"), DateTime.Parse((string)anna.Cells["LastBackUpDate"].Value));
                // Cell 4 is the one ClickBackUp clicks.
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("Back Up", r.Cells[4].Value));
                home.Close();
            });
        }

        [Fact]
        public void List_KeepsShortIdsAndUnparsedDates_SkipsUnreadableInfo()
        {
            Ui.Sta(() =>
            {
                string root = Ui.NewBackUpPath();
                // A date that doesn't parse is expected to be kept as its text.
                Ui.Device(Ui.Anna, "Anna iPhone", "not a date", Ui.Anna);
                Ui.Device(Ui.Carl, "Carl iPad", "2014-03-03T08:00:00Z", Ui.Carl);
                Ui.Device(Ui.Dan, "Dan iPhone", "2021-06-01T09:00:00Z", Ui.Dan);
                // Read first, so the folders after it are read only if the scan goes on.
                string unreadable;
                // Folders are made until the new one is listed first; earlier tries stay behind
                // with no Info.plist.
                do Directory.CreateDirectory(unreadable = Path.Combine(root, Guid.NewGuid().ToString("N")));
                while (Directory.GetDirectories(root)[0] != unreadable);
                File.WriteAllText(Path.Combine(unreadable, "Info.plist"), "<plist><dict><key>Device Name</key>");
                var home = Ui.ShowHome();
                var grid = Ui.Get<DataGridView>(home, "dtgridDeviceList");
                // All three devices listed means neither the broken file nor the empty folders
                // ended the scan.
                Assert.Equal(new[] { "Anna iPhone", "Carl iPad", "Dan iPhone" }, Ui.Column(grid, "DeviceName").OrderBy(n => n));
                Assert.Contains("not a date", Ui.Column(grid, "LastBackUpDate"));
                home.Close();
            });
        }

        [Fact]
        public void Refresh_ShowsNewDeviceThenNoBackupsOnceRemoved()
        {
            Ui.Sta(() =>
            {
                Ui.NewBackUpPath();
                var home = Ui.ShowHome();
                var grid = Ui.Get<DataGridView>(home, "dtgridDeviceList");
                var refresh = Ui.Get<Button>(home, "btnRefresh");
                // Written after Home is up, so only the refresh can show it.
                string dir = Ui.Device(Ui.Carl, "Carl iPad", "2014-03-03T08:00:00Z", Ui.Carl);
                refresh.PerformClick();
                Assert.Equal("List of Backups found in your PC", Ui.Get<Label>(home, "lblTitle").Text);
                Assert.Equal(new[] { "Carl iPad" }, Ui.Column(grid, "DeviceName"));
                Assert.Equal("Back Up", grid.Rows[0].Cells[4].Value);
                Assert.True(grid.Visible);
                // The recursive delete removes the folder with its Info.plist; the next refresh
                // must fall back to the empty state and hide the grid.
                Directory.Delete(dir, true);
                refresh.PerformClick();
                Assert.Equal("No Backups found", Ui.Get<Label>(home, "lblTitle").Text);
                Assert.False(grid.Visible);
                home.Close();
            });
        }

        [Fact]
        public void BackUpButton_OpensMessagesOfTheClickedRowsDevice()
        {
            Ui.Sta(() =>
            {
                string[] ids = TwoDevices();
                var home = Ui.ShowHome();
                var grid = Ui.Get<DataGridView>(home, "dtgridDeviceList");
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Cleared so that each click must set it itself.
                    GlobalVariables.SelectedDevice = "";
                    // Ui.ClickBackUp calls OnCellContentClick by reflection; Ui closes the page
                    // that opens.
                    var seen = Ui.ClickBackUp(home, row.Index);
                    Assert.Single(seen.OfType<BackUpsPage>());
                    // Each row must select the id of the device named in it.
                    Assert.Equal((string)row.Cells["DeviceName"].Value == "Anna iPhone" ? ids[0] : ids[1], GlobalVariables.SelectedDevice);
                }
                home.Close();
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void InstallRecord_IsSavedOnlyWhenOnline(bool online)
        {
            Ui.Sta(() =>
            {
                Ui.NewBackUpPath();
                var output = new StringWriter();
                var console = Console.Out;
                // Captures standard output, where ParseObject.SaveAsync writes its class name and
                // fields.
                Console.SetOut(output);
                try
                {
                    var home = new Home();
                    // Set after construction and before Show, so the flag is read when the form is
                    // shown.
                    GlobalVariables.IsConnectedToInternet = online;
                    Ui.Run(home.Show);
                    home.Close();
                }
                finally { Console.SetOut(console); }
                // Online, one line of class Installs with MACID, which may be empty, Purchased and
                // a four-part version is expected; offline, nothing is written.
                if (online)
                    Assert.Matches(@"^Parse Installs: MACID=\w*, Purchased=False, Version=\d+\.\d+\.\d+\.\d+\r?\n$", output.ToString());
                else
                    Assert.Equal("", output.ToString());
            });
        }
    }
}
