/*
 * Lists the machine's disk drives through the WMI class Win32_DiskDrive and copies four properties
 * of each drive into a new HardDrive. GetAll uses no instance state, so any HardDrive object can
 * call it. The searcher and the result collection are disposed when the method returns.
 */
using System.Collections.Generic;
using System.Management;
using System.Security.Principal;


namespace BarcodeTracker.Helpers
{
    public class HardDrive
    {
        public string Model { get; set; }
        public string InterfaceType { get; set; }
        public string Caption { get; set; }
        public string SerialNo { get; set; }

        public List<HardDrive> GetAll()
        {
            using ManagementObjectSearcher driveQuery = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            using ManagementObjectCollection drives = driveQuery.Get();
            List<HardDrive> lstDriveInfo = new List<HardDrive>();

            // Each record yields one entry in the order WMI returns them, and a query that finds
            // no drives gives an empty list.
            foreach (ManagementObject record in drives)
            {
                HardDrive hd = new HardDrive();
                // A drive that reports no value for one of these properties gets null there.
                hd.Model = record["Model"]?.ToString();
                hd.InterfaceType = record["InterfaceType"]?.ToString();
                hd.Caption = record["Caption"]?.ToString();
                hd.SerialNo = record.GetPropertyValue("SerialNumber")?.ToString();
                lstDriveInfo.Add(hd);
            }

            return lstDriveInfo;
        }
    }
}
