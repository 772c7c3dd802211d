using System.Reflection;
using System.Windows;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmAbout.xaml
    /// </summary>
    public partial class FrmAbout : Window
    {
        /// <summary>
        /// Shows the program's title and the version of its assembly.
        /// </summary>
        public FrmAbout()
        {
            InitializeComponent();
            this.Style = (Style)FindResource(typeof(Window));
            TxtVersion.Text = "Phiên bản: " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
