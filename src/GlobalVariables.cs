using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace SMS_Export
{
    /// <summary>
    /// State shared by Home and BackUpsPage: the backup folders found, the chosen device, the
    /// message tables and the queries that read a backup's contacts and messages.
    /// </summary>
    public static class GlobalVariables
    {
        public static bool IsConnectedToInternet;
        public static bool IsPurchasedVersion;
        public static string AppVersion;
        public static string MACID = string.Empty;
        public static string SelectedDevice = "";
        public static List<string> BackUpFolders = new List<string>();
        public static List<BackUpDeviceInfo> BackupDevList = new List<BackUpDeviceInfo>();
        public static List<BackUpFileInfo> BackUpDevFilesList = new List<BackUpFileInfo>();
        // Where iTunes keeps device backups, one folder per device id.
        public static string BackUpPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Apple Computer\\MobileSync\\Backup";
        // Appended to a backup folder as they stand, so each starts with its own backslash.
        public static string InfoFile = "\\Info.plist";
        // The backup's sms.db.
        public static string BackUpFileName = "\\3d0d7e5fb2ce288813306e4d4636395e047a3d28";
        // The backup's AddressBook.sqlitedb.
        public static string ContactsFileName = "\\31bb7ba8914766d4ba40d6dfb6113c8b614be442";
        public static DataTable Dt;
        public static DataTable ClonedDt;
        public static SQLiteConnection conn;
        public static SQLiteCommand cmd;
        public static SQLiteDataReader reader;
        // Columns by position: first name, last name, number (property 3 is a phone number).
        public static string ContactsQuery = "SELECT ABPerson.First, ABPerson.Last, ABMultiValue.value FROM ABPerson, ABMultiValue WHERE ABMultiValue.record_id = ABPerson.ROWID AND ABMultiValue.property = 3";
        // iOS 6 and 7: is_from_me is 0 received, 1 sent.
        public static string IOS67 = "SELECT message.ROWID, handle.id AS address, message.date, message.text, message.is_from_me AS flags FROM message, handle WHERE message.handle_id = handle.ROWID";
        // iOS 5 has no handle table: flags is 2 received, 3 sent.
        public static string IOS5 = "SELECT ROWID, address, date, text, flags FROM message";
    }
}
