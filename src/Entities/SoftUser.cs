/*
 * Holds one user's id, name, password and role string.
 */
namespace BarcodeTracker.Entities
{
    public class SoftUser
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserPass { get; set; }
        public string Role { get; set; }
    }
}
