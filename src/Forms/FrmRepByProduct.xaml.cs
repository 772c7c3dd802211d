/*
 * Shows a grid grouped by material from PrintedCopyViewLiteBus, first unfiltered and then limited
 * by the chosen date range.
 */
using BarcodeTracker.LiteBus;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmRepByProduct.xaml
    /// </summary>
    public partial class FrmRepByProduct : Window
    {
        private PrintedCopyViewLiteBus bus;
        public FrmRepByProduct()
        {
            InitializeComponent();
            bus = new PrintedCopyViewLiteBus();
            LoadGv();
        }

        private void LoadGv()
        {
            var list = bus.GetByMaterials();
            Gv.ItemsSource = list;
        }

        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime turns an unpicked (null) date into DateTime.MinValue, so a blank
            // date is sent as that value.
            var fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            var toDate = Convert.ToDateTime(TxtToDate.SelectedDate);
            var list = bus.MaterialsFilter(fromDate, toDate);
            Gv.ItemsSource = list;
        }
    }
}
