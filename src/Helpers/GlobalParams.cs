/*
 * Holds static state shared by the whole process, such as the current user, role, selected ids and
 * the last error message set by DbUtils.CheckMySqlCon. The ints read 0 until set. DefaultDb alone
 * is an instance field.
 */
namespace BarcodeTracker.Helpers
{
    public class GlobalParams
    {
        public string DefaultDb = "SQLite";
        public static int SelectedUserId { get; set; }
        public static int CurrentUserId { get; set; }
        public static string UserRole { get; set; }
        public static string ErrorMessage { get; set; }

        public static int SelectedMeeting { get; set; }
        public static int SelectedPharma { get; set; }
        public static int SelectedMaterialId { get; set; }
        public static int LastPrintedCopyId { get; set; }

    }
}
