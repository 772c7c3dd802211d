/*
 * Holds one dbhost row: the MySQL server, database, credentials, port and character set, plus the
 * flag that marks the default row.
 */
namespace BarcodeTracker.Entities
{
    public class DbHost
    {
        public int HostId { get; set; }
        public string Server { get; set; }
        public string DbName { get; set; }
        public string DbUser { get; set; }
        public string DbUserPass { get; set; }
        public string DbPort { get; set; }
        public string CharSet { get; set; }
        public string Provider { get; set; }
        public bool IsDefault { get; set; }
    }
}
