// Stand-in for PdfiumViewer, which no registry here serves: only the members that App.PrintPDF
// calls. Page sizes are read from the file (rotation included); PDFium's renderer is not rebuilt,
// so the print document prints one blank page per page of the PDF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using iTextSharp.text.pdf;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        public IList<SizeF> PageSizes { get; }

        private PdfDocument(IList<SizeF> pageSizes)
        {
            PageSizes = pageSizes;
        }

        public static PdfDocument Load(string path)
        {
            var reader = new PdfReader(path);
            try
            {
                var pageSizes = new List<SizeF>();
                for (int p = 1; p <= reader.NumberOfPages; p++)
                {
                    var size = reader.GetPageSizeWithRotation(p);
                    pageSizes.Add(new SizeF(size.Width, size.Height));
                }
                return new PdfDocument(pageSizes.AsReadOnly());
            }
            finally
            {
                reader.Close();
            }
        }

        public PrintDocument CreatePrintDocument()
        {
            var printDocument = new PrintDocument();
            int page = 0;
            printDocument.BeginPrint += (sender, e) => page = 0;
            printDocument.PrintPage += (sender, e) => e.HasMorePages = ++page < PageSizes.Count;
            return printDocument;
        }

        public void Dispose()
        {
        }
    }
}
