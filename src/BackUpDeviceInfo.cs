namespace SMS_Export
{
    /// <summary>
    /// One backup folder as Home lists it. Home's grid binds these and sets its columns by index,
    /// so the order of the properties matters.
    /// </summary>
    public class BackUpDeviceInfo
    {
        public int ID { get; set; }
        public string DeviceName { get; set; }
        public string LastBackUpDate { get; set; }
        public string DevID { get; set; }
    }
}
