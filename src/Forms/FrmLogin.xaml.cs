/*
 * Checks a user name and password against stored users and, on success, stores the user's id and
 * role in GlobalParams. It then either ends the application after a fixed cutoff date or opens
 * MainWindow and closes the login window.
 */
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmLogin.xaml
    /// </summary>
    public partial class FrmLogin : Window
    {
        SoftUserBus userBus;
        public FrmLogin()
        {
            InitializeComponent();
            this.Style = (Style)FindResource(typeof(Window));
            userBus = new SoftUserBus();
        }
        /// <summary>
        /// tiến hành đăng nhập khi nhấn nút login
        /// </summary>
        /// <param name="sender">người gửi</param>
        /// <param name="e">sự kiện</param>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (CheckEmpty())
            {
                // Existence is checked first so GetByName is only called for a known name. The
                // name is trimmed both times, but the password never is.
                if (!userBus.IsExists(TxtUser.Text.Trim()))
                {
                    MessageBox.Show("\nTên người sử dụng không tồn tại trong hệ thống!", "Thông báo");
                    TxtUser.Focus();
                    return;
                }
                SoftUser user = userBus.GetByName(TxtUser.Text.Trim());
                // PasswordStorage compares the typed password with the stored UserPass value; a
                // wrong password returns with focus on the password box.
                if (PasswordStorage.VerifyPassword(PwPassword.Password.ToString(), user.UserPass))  // kiểm tra mật khẩu
                {
                    GlobalParams.CurrentUserId = user.UserId;
                    GlobalParams.UserRole = user.Role;                  
                    // The window is hidden before the date check so the login form is gone
                    // whichever branch follows.
                    Hide();
                    DateTime dtn = DateTime.Now;
                    DateTime dt = new DateTime(2020, 10, 1);
                    // After the fixed cutoff the message is shown and, once it returns OK, the
                    // application shuts down instead of opening MainWindow.
                    if (dtn > dt)
                    {
                        MessageBoxResult result = MessageBox.Show("Bạn đã hết thời gian dùng thử, hãy đăng ký để nhận bản nâng cấp đầy đủ", "Thông báo!");
                        if (result == MessageBoxResult.OK)
                        {
                            Application.Current.Shutdown();
                        }

                    }
                    else
                    {
                        // MainWindow is shown before this window closes, so another window is
                        // already open when this one goes.
                        MainWindow frm = new MainWindow();
                        frm.Show();          // hiển thị màn hình mới                                  
                        Close();   // đóng frm login lại
                    }


                }
                else
                {
                    MessageBox.Show("\nSai mật khẩu!", "Thông báo");
                    PwPassword.Focus();
                    return;
                }
            }
        }
        /// <summary>
        /// kiểm tra nhập rỗng
        /// </summary>
        /// <returns></returns>
        private bool CheckEmpty()
        {
            // Checks the user name first and the password second, showing one message and focusing
            // the first empty box. It returns true only when both are filled, and a password of
            // spaces counts as filled.
            bool res = false;
            if (TxtUser.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Người dùng", "Thông báo");
                TxtUser.Focus();
                res = false;
            }
            else if (PwPassword.Password.ToString() == string.Empty)
            {
                MessageBox.Show(this, "Không để trống ô Mật khẩu", "Thông báo");
                PwPassword.Focus();
                res = false;
            }
            else
            {
                res = true;
            }
            return res;
        }    
    }
}
