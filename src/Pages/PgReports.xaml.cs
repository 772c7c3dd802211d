using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Pages
{
    /// <summary>
    /// Interaction logic for PgReports.xaml
    /// </summary>
    public partial class PgReports : Page
    {
        public PgReports()
        {
            InitializeComponent();
        }

        private void BtnRepDetails_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepDetails frm = new Forms.FrmRepDetails();
            frm.ShowDialog();
        }

        private void BtnRepByUsers_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepByUsers frm = new Forms.FrmRepByUsers();
            frm.ShowDialog();
        }

        private void BtnRepByProduct_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepByProduct frm = new Forms.FrmRepByProduct();
            frm.ShowDialog();
        }

        private void BtnRepByDate_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepByDate frm = new Forms.FrmRepByDate();
            frm.ShowDialog();
        }

        private void BtnRepByWeeks_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepByWeeks frm = new Forms.FrmRepByWeeks();
            frm.ShowDialog();
        }

        private void BtnRepByMonths_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmRepByMonths frm = new Forms.FrmRepByMonths();
            frm.ShowDialog();
        }
    }
}
