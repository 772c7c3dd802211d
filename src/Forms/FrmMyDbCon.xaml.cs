/*
 * Shows the stored database host settings in a form, writes edits back through DbHostBus and can
 * run a connection check. The constructor loads the single host record and keeps its HostId in
 * hostId, so Save updates that same record.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BarcodeTracker.Bus;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmMyDbCon.xaml
    /// </summary>
    public partial class FrmMyDbCon : Window
    {
        private DbHostBus hostBus;
        /// <summary>
        /// Stays 0 until LoadHostData copies the loaded record's id.
        /// </summary>
        private int hostId = 0;
        public FrmMyDbCon()
        {
            InitializeComponent();
            hostBus = new DbHostBus();
            LoadHostData();
        }

        private void LoadHostData()
        {
            var rs = hostBus.GetSingleOrDefault();
            TxtCharSet.Text = rs.CharSet;
            TxtDbName.Text = rs.DbName;
            TxtPass.Text = rs.DbUserPass;
            TxtPort.Text = rs.DbPort;
            TxtProvider.Text = rs.Provider;
            TxtServer.Text = rs.Server;
            TxtUser.Text = rs.DbUser;
            ChbIsDefault.IsChecked = rs.IsDefault;
            hostId = rs.HostId;

        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Every field is taken from the text boxes as typed, with no trimming or validation.
            // HostId ties the update to the record that was loaded.
            DbHost host = new DbHost()
            {
                CharSet = TxtCharSet.Text,
                DbName=TxtDbName.Text,
                DbUserPass=TxtPass.Text,
                DbPort=TxtPort.Text,
                Provider=TxtProvider.Text,
                Server=TxtServer.Text,
                DbUser=TxtUser.Text,
                IsDefault=ChbIsDefault.IsChecked.Value,
                HostId=hostId,           
                
             };
            try
            {
                hostBus.Update(host);
                MessageBox.Show("Cập nhật thành công!","Thông báo!");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Xảy ra lỗi: "+ex.ToString(), "Thông báo!");
            }

        }

        private void BtnTest_Click(object sender, RoutedEventArgs e)
        {
            // CheckMySqlCon takes no values from this form, so unsaved edits in the boxes are not
            // passed to it. On failure, the text in GlobalParams.ErrorMessage is shown.
            if(DbUtils.CheckMySqlCon())
            {
                MessageBox.Show("Kết nối thành công", "Thông báo!");
            }
            else
                MessageBox.Show(GlobalParams.ErrorMessage, "Thông báo!");
        }
    }
}
