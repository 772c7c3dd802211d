/*
 * Holds one material record with audit fields. UpdatedBy and UpdatedDt are nullable, unlike
 * CreatedBy and CreatedDt, so a record that was never updated can leave them empty.
 */
using System;

namespace BarcodeTracker.Entities
{
    public class Material
    {
        public int MaterialId { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }
        public string Unit { get; set; }
        public bool IsDeleted { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDt { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTime? UpdatedDt { get; set; }
    }

}
