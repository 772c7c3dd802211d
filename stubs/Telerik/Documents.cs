// Stand-in for the fixed-document part of Telerik UI for WPF (served by no package registry):
// the PDF import that FrmHelp calls. PDF parsing and rendering are not reproduced.
using System.IO;

namespace Telerik.Windows.Documents.Fixed.Model
{
    /// <summary>
    /// Document handed from the PDF import to the viewer.
    /// </summary>
    public class RadFixedDocument
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders
{
    /// <summary>
    /// When the pages of an imported document are read.
    /// </summary>
    public enum ReadingMode
    {
        OnDemand
    }

    /// <summary>
    /// Import settings for a format provider.
    /// </summary>
    public class FormatProviderSettings
    {
        public FormatProviderSettings(ReadingMode readingMode)
        {
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    using Telerik.Windows.Documents.Fixed.Model;

    /// <summary>
    /// Imports a PDF from a stream.
    /// </summary>
    public class PdfFormatProvider
    {
        public PdfFormatProvider(Stream stream, FormatProviderSettings settings)
        {
        }

        public RadFixedDocument Import()
        {
            return new RadFixedDocument();
        }
    }
}
