/*
 * Shows print totals grouped by day and material in a grid. It first lists every record, then,
 * when the filter button is pressed, only the records inside the chosen date range.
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
    /// Interaction logic for FrmRepByDate.xaml
    /// </summary>
    public partial class FrmRepByDate
    {
        private PrintedCopyViewLiteBus bus;

        public FrmRepByDate()
        {
            // Must run before LoadGv, because InitializeComponent creates Gv, which LoadGv fills.
            InitializeComponent();
            bus = new PrintedCopyViewLiteBus();
            // Fills the grid with the unfiltered report as soon as the window is built.
            LoadGv();
        }

        private void LoadGv()
        {
            var rep = bus.RepByDate();
            Gv.ItemsSource = rep;
        }

        private void BtnFilter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If a picker is left empty and its value reaches Convert as null, the result is
            // DateTime.MinValue.
            DateTime fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            DateTime toDate = Convert.ToDateTime(TxtToDate.SelectedDate);
            var rep = bus.DateFilter(fromDate,toDate);
            Gv.ItemsSource = rep;
        }
    }
}
