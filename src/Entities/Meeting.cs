/*
 * Holds one meeting's name, location and date. UpdatedDt is nullable, unlike CreatedDt, so it can
 * stay empty.
 */
using System;

namespace BarcodeTracker.Entities
{
    public class Meeting
    {
        public int MeetingId { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public DateTime MeetingDate { get; set; }
        public DateTime CreatedDt { get; set; }
        public DateTime? UpdatedDt { get; set; }
    }
}
