// Stand-in for Telerik UI for WPF (served by no package registry): the controls that the
// program's windows use, built on the plain WPF controls. Barcode drawing is not reproduced.
using System.Collections;
using System.Data;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Grid that takes a DataTable as well as any list for its ItemsSource.
    /// </summary>
    public class RadGridView : DataGrid
    {
        public new object ItemsSource
        {
            get { return base.ItemsSource; }
            set { base.ItemsSource = value is DataTable table ? table.DefaultView : (IEnumerable)value; }
        }
    }

    /// <summary>
    /// Date picker; SelectedDate is null while no date is picked.
    /// </summary>
    public class RadDatePicker : DatePicker
    {
    }

    /// <summary>
    /// Button with the plain Click event.
    /// </summary>
    public class RadButton : Button
    {
    }

    /// <summary>
    /// Code 128 barcode label; it holds the text to encode and draws nothing.
    /// </summary>
    public class RadBarcode128 : Control
    {
        public string Text { get; set; }
        public bool ShowChecksum { get; set; }
    }

    /// <summary>
    /// PDF viewer; it holds the document and renders nothing.
    /// </summary>
    public class RadPdfViewer : Control
    {
        public Documents.Fixed.Model.RadFixedDocument Document { get; set; }
    }
}
