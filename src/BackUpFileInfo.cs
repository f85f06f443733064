using System.Data;

namespace SMS_Export
{
    /// <summary>
    /// One backup of the selected device with its messages, as BackUpsPage shows it.
    /// </summary>
    public class BackUpFileInfo
    {
        public int ID { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string BackUpDate { get; set; }
        public DataTable BackUpmsgTable { get; set; }
    }
}
