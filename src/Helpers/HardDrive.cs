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

        /// <summary>
        /// Queries WMI for every disk drive; the list is empty when none are reported.
        /// </summary>
        public List<HardDrive> GetAll()
        {
            ManagementObjectSearcher driveQuery = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            List<HardDrive> lstDriveInfo = new List<HardDrive>();

            foreach (ManagementObject record in driveQuery.Get())
            {
                HardDrive hd = new HardDrive();
                // A null value in any of these four properties throws here, and no list is
                // returned at all.
                hd.Model = record["Model"].ToString();
                hd.InterfaceType = record["InterfaceType"].ToString();
                hd.Caption = record["Caption"].ToString();
                hd.SerialNo = record.GetPropertyValue("SerialNumber").ToString();
                lstDriveInfo.Add(hd);
            }

            return lstDriveInfo;
        }
    }
}
