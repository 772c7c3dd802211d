/*
 * Lists every printed-copy detail row at start. The filter button reloads the grid with only the
 * rows in the picked date range.
 */
using BarcodeTracker.LiteBus;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmRepDetails.xaml
    /// </summary>
    public partial class FrmRepDetails : Window
    {
        private PrintedCopyViewLiteBus bus;
        public FrmRepDetails()
        {
            bus = new PrintedCopyViewLiteBus();
            InitializeComponent();
            loadGv();
        }

        private void loadGv()
        {
            var list = bus.GetAll();
            Gv.ItemsSource = list;
        }

        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            // An empty date picker gives DateTime.MinValue here, because Convert.ToDateTime maps a
            // null value that way.
            var fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            var toDate = Convert.ToDateTime(TxtToDate.SelectedDate);

            var list = bus.DetailsFilter(fromDate, toDate);
            Gv.ItemsSource = list;
        }
    }
}
