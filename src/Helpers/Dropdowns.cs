/*
 * Builds an id-to-name map of every meeting from MeetingBus.GetAll, keyed by MeetingId.
 * Dictionary.Add throws ArgumentException if two meetings share an id.
 */
using System.Collections.Generic;

namespace BarcodeTracker.Helpers
{
    public class Dropdowns
    {
        public static Dictionary<int, string> Meetings()
        {
            Bus.MeetingBus aBus = new Bus.MeetingBus();
            Dictionary<int, string> resDict = new Dictionary<int, string>();

            var data = aBus.GetAll();

            foreach(var o in data)
            {
                resDict.Add(o.MeetingId, o.Name);
            }

            return resDict;
        }
    }
}
