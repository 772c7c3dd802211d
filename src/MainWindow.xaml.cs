/*
 * Main window that shows the home page in the Home control and opens the other screens from its
 * buttons. Users, Reports and Clear Data compare GlobalParams.UserRole with the exact string
 * admin, so a null role or one with different casing is refused with a message. Material, Help and
 * About open for anyone. Forms open as modal dialogs, while Reports replaces the content of Home.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BarcodeTracker
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            SetIcon();

            Home.Content = new Pages.PgHome();
        }

        private void SetIcon()
        {
            // The pack URI needs the icon built into the application as a resource, and OnLoad
            // reads the whole image at this point.
            Uri iconUri = new Uri("pack://application:,,,/Images/bt-32.ico", UriKind.RelativeOrAbsolute);
            this.Icon = BitmapFrame.Create(iconUri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
        }

        private void BtnUsers_Click(object sender, RoutedEventArgs e)
        {
            if (Helpers.GlobalParams.UserRole == "admin")
            {
                Forms.FrmUsers frmUser = new Forms.FrmUsers();
                frmUser.ShowDialog();
            }
            else
            {
                MessageBox.Show("Bạn không có chức năng truy cập mục này!");
            }
        }

        private void BtnMaterial_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmMaterial frmMaterial = new Forms.FrmMaterial();
            frmMaterial.ShowDialog();
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmHelp frmHelp = new Forms.FrmHelp();
            frmHelp.ShowDialog();
        }

        private void BtnAbout_Click(object sender, RoutedEventArgs e)
        {
            Forms.FrmAbout frmAbout = new Forms.FrmAbout();
            frmAbout.ShowDialog();
        }

        /// <summary>
        /// Swaps whatever page Home shows for a new PgReports each time.
        /// </summary>
        private void BtnReports_Click(object sender, RoutedEventArgs e)
        {
            if (Helpers.GlobalParams.UserRole == "admin")
            {
                Home.Content = new Pages.PgReports();
            }
            else
            {
                MessageBox.Show("Bạn không có chức năng truy cập mục này!");
            }
        }

        /// <summary>
        /// Asks for OK before calling DbMan.CleanLiteData, which empties two SQLite tables. An
        /// exception from that call is not caught here, and the success message is then not shown.
        /// </summary>
        private void BtnClearData_Click(object sender, RoutedEventArgs e)
        {
            if (Helpers.GlobalParams.UserRole == "admin")
            {
                MessageBoxResult result = MessageBox.Show("Bạn có chắc chắn xóa trống dữ liệu không", "Thông báo", MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.OK)
                {
                    BarcodeTracker.LiteDal.DbMan lDb = new LiteDal.DbMan();
                    lDb.CleanLiteData();
                    MessageBox.Show("Đã xóa trống dữ liệu");
                }
            }
            else
            {
                MessageBox.Show("Bạn không có chức năng truy cập mục này!", "Thông báo!");
            }
        }
    }
}
