/*
 * Holds one print record: a MaterialId, plain int counts of copies and bad copies, and audit
 * fields in which only the update pair is nullable.
 */
using System;

namespace BarcodeTracker.Entities
{
    public class PrintedCopy
    {
        public int PrintId { get; set; }
        public int MaterialId { get; set; }
        public int NoOfCopies { get; set; }
        public int BadCopies { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDt { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTime? UpdatedDt { get; set; }
    }
}
