/*
 * Shows printed-copy data grouped by user, first unfiltered and then limited to a date range. The
 * bus is created before LoadGv needs it.
 */
using BarcodeTracker.LiteBus;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmRepByUsers.xaml
    /// </summary>
    public partial class FrmRepByUsers : Window
    {
        private PrintedCopyViewLiteBus bus;
        public FrmRepByUsers()
        {
            bus = new PrintedCopyViewLiteBus();
            InitializeComponent();
            LoadGv();
        }

        private void LoadGv()
        {
            var list = bus.GetByUser();
            Gv.ItemsSource = list;
        }

        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            // A blank date picker gives DateTime.MinValue here, because Convert.ToDateTime maps
            // null that way.
            var fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            var toDate = Convert.ToDateTime(TxtToDate.SelectedDate);
            var list = bus.UserFilters(fromDate, toDate);
            Gv.ItemsSource = list;
        }
    }
}
