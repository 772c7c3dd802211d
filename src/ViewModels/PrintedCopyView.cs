/*
 * Extends PrintedCopy with a material code, a material name and a user name, so they can be shown
 * next to the print record.
 */
using BarcodeTracker.Entities;

namespace BarcodeTracker.ViewModels
{
    public class PrintedCopyView : PrintedCopy
    {
        public string MaterialName { get; set; }
        public string MaterialCode { get; set; }
        public string UserName { get; set; }
    }
}
