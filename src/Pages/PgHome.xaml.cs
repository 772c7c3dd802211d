using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Pages
{
    /// <summary>
    /// Interaction logic for PgHome.xaml
    /// </summary>
    public partial class PgHome : Page
    {
        public PgHome()
        {
            InitializeComponent();
        }

        private void BtnCheckIn_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmCheckIn frmCheckIn = new Forms.FrmCheckIn();
            frmCheckIn.ShowDialog();
        }

        private void BtnMeetings_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmMeetings frmMeetings = new Forms.FrmMeetings();
            frmMeetings.ShowDialog();
        }

        private void BtnMyDbCon_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmMyDbCon frmMyDbCon = new Forms.FrmMyDbCon();
            frmMyDbCon.ShowDialog();
        }
    }
}
