namespace CheckIn
{
    /// <summary>
    /// Declares no members; App.xaml gives the start window and the Window style that the windows
    /// look up, and the rest comes from System.Windows.Application.
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
