namespace CheckIn
{
    /// <summary>
    /// Declares no members, so all of its behaviour comes from System.Windows.Application.
    /// </summary>
    public class App : System.Windows.Application
    {
    }
}
