using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SMS_Export.Tests
{
    /// <summary>
    /// Runs the forms as the program does, on a UI thread of their own, and writes backup folders
    /// the way iTunes lays them out, under a temporary BackUpPath.
    /// </summary>
    static class Ui
    {
        public const string Anna = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
        public const string Carl = "cccccccccccccccccccccccccccccccccccccccc";
        // Newer devices have 25-character ids.
        public const string Dan = "00008030-001A2D8A3E38802E";

        /// <summary>
        /// The one UI thread of all the tests, as the program has one: Mono's
        /// WindowsFormsSynchronizationContext posts to the thread that first used it.
        /// </summary>
        static readonly BlockingCollection<Action> work = StartUiThread();

        static BlockingCollection<Action> StartUiThread()
        {
            var queue = new BlockingCollection<Action>();
            var thread = new Thread(() => { foreach (Action a in queue.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>Runs body on the UI thread and rethrows what it throws.</summary>
        public static void Sta(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() => { try { body(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Runs act while a timer hands each modal form that comes on top to onDialog, then closes
        /// it if it is still shown. Returns the modal forms seen, in order.
        /// </summary>
        public static List<Form> Run(Action act, Action<Form> onDialog = null)
        {
            Seen = new List<Form>();
            Watch(act, onDialog, Seen);
            return Seen;
        }

        static void Watch(Action act, Action<Form> onDialog, List<Form> seen)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only the top dialog: one under it may still be in its Load.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f == null || seen.Contains(f)) return;
                seen.Add(f);
                // A timer does not tick again while its handler runs, so a new one answers the
                // dialogs that onDialog opens.
                Watch(() => onDialog?.Invoke(f), onDialog, seen);
                if (f.Visible) f.Close();
            };
            timer.Start();
            try { act(); } finally { timer.Dispose(); }
        }

        /// <summary>The modal forms seen by the latest Run.</summary>
        public static List<Form> Seen;

        /// <summary>Inside Run: waits, answering dialogs, until one with this title has been seen.</summary>
        public static void WaitFor(string title)
        {
            var seen = Seen;
            var end = DateTime.Now.AddSeconds(20);
            while (!seen.Any(f => f.Text == title) && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Home shown as Program starts it; the registration dialog is closed.</summary>
        public static Home ShowHome()
        {
            var home = new Home();
            Run(home.Show);
            return home;
        }

        /// <summary>Clicks the "Back Up" cell of a row of Home's grid, as a user does.</summary>
        public static List<Form> ClickBackUp(Home home, int row, Action<Form> onDialog = null)
        {
            var grid = Get<DataGridView>(home, "dtgridDeviceList");
            grid.CurrentCell = grid.Rows[row].Cells[4];
            var click = typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
            return Run(() => click.Invoke(grid, new object[] { new DataGridViewCellEventArgs(4, row) }), onDialog);
        }

        public static string[] Column(DataGridView grid, string name)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[name].Value)).ToArray();
        }

        public static string NewBackUpPath()
        {
            GlobalVariables.BackUpPath = Path.Combine(Path.GetTempPath(), "smsbackup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(GlobalVariables.BackUpPath);
            return GlobalVariables.BackUpPath;
        }

        public static string Device(string folder, string name, string date, string id)
        {
            string dir = Path.Combine(GlobalVariables.BackUpPath, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Info.plist"), "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\"><dict>" +
                "<key>Build Version</key><string>11D201</string><key>Device Name</key><string>" + name + "</string>" +
                "<key>Last Backup Date</key><date>" + date + "</date><key>Target Identifier</key><string>" + id + "</string></dict></plist>");
            return dir;
        }

        /// <summary>Runs the statements on a new SQLite file; each row's values are parameters.</summary>
        public static void Db(string file, string schema, string insert, params object[][] rows)
        {
            using (var conn = new SQLiteConnection("data source=" + file))
            {
                conn.Open();
                new SQLiteCommand(schema, conn).ExecuteNonQuery();
                foreach (object[] row in rows)
                {
                    var cmd = new SQLiteCommand(insert, conn);
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@p" + i, row[i]);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>iOS 6/7 sms.db: rows of address, seconds since 2001, text, is_from_me.</summary>
        public static void Sms67(string dir, params object[][] rows)
        {
            Db(Path.Combine(dir, "3d0d7e5fb2ce288813306e4d4636395e047a3d28"),
                "CREATE TABLE handle(ROWID INTEGER PRIMARY KEY, id TEXT); CREATE TABLE message(ROWID INTEGER PRIMARY KEY, handle_id INTEGER, date INTEGER, text TEXT, is_from_me INTEGER);",
                "INSERT INTO handle(id) VALUES(@p0); INSERT INTO message(handle_id, date, text, is_from_me) VALUES(last_insert_rowid(), @p1, @p2, @p3);", rows);
        }

        /// <summary>iOS 5 sms.db: rows of address, seconds since 2001, text, flags (2 in, 3 out).</summary>
        public static void Sms5(string dir, params object[][] rows)
        {
            Db(Path.Combine(dir, "3d0d7e5fb2ce288813306e4d4636395e047a3d28"),
                "CREATE TABLE message(ROWID INTEGER PRIMARY KEY, address TEXT, date INTEGER, text TEXT, flags INTEGER);",
                "INSERT INTO message(address, date, text, flags) VALUES(@p0, @p1, @p2, @p3);", rows);
        }

        /// <summary>AddressBook.sqlitedb: rows of first, last, phone number.</summary>
        public static void Contacts(string dir, params object[][] rows)
        {
            Db(Path.Combine(dir, "31bb7ba8914766d4ba40d6dfb6113c8b614be442"),
                "CREATE TABLE ABPerson(ROWID INTEGER PRIMARY KEY, First TEXT, Last TEXT); CREATE TABLE ABMultiValue(record_id INTEGER, property INTEGER, value TEXT);",
                "INSERT INTO ABPerson(First, Last) VALUES(@p0, @p1); INSERT INTO ABMultiValue VALUES(last_insert_rowid(), 3, @p2);", rows);
        }
    }
}
