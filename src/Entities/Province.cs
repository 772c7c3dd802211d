/*
 * Pairs a province id with its name.
 */
namespace BarcodeTracker.Entities
{
    public class Province
    {
        public int ProvinceId { get; set; }
        public string ProvinceName { get; set; }
    }
}
