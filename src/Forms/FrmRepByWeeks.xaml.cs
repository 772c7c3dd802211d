/*
 * Shows the weekly report from PrintedCopyViewLiteBus, loaded in full at start and reloaded
 * through WeekFilter for the chosen dates.
 */
using BarcodeTracker.LiteBus;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmRepByWeeks.xaml
    /// </summary>
    public partial class FrmRepByWeeks : Window
    {
        private PrintedCopyViewLiteBus bus;
        public FrmRepByWeeks()
        {
            InitializeComponent();
            bus = new PrintedCopyViewLiteBus();
            LoadGv();
        }

        private void LoadGv()
        {
            var list = bus.RepByWeek();
            Gv.ItemsSource = list;
        }

        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            // Each null SelectedDate becomes DateTime.MinValue before both dates go to WeekFilter.
            var fromDate = Convert.ToDateTime(TxtFromDate.SelectedDate);
            var toDate = Convert.ToDateTime(TxtToDate.SelectedDate);

            var list = bus.WeekFilter(fromDate, toDate);
            Gv.ItemsSource = list;
        }
    }
}
