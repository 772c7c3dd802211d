/*
 * Loads an .xls or .xlsx workbook that the user picks into a DataSet, lists its sheets in CbSheet
 * and shows the chosen sheet in Dg. The save button then turns each grid row into a Pharma record
 * and inserts it through PharmaBus. The DataSet in result is shared by all three handlers, so a
 * file must be opened and a sheet picked before saving does anything. Columns are read by
 * position, not by header name.
 */
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using BarcodeTracker.LiteBus;
using ClosedXML.Excel;
using ExcelDataReader;
using Microsoft.Win32;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmExcelPharmaImport.xaml
    /// </summary>
    public partial class FrmExcelPharmaImport : Window
    {
        /// <summary>
        /// Holds every sheet of the last workbook read, one DataTable per sheet in sheet order. It
        /// is null until a file loads, and the other handlers test for that before using it.
        /// </summary>
        private DataSet result;
        public FrmExcelPharmaImport()
        {
            InitializeComponent();       
            this.Style = (Style)FindResource(typeof(Window));
            CbSheet.SelectionChanged += CbSheet_SelectionChanged;           
            // ExcelDataReader needs code page 1252, which .NET has only once this provider is
            // registered.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }    

        private void CbSheet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (result != null && CbSheet.SelectedIndex >= 0)
            {
                int index = CbSheet.SelectedIndex;              
                // The grid binds to the table's DefaultView, so Dg.Items holds DataRowView objects
                // in the view's current order, which is the order the save loop reads.
                this.Dg.ItemsSource = result.Tables[index].DefaultView;
            }
        }

        private void BtnOpenExcelFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                FileInfo file = new FileInfo(openFileDialog.FileName);
                try
                {
                    // The file is opened read-only, and if another program holds it the open may
                    // throw, which goes to the catch below.
                    using (var stream = File.Open(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        IExcelDataReader reader;
                        // The extension is compared in any letter case; any other name throws and
                        // goes to the catch below.
                        if (file.Extension.Equals(".xls", StringComparison.OrdinalIgnoreCase))
                            reader = ExcelReaderFactory.CreateBinaryReader(stream);
                        else if (file.Extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                            reader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                        else throw new Exception("Tên file không hợp lệ");

                        // UseHeaderRow makes each sheet's first row the column names, so data rows
                        // start at the sheet's second row.
                        var exdatasetconfiguration = new ExcelDataSetConfiguration()
                        {
                            ConfigureDataTable = (_) => new ExcelDataTableConfiguration()
                            {
                                UseHeaderRow = true
                            }
                        };
                        result = reader.AsDataSet(exdatasetconfiguration);

                        // The list is cleared first so the combo box lists only this workbook's
                        // sheets; item n then names result.Tables[n], the index the selection
                        // handler relies on.
                        CbSheet.Items.Clear();
                        foreach (DataTable table in result.Tables)
                        {
                            CbSheet.Items.Add(table.TableName);
                        }
                        reader.Close();
                    }

                }
                catch (Exception ex)
                {
                    // Every failure lands here under one message, with the exception text
                    // appended.
                    MessageBox.Show("Bạn cần đóng file excel trước khi thao tác: " + ex, "Thông báo");
                }

            }

        }     

        /// <summary>
        /// Imports the sheet now shown in the grid, in the grid's current row order, into the
        /// meeting in GlobalParams.SelectedMeeting. Nothing is imported until a sheet is chosen.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (result != null && CbSheet.SelectedIndex >= 0)
            {
                try
                {
                    // The loop stops one short of Dg.Items.Count, so the grid's last item is never
                    // imported: with 5 items, i runs 0 to 3 and four rows are inserted.
                    for (int i = 0; i < Dg.Items.Count-1; i++)
                    {
                        Pharma pharma = new Pharma();
                        // Fields come from columns 0 to 8 by position. A sheet with fewer than
                        // nine columns throws here, and rows inserted before the failure stay in
                        // the store.
                        pharma.OrdinalNo = (Dg.Items[i] as DataRowView).Row.ItemArray[0].ToString();
                        pharma.MedRepCode = (Dg.Items[i] as DataRowView).Row.ItemArray[1].ToString();
                        pharma.PharmaBarCode = (Dg.Items[i] as DataRowView).Row.ItemArray[2].ToString();
                        pharma.PharmaCode = (Dg.Items[i] as DataRowView).Row.ItemArray[3].ToString();
                        pharma.PharmaName = (Dg.Items[i] as DataRowView).Row.ItemArray[4].ToString();
                        pharma.Province = (Dg.Items[i] as DataRowView).Row.ItemArray[5].ToString();
                        pharma.MedRepName = (Dg.Items[i] as DataRowView).Row.ItemArray[6].ToString();
                        // Column 7 is lowercased and counts as checked in only for the three
                        // listed texts; anything else, an empty cell included, gives false.
                        if (((Dg.Items[i] as DataRowView).Row.ItemArray[7].ToString().ToLower() == "đã check in") || (Dg.Items[i] as DataRowView).Row.ItemArray[7].ToString().ToLower() == "1"
                            || (Dg.Items[i] as DataRowView).Row.ItemArray[7].ToString().ToLower()=="true")
                        {
                            pharma.IsCheckedin = true;
                        }
                        else
                        {
                            pharma.IsCheckedin = false;
                        }
                        pharma.Note = (Dg.Items[i] as DataRowView).Row.ItemArray[8].ToString();
                        pharma.MeetingId = GlobalParams.SelectedMeeting;
                        // Each row is inserted on its own as it is read, so the success message
                        // appears only after the last insert succeeds.
                        PharmaBus bus = new PharmaBus();
                        bus.Insert(pharma);
                    }
                MessageBox.Show("Nhập khách hàng thành công", "Thông báo");
                    }               
                    catch (Exception ex)
                    {
                    MessageBox.Show("Định dạng dữ liệu có thể không đúng; Lỗi nhập liệu: " + ex, "Thông báo");
                }
            }
           
        }
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
