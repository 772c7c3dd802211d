/*
 * Manages application users, adding, editing and deleting them in a grid-backed window through
 * SoftUserBus. A double-click stores the chosen user's id in the static
 * GlobalParams.SelectedUserId, which Edit and Delete then use and reset to 0 on success. Passwords
 * are stored only as hashes that PasswordStorage.CreateHash makes from the password box.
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
    /// Interaction logic for FrmUsers.xaml
    /// </summary>
    public partial class FrmUsers : Window
    {
        private SoftUserBus userBus;
        public FrmUsers()
        {
            InitializeComponent();
            Style = (Style)FindResource(typeof(Window));

            userBus = new SoftUserBus();
            BindDg();
        }



        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (IsEmpty()) return;

            // The trimmed name is checked against existing users first. A duplicate name shows a
            // message and nothing is inserted.
            if (userBus.IsExists(TxtUser.Text.Trim()))
            {
                MessageBox.Show(this, "Tên người dùng đã tồn tại trên hệ thống: " + TxtUser.Text.Trim(), "Thông báo");
            }
            else
            {
                SoftUser user = new SoftUser()
                {
                    UserName = TxtUser.Text.Trim(),
                    UserPass = PasswordStorage.CreateHash(PwPassword.Password),
                    Role = TxtRole.Text.Trim()
                };

                userBus.Insert(user);
                ClearInput();
                TxtUser.Focus();
                MessageBox.Show(this, "Thêm thành công: " + user.UserName, "Thông báo");
                BindDg();
            }
        }

        private void BindDg()
        {
            var listUsers = userBus.GetAll();
            DgUsers.ItemsSource = listUsers;
        }

        private void ClearInput()
        {
            TxtUser.Text = string.Empty;
            PwPassword.Password = string.Empty;
            TxtRole.Text = string.Empty;
        }

        /// <summary>
        /// Only the user name and password are required, so the role may be blank. The name is
        /// trimmed before the test but the password is not, so a password made only of spaces
        /// passes.
        /// </summary>
        private bool IsEmpty()
        {
            bool rc = false;

            if (TxtUser.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Người dùng", "Thông báo");
                TxtUser.Focus();
                rc = true;
            }
            else if (PwPassword.Password == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Mật khẩu", "Thông báo");
                PwPassword.Focus();
                rc = true;
            }
            else
            {
                return false;
            }

            return rc;
        }
        /// <summary>
        /// The password is not copied back from the row. The password box stays empty and must be
        /// typed again before Edit gets past IsEmpty.
        /// </summary>
        private void DgUsers_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var selUser = DgUsers.SelectedItem as SoftUser;
            if (selUser == null) return;
            TxtUser.Text = selUser.UserName;
            TxtRole.Text = selUser.Role;
            GlobalParams.SelectedUserId = selUser.UserId;

        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {

            if (IsEmpty()) return;

            if (GlobalParams.SelectedUserId > 0)
            {
                // Edit always writes a new hash of the typed password, so editing a user also
                // replaces their password.
                SoftUser user = new SoftUser()
                {
                    UserName = TxtUser.Text.Trim(),
                    UserPass = PasswordStorage.CreateHash(PwPassword.Password),
                    UserId = GlobalParams.SelectedUserId,
                    Role = TxtRole.Text.Trim()
                };


                userBus.Update(user);
                // The selected id is reset after the update, so a later Edit or Delete requires a
                // new double-click.
                GlobalParams.SelectedUserId = 0;
                TxtUser.Focus();
                ClearInput();

                MessageBox.Show("Sửa thành công  " + user.UserName);
                BindDg();

            }
            else
            {
                MessageBox.Show("Bạn cần chọn dòng dữ liệu để sửa ", "Thông báo");
            }
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalParams.SelectedUserId > 0)
            {
                // User id 1 is refused as the default user, and so is the id held in
                // GlobalParams.CurrentUserId. In both cases the inputs are cleared but the
                // selected id is kept.
                if (GlobalParams.SelectedUserId == 1)
                {
                    MessageBox.Show("Bạn không thể xóa người dùng mặc định!", "Thông báo");
                    ClearInput();
                }
                else if (GlobalParams.SelectedUserId ==GlobalParams.CurrentUserId)
                {
                    MessageBox.Show("Bạn không thể xóa người dùng hiện đang đang nhập!", "Thông báo");
                    ClearInput();

                }
                else
                {

                    userBus.Delete(GlobalParams.SelectedUserId);
                    MessageBox.Show("Đã xóa thành công dữ liệu!", "Thông báo");
                    ClearInput();
                    GlobalParams.SelectedUserId = 0;
                    BindDg();
                }

            }
            else
            {
                MessageBox.Show("Bạn cần chọn dòng dữ liệu để xóa ", "Thông báo");
            }

        }
    }
}
