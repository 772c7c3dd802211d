/*
 * Manages the pharmacy customers of a meeting through a list of meetings, a grid of the selected
 * meeting's pharmacies and a form for adding, editing and deleting them, with Excel import and
 * export. The selection state lives in GlobalParams. Clicking a meeting sets SelectedMeeting and
 * reloads the grid through BindDg, and double-clicking a grid row copies it into the form and sets
 * SelectedPharma. Add, edit and delete read the form and these two ids, call PharmaBus, then
 * rebind the grid. Export writes the meeting's table to an .xlsx file chosen by the user.
 */
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using ClosedXML.Excel;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmCustomers.xaml
    /// </summary>
    public partial class FrmCustomers : Window
    {
        private ProvinceBus proBus;
        private PharmaBus pharmaBus;
        public FrmCustomers()
        {
            InitializeComponent();
            // The style keyed by the Window type is applied by hand because WPF implicit styles do
            // not reach subclasses.
            this.Style = (Style)this.FindResource(typeof(Window));
            // LoadMeetings creates its own MeetingBus, so it can run before pharmaBus exists;
            // BindDg needs pharmaBus and is reached only from later user events.
            LoadMeetings();
            pharmaBus = new PharmaBus();
            proBus = new ProvinceBus();
            var prov = proBus.GetAll();
            // The province box holds names only, so Pharma.Province stores the province name as
            // text.
            TxtProvince.ItemsSource = from x in prov select x.ProvinceName;
        }

        // load sessions
        private void LoadMeetings()
        {
            MeetingBus bus = new MeetingBus();
            IEnumerable<Meeting> meet = bus.GetAll();
            Lv.ItemsSource = meet;
        }

        // load datas to textbox
        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = (ListViewItem)sender;
            // Every list item's content is taken to be a Meeting, as bound in LoadMeetings.
            Meeting mee = (Meeting)item.Content;
            // The meeting id is kept globally so adding, exporting and BindDg all act on this
            // meeting.
            GlobalParams.SelectedMeeting = mee.MeetingId;
            TxtMeetingTitle.Text = mee.Name;
            // load dg
            BindDg();

        }

        // add pharma
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Required fields are checked before the meeting, so an empty form reports the missing
            // field even when no meeting is selected.
            if (IsEmpty()) return;
            // create one
            Pharma pharm = new Pharma();
            pharm.MeetingId = GlobalParams.SelectedMeeting;
            pharm.IsCheckedin = ChbIsCheckedIn.IsChecked.Value;
            pharm.OrdinalNo = TxtOrdiNo.Text.Trim();
            pharm.MedRepCode = TxtMedRepCode.Text.Trim();
            pharm.MedRepName = TxtMedRepName.Text.Trim();
            pharm.Note = TxtNote.Text.Trim();
            pharm.PharmaBarCode = TxtPharmaBarCode.Text.Trim();
            pharm.PharmaCode = TxtPharmaCode.Text.Trim();
            pharm.PharmaName = TxtPharmaName.Text.Trim();
            // Province is taken as selected or typed, without trimming.
            pharm.Province = TxtProvince.Text;
            pharm.PharmaId = 0;
            // A meeting id of 0 or less means none has been chosen, and nothing is inserted.
            if (GlobalParams.SelectedMeeting > 0)
            {
                try
                {
                    // insert customer to db
                    pharmaBus.Insert(pharm);
                    BindDg();
                    MessageBox.Show(this, "Thêm thành công: ", "Thông báo");
                }
                catch (Exception ex)
                {
                    // A failed insert or rebind shows the full exception text and leaves the form
                    // filled so the user can retry.
                    MessageBox.Show(this, "Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
                }
            }

            else
            {
                MessageBox.Show(this, "Bạn cần chọn Hội nghị để thao tác! ", "Thông báo");
            }
        }

        /// <summary>
        /// Returns true at the first empty required field, in form order, after showing that
        /// field's message and focusing it; OrdinalNo and Note are optional. For example, with both
        /// rep fields blank, only the code message appears.
        /// </summary>
        bool IsEmpty()
        {
            bool flag = false;
            if (TxtMedRepCode.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Mã TDV", "Thông báo");
                TxtMedRepCode.Focus();
                flag = true;
            }
            else if (TxtMedRepName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Tên TDV", "Thông báo");
                TxtMedRepName.Focus();
                flag = true;
            }
            else
          if (TxtPharmaBarCode.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Barcode nhà thuốc", "Thông báo");
                TxtPharmaBarCode.Focus();
                flag = true;
            }
            else if (TxtPharmaCode.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô mã nhà thuốc", "Thông báo");
                TxtPharmaCode.Focus();
                flag = true;
            }
            else if (TxtPharmaName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô tên nhà thuốc", "Thông báo");
                TxtPharmaName.Focus();
                flag = true;
            }
            else if (TxtProvince.Text == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô tỉnh", "Thông báo");
                TxtProvince.Focus();
                flag = true;
            }
            else
            {
                flag = false;
            }

            return flag;
        }

        // bind data to dg
        private void BindDg()
        {
            // With no selected meeting, the grid keeps whatever it showed before.
            if (GlobalParams.SelectedMeeting > 0)
            {
                IEnumerable<Pharma> pharmas = pharmaBus.GetByMeeting(GlobalParams.SelectedMeeting);

                Dg.ItemsSource = pharmas;
            }
        }

        // edit customer
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The row to edit is the one last double-clicked in the grid, while the meeting id
            // comes from the current meeting selection.
            if (GlobalParams.SelectedPharma > 0)
            {
                // create one
                Pharma pharm = new Pharma();
                // Only OrdinalNo is trimmed and IsEmpty is not run, so the other fields are saved
                // exactly as typed, blanks included.
                pharm.OrdinalNo = TxtOrdiNo.Text.Trim();
                pharm.MedRepCode = TxtMedRepCode.Text;
                pharm.MedRepName = TxtMedRepName.Text;
                pharm.Note = TxtNote.Text;
                pharm.PharmaBarCode = TxtPharmaBarCode.Text;
                pharm.PharmaCode = TxtPharmaCode.Text;
                pharm.PharmaName = TxtPharmaName.Text;
                pharm.Province = TxtProvince.Text;
                pharm.IsCheckedin = ChbIsCheckedIn.IsChecked.Value;
                pharm.PharmaId = GlobalParams.SelectedPharma;
                pharm.MeetingId = GlobalParams.SelectedMeeting;
                try
                {
                    // edit row info in db
                    pharmaBus.Update(pharm);
                    BindDg();
                    MessageBox.Show(this, "Sửa thành công: ", "Thông báo");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
                }
            }

            else
            {
                MessageBox.Show(this, "Bạn cần chọn khách hàng để thao tác: ", "Thông báo");
            }
        }

        // delete customer
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedPharma > 0)
            {
                try
                {
                    pharmaBus.Delete(GlobalParams.SelectedPharma);
                    BindDg();
                    MessageBox.Show(this, "Xóa thành công: ", "Thông báo");
                    // The id is cleared only after a successful delete, so edit and delete need a
                    // new grid selection; on failure the id stays set.
                    GlobalParams.SelectedPharma = 0;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
                }
            }
            else
            {
                MessageBox.Show(this, "Bạn cần chọn khách hàng để thao tác: ", "Thông báo");
            }
        }

        // drag data to textbox for edit
        private void Dg_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is null when the double-click lands outside a row, and then nothing is
            // copied.
            Pharma pharm = Dg.SelectedItem as Pharma;
            if (pharm == null) return;
            TxtOrdiNo.Text = pharm.OrdinalNo;
            TxtMedRepCode.Text = pharm.MedRepCode;
            TxtMedRepName.Text = pharm.MedRepName;
            TxtNote.Text = pharm.Note;
            TxtPharmaBarCode.Text = pharm.PharmaBarCode;
            TxtPharmaCode.Text = pharm.PharmaCode;
            TxtPharmaName.Text = pharm.PharmaName;
            TxtProvince.Text = pharm.Province;
            ChbIsCheckedIn.IsChecked = pharm.IsCheckedin;
            // Storing the id here is what enables edit and delete for this row.
            GlobalParams.SelectedPharma = pharm.PharmaId;
        }

        // import excel
        private void BtnExcelImport_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedMeeting > 0)
            {
                // The import window is modal, and the grid is not rebound when it closes.
                FrmExcelPharmaImport import = new FrmExcelPharmaImport();
                import.ShowDialog();
            }
            else
            {
                MessageBox.Show(this, "Bạn cần chọn Hội nghị để thao tác! ", "Thông báo");
            }
        }

        // export data to excel
        private void BtnExcelExport_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedMeeting > 0)
            {
                try
                {
                    // The meeting's table is read before the save dialog opens, so a cancelled
                    // dialog still runs the query, and a query failure lands in the catch below.
                    DataTable data = pharmaBus.GetTableByMeeting(GlobalParams.SelectedMeeting);
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = "Lưu tập tin excel";
                    saveFileDialog.DefaultExt = "xlsx";
                    saveFileDialog.Filter = "Workbook |*.xlsx";
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        using (XLWorkbook wb = new XLWorkbook())
                        {
                            // The DataTable goes into one new sheet with its column names as the
                            // header row; the using block disposes the workbook after saving.
                            wb.AddWorksheet(data, "Sheet1");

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
    }
}
