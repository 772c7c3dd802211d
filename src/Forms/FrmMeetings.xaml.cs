/*
 * Lets the user add, edit and delete meetings in a grid-backed window, with all data access going
 * through MeetingBus. Double-clicking a row copies it into the input boxes and stores its id in
 * the static GlobalParams.SelectedMeeting. Edit and Delete act on that stored id rather than on
 * the grid's current selection, and reset it to 0 after success. Add and Edit first run IsEmpty,
 * and every successful change rebinds the grid from a fresh GetAll.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmMeetings.xaml
    /// </summary>
    public partial class FrmMeetings : Window
    {
        private MeetingBus meetingBus;

        public FrmMeetings()
        {
            InitializeComponent();
            // Applies the Window style looked up from resources under the Window type as its key.
            Style = (Style)FindResource(typeof(Window));

            meetingBus = new MeetingBus();

            BindDg();
        }



        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (IsEmpty()) return;

            // MeetingId 0 and a null UpdatedDt mark a new record. SelectedDate.Value cannot be
            // null here because IsEmpty returns true when no date is chosen.
            Meeting meeting = new Meeting()
            {
                Name = TxtMeeting.Text.Trim(),
                Location = TxtLocation.Text.Trim(),
                MeetingDate = DateBox.SelectedDate.Value,
                CreatedDt = DateTime.Now,
                UpdatedDt = null,
                MeetingId = 0
            };

            try
            {
                meetingBus.Insert(meeting);
                ClearInput();
                TxtMeeting.Focus();
                MessageBox.Show(this, "Thêm thành công: ", "Thông báo");
                BindDg();
            }
            catch (Exception ex)
            {
                // If Insert throws, ClearInput has not run yet, so the inputs stay as typed for a
                // retry. The full exception text is shown.
                MessageBox.Show(this, "Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
            }

        }

        private void BindDg()
        {
            var listMeetings = meetingBus.GetAll();
            Dg.ItemsSource = listMeetings;
        }

        private void ClearInput()
        {
            TxtMeeting.Text = string.Empty;
            TxtLocation.Text = string.Empty;
            DateBox.SelectedDate = null;
        }

        /// <summary>
        /// Checks the meeting name, then the location, then the date, and stops at the first empty
        /// one. It shows a message, moves focus to that field and returns true so the caller
        /// aborts. A text field that holds only whitespace counts as empty.
        /// </summary>
        private bool IsEmpty()
        {
            bool rc = false;

            if (TxtMeeting.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Hội nghị", "Thông báo");
                TxtMeeting.Focus();
                rc = true;
            }
            else if (TxtLocation.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Ngày", "Thông báo");
                TxtLocation.Focus();
                rc = true;
            }
            else if (DateBox.SelectedDate == null)
            {
                MessageBox.Show(this, "Bạn cần chọn ngày hội nghị"
                    , "Thông báo");
                DateBox.Focus();
                rc = true;
            }
            else
            {
                return false;
            }

            return rc;
        }
        /// <summary>
        /// Only a Meeting item in the selection is accepted. Its id is kept globally so a later
        /// Edit or Delete knows which record to change, even if the grid selection moves.
        /// </summary>
        private void Dg_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var selMeeting = Dg.SelectedItem as Meeting;
            if (selMeeting == null) return;
            TxtLocation.Text = selMeeting.Location;
            TxtMeeting.Text = selMeeting.Name;
            DateBox.SelectedDate = selMeeting.MeetingDate;
            GlobalParams.SelectedMeeting = selMeeting.MeetingId;

        }

        /// <summary>
        /// Requires filled inputs and a remembered id; an id of 0 means no row was picked.
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {

            if (IsEmpty()) return;

            if (GlobalParams.SelectedMeeting > 0)
            {
                // The stored record is reloaded so its original CreatedDt carries over into the
                // update, while UpdatedDt is stamped with the current time.
                var rsMeeting = meetingBus.GetSingleId(GlobalParams.SelectedMeeting);
                Meeting meeting = new Meeting()
                {
                    MeetingId = GlobalParams.SelectedMeeting,
                    Name = TxtMeeting.Text.Trim(),
                    Location = TxtLocation.Text.Trim(),
                    MeetingDate = DateBox.SelectedDate.Value,
                    CreatedDt = rsMeeting.CreatedDt,
                    UpdatedDt = DateTime.Now,
                };

                try
                {
                    meetingBus.Update(meeting);
                    ClearInput();
                    GlobalParams.SelectedMeeting = 0;
                    MessageBox.Show("Sửa thành công:  ", "Thông báo");
                    BindDg();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
                }

            }
            else
            {
                MessageBox.Show("Bạn cần chọn dòng dữ liệu để sửa ", "Thông báo");
            }
        }

        /// <summary>
        /// Delete does not call IsEmpty and only needs a remembered id. On success it clears the
        /// inputs and the id, so the deleted record cannot be targeted again.
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedMeeting > 0)
            {
                try
                {
                    meetingBus.Delete(GlobalParams.SelectedMeeting);
                    ClearInput();
                    GlobalParams.SelectedMeeting = 0;

                    BindDg();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Lỗi dữ liệu: \r\n" + ex.ToString(), "Thông báo");
                }
            }
            else
            {
                MessageBox.Show("Bạn cần chọn dòng dữ liệu để xóa ", "Thông báo");
            }

        }
    }
}
