/*
 * Drives BackUpsPage on the single UI thread of Ui.Sta, reading its private controls by
 * reflection. Each test writes fresh backup folders under a new BackUpPath, opens the page for one
 * device id and acts in a callback while the page is shown; other dialogs go to a second callback
 * or are closed by Ui. Grid cells are read as strings, as the user sees them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SMS_Export.Tests
{
    public class BackUpsPageTests
    {
        const string Old = "Old iOS5 hello";

        /// <summary>
        /// Anna's device: a 2014 iOS 6/7 backup with contacts and a 2013 iOS 5 archived backup.
        /// Addresses cover the contact name rules, and an iOS 5 message may have none; dates are
        /// seconds since 2001-01-01 UTC. The newer backup is in the folder read first, so the combo,
        /// sorted by date (day equals month, as any culture writes it), lists them in the other
        /// order.
        /// </summary>
        static void AnnaBackups()
        {
            string root = Ui.NewBackUpPath();
            Directory.CreateDirectory(Path.Combine(root, Ui.Anna));
            Directory.CreateDirectory(Path.Combine(root, Ui.Anna + "-archived"));
            // Names come from the listing, since GetDirectories returns file-system order, not
            // name order.
            string[] folders = Directory.GetDirectories(root).Select(Path.GetFileName).ToArray();
            string recent = Ui.Device(folders[0], "Anna iPhone", "2014-05-05T10:00:00Z", Ui.Anna);
            // Each insert adds its own handle, so the two rows with one number get two handle rows
            // with equal ids. Dates step by 3600 seconds, one hour.
            Ui.Sms67(recent,
                new object[] { "+919876543210", 0, "Hello from Bob", 0 },
                new object[] { "+919876543210", 3600, "Hi Bob, see you", 1 },
                new object[] { "12345", 7200, "Your code is 9911", 0 },
                new object[] { "+15550001111", 10800, "Meeting at noon", 0 },
                new object[] { "+15552223333", 14400, "From Ann", 0 },
                new object[] { "+12025550199", 18000, "Unknown here", 1 });
            // These numbers differ from the message addresses in punctuation, spaces and country
            // code, yet ContactNamesAndDates expects each to resolve to its name; 12345 and
            // +12025550199 match no contact.
            Ui.Contacts(recent,
                new object[] { "Bob", "Smith", "(987) 654-3210" },
                new object[] { null, "Jones", "555-000-1111" },
                new object[] { "Ann", null, "+1 555 222 3333" });
            string old = Ui.Device(folders[1], "Anna iPhone", "2013-01-01T10:00:00Z", Ui.Anna);
            // The row with a null address is still expected in the grid.
            Ui.Sms5(old,
                new object[] { "+447700900123", 379072800, Old, 2 },
                new object[] { "+447700900123", 379076400, "Old iOS5 reply", 3 },
                new object[] { null, 379080000, "Old iMessage", 2 });
        }

        /// <summary>Opens the page for the device as Home does, and runs inside while it is shown.</summary>
        static List<Form> Open(string device, Action<BackUpsPage> inside, Action<Form> onOtherDialog = null)
        {
            // Set before the page is built, since the page is expected to list only this device's
            // backups.
            GlobalVariables.SelectedDevice = device;
            var page = new BackUpsPage();
            // Ui.Run shows the page modally and hands each modal form on top to the callback: the
            // page to inside, others to onOtherDialog. Ui closes a form that is still shown, which
            // ends ShowDialog.
            return Ui.Run(() => page.ShowDialog(), f =>
            {
                if (f == page) inside(page);
                else onOtherDialog?.Invoke(f);
            });
        }

        /// <summary>
        /// GetField returns null if the control is renamed, and the call then throws.
        /// </summary>
        static DataGridView Grid(BackUpsPage page) { return Ui.Get<DataGridView>(page, "dtgridBackMsgList"); }

        static string[] Messages(BackUpsPage page)
        {
            var grid = Grid(page);
            // A row has its text in one column and an empty cell in the other, so joining them
            // gives the text whichever way it went, e.g. "" + "Old iOS5 reply".
            return Ui.Column(grid, "Message_Received").Zip(Ui.Column(grid, "Message_Sent"), (r, s) => r + s).ToArray();
        }

        static void Choose(BackUpsPage page, bool recent)
        {
            var combo = Ui.Get<ComboBox>(page, "cmbbackupdateslist");
            // Single throws unless exactly one item matches; setting SelectedItem is expected to
            // reload the grid by itself.
            combo.SelectedItem = combo.Items.Cast<string>().Single(i => i.Contains("2014") == recent);
        }

        static string[] RecentMessages = { "Hello from Bob", "Hi Bob, see you", "Your code is 9911", "Meeting at noon", "From Ann", "Unknown here" };

        [Fact]
        public void Open_ListsEachBackupAndShowsTheFirst()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                Open(Ui.Anna, page =>
                {
                    var combo = Ui.Get<ComboBox>(page, "cmbbackupdateslist");
                    Assert.Equal(2, combo.Items.Count);
                    Assert.Equal(new[] { 2013, 2014 }, combo.Items.Cast<string>().Select(i => DateTime.Parse(i.Substring("Anna iPhone - ".Length)).Year));
                    Assert.Equal(0, combo.SelectedIndex);
                    // Index 0 is the iOS 5 backup, so its three messages show.
                    Assert.Equal(new[] { Old, "Old iOS5 reply", "Old iMessage" }, Messages(page));
                });
            });
        }

        [Fact]
        public void Switch_ShowsTheChosenBackupsMessages()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                Open(Ui.Anna, page =>
                {
                    Choose(page, true);
                    Assert.Equal(RecentMessages, Messages(page));
                    Choose(page, false);
                    // Flag 2 rows fill Message_Received, and the flag 3 row fills Message_Sent.
                    Assert.Equal(new[] { Old, "", "Old iMessage" }, Ui.Column(Grid(page), "Message_Received"));
                    Assert.Equal(new[] { "", "Old iOS5 reply", "" }, Ui.Column(Grid(page), "Message_Sent"));
                });
            });
        }

        [Fact]
        public void Search_ByMessageOrAddress_IgnoresCase_AndEmptyShowsAll()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                Open(Ui.Anna, page =>
                {
                    Choose(page, true);
                    var box = Ui.Get<TextBox>(page, "txtSearchbyMsg");
                    box.Text = "BOB";
                    // Setting Text filters at once; BOB matching Bob shows that the search ignores
                    // case.
                    Assert.Equal(new[] { "Hello from Bob", "Hi Bob, see you" }, Messages(page));
                    Ui.Get<RadioButton>(page, "rbSrchbyName").Checked = true;
                    box.Text = "jon";
                    // Name search matches the shown contact name Jones, not the raw number.
                    Assert.Equal(new[] { "Meeting at noon" }, Messages(page));
                    box.Text = "";
                    // Empty text drops the filter, and all six rows return.
                    Assert.Equal(RecentMessages, Messages(page));
                });
            });
        }

        [Fact]
        public void Clear_EmptiesTheBoxAndShowsAll()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                Open(Ui.Anna, page =>
                {
                    Choose(page, true);
                    var box = Ui.Get<TextBox>(page, "txtSearchbyMsg");
                    box.Text = "noon";
                    Ui.Get<Button>(page, "btnClear").PerformClick();
                    Assert.Equal("", box.Text);
                    Assert.Equal(RecentMessages, Messages(page));
                });
            });
        }

        [Fact]
        public void Home_ReturnsToAWorkingHomeWindow()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                var home = Ui.ShowHome();
                BackUpsPage page = null;
                // Row 0's Back Up cell opens the page, and its Home button leaves it.
                Ui.ClickBackUp(home, 0, f =>
                {
                    page = f as BackUpsPage;
                    Ui.Get<Button>(f, "btnHome").PerformClick();
                });
                // page stays null, and this throws, if no BackUpsPage came up.
                Assert.False(page.Visible);
                Assert.True(home.Enabled && home.Visible);
                // Refreshing afterwards proves Home still answers and rescans.
                Ui.Get<Button>(home, "btnRefresh").PerformClick();
                Assert.Equal("List of Backups found in your PC", Ui.Get<Label>(home, "lblTitle").Text);
                home.Close();
            });
        }

        [Fact]
        public void DownloadExcel_NotPurchased_OffersBuyNowAndUnlocksNothing()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                GlobalVariables.IsPurchasedVersion = false;
                UserRegistration registration = null;
                string buttonText = null;
                // UserRegistration comes up over the page and goes to the second callback.
                Open(Ui.Anna, page => Ui.Get<Button>(page, "btndwnloadExcel").PerformClick(), f =>
                {
                    registration = f as UserRegistration;
                    buttonText = registration.BtnText;
                    Ui.Get<Button>(f, "btnRegister").PerformClick();
                });
                Assert.Equal("Buy Now", buttonText);
                // Pressing the button closes the dialog whatever Process.Start does.
                Assert.False(registration.Visible);
                Assert.False(GlobalVariables.IsPurchasedVersion);
            });
        }

        [Fact]
        public void DownloadExcel_Purchased_RunsTheExportUpToTheInstallOfficeMessage()
        {
            Ui.Sta(() =>
            {
                AnnaBackups();
                ProgressBar bar = null;
                try
                {
                    Open(Ui.Anna, page =>
                    {
                        // Set once the page is up; finally resets it so later tests start
                        // unpurchased.
                        GlobalVariables.IsPurchasedVersion = true;
                        bar = Ui.Get<ProgressBar>(page, "prgbCreateExcel");
                        Ui.Get<Button>(page, "btndwnloadExcel").PerformClick();
                        // Pumps messages until a dialog with this title has been seen, for up to
                        // 20 seconds.
                        Ui.WaitFor("Install MS Office");
                    });
                }
                finally { GlobalVariables.IsPurchasedVersion = false; }
                Assert.Contains(Ui.Seen, f => f.Text == "Install MS Office");
                // After that message, the progress bar is expected to be hidden and reset to 0.
                Assert.False(bar.Visible);
                Assert.Equal(0, bar.Value);
            });
        }

        [Fact]
        public void Open_ShortIdDevice_ListsOnlyTheBackupsWithMessages()
        {
            Ui.Sta(() =>
            {
                string root = Ui.NewBackUpPath();
                // Ui.Dan is a 25-character id; this backup has one message.
                Ui.Sms67(Ui.Device(Ui.Dan, "Dan iPhone", "2021-06-01T09:00:00Z", Ui.Dan), new object[] { "+15559998888", 0, "Dan's message", 0 });
                // Backups with no messages and with a blank sms.db, and another device's unreadable
                // info file.
                Ui.Sms67(Ui.Device(Ui.Dan + "-empty", "Dan iPhone", "2021-05-01T09:00:00Z", Ui.Dan));
                File.WriteAllText(Path.Combine(Ui.Device(Ui.Dan + "-blank", "Dan iPhone", "2021-04-01T09:00:00Z", Ui.Dan), "3d0d7e5fb2ce288813306e4d4636395e047a3d28"), "");
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(root, Ui.Carl)).FullName, "Info.plist"), "<plist><dict><key>Device Name</key>");
                Open(Ui.Dan, page =>
                {
                    // Neither the backup with empty tables nor the blank file adds an item, and
                    // the broken info file stops nothing.
                    Assert.Single(Ui.Get<ComboBox>(page, "cmbbackupdateslist").Items);
                    Assert.Equal(new[] { "Dan's message" }, Messages(page));
                });
            });
        }

        [Theory]
        [InlineData(true, new[] { "WARNING!!" })]
        [InlineData(false, new[] { "No Backup", "iPhone SMS BackUp/Extractor " })]
        public void UnreadableBackups_Warn(bool encrypted, string[] titles)
        {
            Ui.Sta(() =>
            {
                Ui.NewBackUpPath();
                string dir = Ui.Device(Ui.Carl, "Carl iPad", "2014-03-03T08:00:00Z", Ui.Carl);
                if (encrypted)
                    File.WriteAllText(Path.Combine(dir, "3d0d7e5fb2ce288813306e4d4636395e047a3d28"), new string('x', 2048));
                var seen = Open(Ui.Carl, page => { });
                // seen holds every modal form met, in order, so the titles must match exactly,
                // trailing space included.
                Assert.Equal(titles, seen.Select(f => f.Text));
            });
        }

        [Fact]
        public void ContactNamesAndDates()
        {
            string zone = Environment.GetEnvironmentVariable("TZ");
            // ClearCachedData makes TimeZoneInfo.Local read TZ again; both are restored in
            // finally.
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Ui.Sta(() =>
                {
                    AnnaBackups();
                    Open(Ui.Anna, page =>
                    {
                        Choose(page, true);
                        // First and last, first and last again, short address, only last, only
                        // first, no matching contact.
                        Assert.Equal(new[] { "Bob Smith", "Bob Smith", "12345", "Jones", "Ann", "+12025550199" }, Ui.Column(Grid(page), "Address"));
                        var origin = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // Dates of 0 to 18000 seconds are hours 0 to 5 past origin, expected in
                        // local time.
                        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }.Select(h => origin.AddHours(h).ToLocalTime()), Ui.Column(Grid(page), "Date").Select(d => DateTime.Parse(d)));
                        // Pins the offset: second 0, midnight UTC, shows as 05:30 in a zone five
                        // and a half hours ahead.
                        Assert.Equal(new DateTime(2001, 1, 1, 5, 30, 0), DateTime.Parse(Ui.Column(Grid(page), "Date")[0]));
                    });
                });
            }
            finally
            {
                // Restored even when an assertion fails, and the cache is cleared again so later
                // tests use the old zone.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
