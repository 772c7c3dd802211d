/*
 * Shows three identical barcode labels for the material whose id is in
 * GlobalParams.SelectedMaterialId, prints them and keeps a print history. The constructor fills
 * the header fields and calls Preview. A print click checks the copy count, sends Print_Area to
 * the printer scaled to the page, then records a PrintedCopy row and keeps its id in
 * GlobalParams.LastPrintedCopyId. The bad-stamp button later writes a bad-label count onto the
 * history row with the highest id.
 */
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using BarcodeTracker.LiteBus;
using System;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmCodePrint.xaml
    /// </summary>
    public partial class FrmCodePrint : Window
    {
        MaterialLiteBus bus;
        PrintedCopyLiteBus copyBus;
        public FrmCodePrint()
        {
            // The style keyed by the Window type is applied by hand because WPF does not apply an
            // implicit style to subclasses such as this window.
            this.Style = (Style)this.FindResource(typeof(Window));
            InitializeComponent();
            bus = new MaterialLiteBus();
            copyBus = new PrintedCopyLiteBus();

            // GlobalParams.SelectedMaterialId must name an existing material before this window
            // opens, since the result is used directly.
            Material mater = bus.GetSingleId(GlobalParams.SelectedMaterialId);
            LblCode.Text = mater.MaterialCode;
            LblName.Text = mater.MaterialName;
            LblUnit.Text = mater.Unit;
            Preview();
        }

        // preview the barcode
        void Preview()
        {
            // The three label copies are filled alike, so one printed page carries three identical
            // labels showing the upper-cased name and the code as barcode text.
            Material mater = bus.GetSingleId(GlobalParams.SelectedMaterialId);
            string name = mater.MaterialName.ToUpper();
            Name1.Text = name;
            Name2.Text = name;
            Name3.Text = name;

            ImgBarcode1.Text = mater.MaterialCode;
            ImgBarcode2.Text = mater.MaterialCode;
            ImgBarcode3.Text = mater.MaterialCode;
            ImgBarcode1.ShowChecksum = false;
            ImgBarcode2.ShowChecksum = false;
            ImgBarcode3.ShowChecksum = false;
            // The timestamp is taken once so all three labels match; the format is day first, with
            // a 24-hour hour that has no leading zero.
            string dt = DateTime.Now.ToString("dd/MM/yyyy H:mm:ss");
            Code1.Text = dt;
            Code2.Text = dt;
            Code3.Text = dt;
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The text-input filter does not see pasted text, so the count is checked here; an
            // empty box still counts as one copy.
            string number = TxtNumber.Text.Trim();
            // For example, "3" passes, while "0", "-2" or "abc" shows the message, and nothing is
            // printed or recorded.
            if (number != "" && !(int.TryParse(number, out int copies) && copies > 0))
            {
                MessageBox.Show("Bạn cần nhập số bản in hợp lệ");
                return;
            }
            // Print runs before the history insert, and both read TxtNumber again, so
            // Convert.ToInt32 relies on the check above to succeed.
            Print(Print_Area);
            InsertPrintedCopy();
        }

        // validation for textbox txtnumber
        private void TxtNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A keystroke whose text holds any non-digit is rejected, so typed letters and minus
            // signs never reach the box.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        // insert printed copy for history
        void InsertPrintedCopy()
        {
            int num = 0; 
            string Number = TxtNumber.Text.Trim();
            if(Number=="")
            {
                num = 1;
            }
            else
            {
                num = Convert.ToInt32(Number);
            }

            // Each printed page holds three labels, so the stored count is pages times three: 4
            // copies are recorded as 12.
            PrintedCopy printed = new PrintedCopy
            {
                MaterialId = GlobalParams.SelectedMaterialId,
                NoOfCopies = num*3,
                CreatedBy = GlobalParams.CurrentUserId,
                CreatedDt = DateTime.Now,
                UpdatedBy = null,
                UpdatedDt = null,
                PrintId = 0,
                BadCopies = 0
                
            };
            // The returned id is kept globally so later steps can find this print record.
            GlobalParams.LastPrintedCopyId = copyBus.InsertReturnId(printed);
        }

        //method for print barcode
        private void Print(Visual v)
        {
            // Only a FrameworkElement has the size and layout transform this scaling needs; any
            // other visual is ignored without a message.
            FrameworkElement el = v as FrameworkElement;
            if (el == null) return;

            // The dialog is never shown, so its default print queue and ticket are used as they
            // are.
            PrintDialog dlg = new PrintDialog();
            // The on-screen transform is saved so the window's layout can be put back after
            // printing.
            Transform savedTransform = el.LayoutTransform;

            PrintCapabilities cap = dlg.PrintQueue.GetPrintCapabilities(dlg.PrintTicket);

            // The smaller ratio is used so the whole area fits while its aspect is kept: a 350x250
            // element on a 700x1000 printable area gets min(2, 4) = 2.
            double scale = Math.Min(cap.PageImageableArea.ExtentWidth / el.ActualWidth,
                              cap.PageImageableArea.ExtentHeight / el.ActualHeight);
            el.LayoutTransform = new ScaleTransform(scale, scale);

            Size sz = new Size(cap.PageImageableArea.ExtentWidth, cap.PageImageableArea.ExtentHeight);
            // Measure and Arrange lay the scaled element out at the printable origin, so the
            // printed visual follows the page and not the window.
            el.Measure(sz);
            el.Arrange(new Rect(new Point(cap.PageImageableArea.OriginWidth, cap.PageImageableArea.OriginHeight), sz));
            int num = 0;
            string Number = TxtNumber.Text.Trim();
            if (Number == "")
            {
                num = 1;
            }
            else
            {
                num = Convert.ToInt32(Number);
            }
            // The printer makes the copies through the ticket, rather than the visual being sent
            // once per copy.
            dlg.PrintTicket.CopyCount = num;
            dlg.PrintVisual(v, "Print Barcode");

            el.LayoutTransform = savedTransform;
        }

        // add number of bad stam to database
        private void BtnSaveBadStamp_Click(object sender, RoutedEventArgs e)
        {

            // The row updated is the one with the highest id in the store, fetched before the
            // input is checked, and not necessarily the id this window inserted.
            GlobalParams.LastPrintedCopyId = copyBus.GetMaxId();
            PrintedCopy printed = copyBus.GetSingleId(GlobalParams.LastPrintedCopyId);
            string BadNum = TxtBadNumber.Text.Trim();
            // Non-numeric input only shows a message and leaves the row unchanged.
            if (!int.TryParse(BadNum, out int badCopies))
            {
                MessageBox.Show("Bạn cần nhập số để lưu");
            }
            else
            {
                printed.BadCopies = badCopies;
                printed.UpdatedBy = GlobalParams.CurrentUserId;
                printed.UpdatedDt = DateTime.Now;
                copyBus.Update(printed);
                MessageBox.Show("Lưu thành công số tem hỏng");
            }

        }
    }
}
