/*
 * Runs the check-in window, where a user picks a meeting and then scans barcodes to mark records
 * as checked in, with two grids showing who has and has not checked in. The static
 * GlobalParams.SelectedMeeting and GlobalParams.SelectedPharma hold the shared state. A meeting
 * must be chosen before scanning, searching or exporting. A successful scan in this window must
 * come before a note can be saved. Each scan or note save re-queries both lists, so the grids and
 * their count labels stay in step with the stored check-in flags.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using Microsoft.Win32;
using ClosedXML.Excel;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmCheckIn.xaml
    /// </summary>
    public partial class FrmCheckIn : Window
    {
        /// <summary>
        /// Data access for check-in lookups, updates, searches and export tables, shared by every
        /// handler in this window.
        /// </summary>
        private PharmaBus pharmaBus;
        public FrmCheckIn()
        {
            InitializeComponent();
            this.Style = (Style)FindResource(typeof(Window));
            // A meeting or guest chosen in an earlier window does not carry over into this one.
            GlobalParams.SelectedMeeting = 0;
            GlobalParams.SelectedPharma = 0;
            // The combo is filled before the selection handler is attached below.
            LoadCombo();
            CbMeetings.SelectionChanged += CbMeetings_SelectionChanged;
            pharmaBus = new PharmaBus();
            CbMeetings.Focus();
        }

        private void CbMeetings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo's SelectedValue must hold the meeting id as a boxed int for this cast to
            // succeed.
            int meetingId = (int)CbMeetings.SelectedValue;
            GlobalParams.SelectedMeeting = meetingId;
            BindDgChecked();
            BindDgUnChecked();
            TxtBarCode.Focus();
        }

        private void TxtBarCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            var barCode = TxtBarCode.Text;
            // TextChanged fires once per typed or scanned character, so the lookup runs only when
            // the text reaches exactly 13 characters. Clearing the box afterwards fires the event
            // again with length 0, which does nothing.
            if (barCode.Length == 13)
            {
                if (GlobalParams.SelectedMeeting > 0)
                {
                    // The barcode is looked up only within the selected meeting.
                    var item = pharmaBus.GetByBarcode(GlobalParams.SelectedMeeting, barCode);

                    // A null result, or an id of zero or less, counts as not found.
                    if (item != null && item.PharmaId > 0)
                    {
                        TbMedRep.Text = "Nhà thuốc: " + item.PharmaName;
                        // The flag is set before both grids are rebound, so the scanned record
                        // moves from the unchecked list to the checked list.
                        pharmaBus.UpdateChecking(true, item.PharmaId);
                        BindDgChecked();
                        BindDgUnChecked();
                        TxtBarCode.Text = string.Empty;
                        TxtBarCode.Focus();
                        // Remembers the last scanned record, which BtnUpdate_Click uses as the
                        // target for its note.
                        GlobalParams.SelectedPharma = item.PharmaId;
                    }
                    else
                    {
                        MessageBox.Show("Mã Barcode nhà thuốc không tồn tại", "Thông báo!");
                        // Clearing is required: if the text were left, the next character would
                        // make it 14 long and no later scan would ever hit the length-13 check.
                        TxtBarCode.Text = string.Empty;
                    }
                }
                else
                {
                    MessageBox.Show("Bạn cần chọn Hội nghị để thao tác!", "Thông báo");
                    TxtBarCode.Text = string.Empty;
                    CbMeetings.Focus();
                }
            }
        }

        private void LoadCombo()
        {
            var dropDown = Dropdowns.Meetings();
            CbMeetings.ItemsSource = dropDown;
        }

        private void BindDgChecked()
        {
            // With no meeting selected, the grid and label keep whatever they showed before.
            if (HasMeeting())
            {
                var meeting = GlobalParams.SelectedMeeting;
                var list = pharmaBus.GetByCheckin(meeting, true);
                DgChecked.ItemsSource = list;
                // Count() enumerates the returned sequence to fill the label.
                LblCheckedIn.Text = "Số khách đã check in: " + list.Count().ToString();
            }
        }

        private void BindDgUnChecked()
        {
            if (HasMeeting())
            {
                var inMeeting = GlobalParams.SelectedMeeting;
                var list = pharmaBus.GetByCheckin(inMeeting, false);
                DgUnChecked.ItemsSource = list;
                LblUnChecked.Text = "Số khách chưa check in: " + list.Count().ToString();
            }
        }

        /// <summary>
        /// True only when SelectedMeeting is positive; the constructor resets it to 0.
        /// </summary>
        private bool HasMeeting()
        {
            bool hasMeeting = false;
            if (GlobalParams.SelectedMeeting > 0)
            {
                hasMeeting = true;
            }
            else
            {
                hasMeeting = false;
            }
            return hasMeeting;
        }

        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // SelectedPharma is nonzero only after a successful scan in this window.
            if(GlobalParams.SelectedPharma > 0)
            {
                try
                {
                    // The note goes to the last scanned record. SelectedPharma is not reset after
                    // a save, so pressing Update again writes to the same record.
                    pharmaBus.UpdateNote(TxtNote.Text, GlobalParams.SelectedPharma);

                    BindDgChecked();
                    BindDgUnChecked();

                    TxtNote.Text = string.Empty;
                    TxtBarCode.Focus();
                    MessageBox.Show("Cập nhật thành công");
                }catch(Exception ex)
                {
                    // Shows the full exception text, including the stack trace.
                    MessageBox.Show("Lỗi dữ liệu \r\n " + ex.ToString());
                }
            }
            else
            {
                MessageBox.Show("Bạn cần chọn dữ liệu để thao tác \r\n ");
            }
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            var win = new FrmCustomers();
            // The customer window opens without blocking, and this window's grids are not rebound
            // when it closes.
            win.Show();
        }

        private void BtnExportChecked_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedMeeting > 0)
            {
                try
                {
                    var meeting = GlobalParams.SelectedMeeting;
                    // The table is queried before the dialog opens, so the query still runs if the
                    // user cancels.
                    var table = pharmaBus.GetCheckedInTableByMeeting(meeting);
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = "Lưu tập tin excel";
                    saveFileDialog.DefaultExt = "xlsx";
                    saveFileDialog.Filter = "Workbook |*.xlsx";
                    // ShowDialog returns a nullable bool, and only an explicit true leads to
                    // writing the file.
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        using (XLWorkbook wb = new XLWorkbook())
                        {
                            // ClosedXML writes the table into a sheet named Sheet1. The using
                            // block disposes the workbook after SaveAs.
                            wb.AddWorksheet(table, "Sheet1");
                            wb.SaveAs(saveFileDialog.FileName);
                            MessageBox.Show("Đã xuất ra excel thành công", "Thông báo");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure from the query, the dialog or the save is caught here and shown.
                    MessageBox.Show("Lỗi không xác định: \r\n" + ex?.ToString(), "Thông báo");
                }
            }
            else
            {
                MessageBox.Show(this, "Bạn cần chọn Hội nghị để thao tác! ", "Thông báo");
            }
        }

        private void BtnExportUnchecked_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedMeeting > 0)
            {
                try
                {
                    var meeting = GlobalParams.SelectedMeeting;
                    // Same flow as the checked-in export, but it uses the not-checked-in table.
                    var table = pharmaBus.GetUnCheckedInTableByMeeting(meeting);
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = "Lưu tập tin excel";
                    saveFileDialog.DefaultExt = "xlsx";
                    saveFileDialog.Filter = "Workbook |*.xlsx";
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        using (XLWorkbook wb = new XLWorkbook())
                        {
                            wb.AddWorksheet(table, "Sheet1");
                            wb.SaveAs(saveFileDialog.FileName);
                            MessageBox.Show("Đã xuất ra excel thành công", "Thông báo");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Lỗi không xác định: \r\n" + ex?.ToString(), "Thông báo");
                }
            }
            else
            {
                MessageBox.Show(this, "Bạn cần chọn Hội nghị để thao tác! ", "Thông báo");
            }
        }

        /// <summary>
        /// Search only replaces the checked-in grid. The count label is not updated, and an empty
        /// result leaves the grid unchanged.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            if(GlobalParams.SelectedMeeting > 0)
            {
                var meeting = GlobalParams.SelectedMeeting;
                // The keyword is trimmed before the search; an empty keyword is still passed
                // through.
                var keyWord = TxtKeyWord.Text.Trim();
                var list = pharmaBus.SearchCheckedIn(meeting, keyWord);

                if (list != null && list.Count() > 0)
                {
                    DgChecked.ItemsSource = list;
                    MessageBox.Show("Tìm thấy " + list.Count().ToString() + " bản ghi" );
                }
                else
                {
                    MessageBox.Show("Nội dung bạn tìm không có", "Thông báo!");
                }
            }
            else
            {
                MessageBox.Show("Bạn cần chọn Hội nghị để thao tác!", "Thông báo");
                CbMeetings.Focus();
            }
        }
    }
}
