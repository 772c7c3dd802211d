/*
 * Holds one pharma entry tied to a meeting through MeetingId. It carries barcode, code, name,
 * province text and MedRep fields, with IsCheckedin recording whether the entry has checked in.
 */
namespace BarcodeTracker.Entities
{
    public class Pharma
    {
        public int PharmaId { get; set; }
        public int MeetingId { get; set; }
        public string OrdinalNo { get; set; }
        public string MedRepCode { get; set; }
        public string PharmaBarCode { get; set; }
        public string PharmaCode { get; set; }
        public string PharmaName { get; set; }
        public string Province { get; set; }
        public string MedRepName { get; set; }
        public bool IsCheckedin { get; set; }
        public string Note { get; set; }
    }
}
