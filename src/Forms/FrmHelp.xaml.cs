/*
 * Reads the help PDF into memory when the window is built and shows it in the Telerik PDF viewer,
 * reporting any failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Fixed.FormatProviders;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmHelp.xaml
    /// </summary>
    public partial class FrmHelp : Window
    {
        public FrmHelp()
        {
            InitializeComponent();
            LoadPdf();
        }

        private void LoadPdf()
        {
            try
            {
                // A relative name, resolved against the process's current directory.
                string fileName = "Tutorial.pdf";
                MemoryStream stream = new MemoryStream();
                using (Stream file = System.IO.File.OpenRead(fileName))
                {
                    // The file is copied into memory and closed at once. The MemoryStream stays
                    // open because OnDemand mode reads pages from it later.
                    file.CopyTo(stream);
                }
                FormatProviderSettings settings = new FormatProviderSettings(ReadingMode.OnDemand);
                PdfFormatProvider formatProvider = new PdfFormatProvider(stream, settings);
                RadFixedDocument document = formatProvider.Import();
                pdfViewer.Document = document;
                 
            }
            catch (Exception ex)
            {
                MessageBox.Show("Không tìm thấy file hướng dẫn"+ ex, "Thông báo");
            }
        }
    }
}
