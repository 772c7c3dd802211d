/*
 * Shows print totals grouped by month number and material in a grid. It first lists every record,
 * then, when the filter button is pressed, only the records inside the chosen date range.
 */
using BarcodeTracker.LiteBus;
using BarcodeTracker.ViewModels;
using System;
using System.Printing;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Fixed.Model;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmRepByMonths.xaml
    /// </summary>
    public partial class FrmRepByMonths
    {
        private PrintedCopyViewLiteBus bus;

        public FrmRepByMonths()
        {
            // InitializeComponent creates Gv, so it has to run before LoadGv binds data to it.
            InitializeComponent();
            bus = new PrintedCopyViewLiteBus();
            // The grid starts with the report over all records.
            LoadGv();
        }

        private void LoadGv()
        {
            var rep = bus.RepByMonth();
            Gv.ItemsSource = rep;
        }

        private void BtnFilter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // An empty picker value that reaches Convert as null becomes DateTime.MinValue.
            DateTime fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            DateTime toDate = Convert.ToDateTime(TxtToDate.SelectedDate);
            var rep = bus.MonthFilter(fromDate,toDate);
            Gv.ItemsSource = rep;
        }
    }
}
