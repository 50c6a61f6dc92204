/*
 * Prints multi-page images, plain text and rendered HTML on a named printer through System.Drawing
 * printing, optionally under another user's identity. The constructor starts impersonation and
 * Dispose ends it, so printing happens between them. Each public print method builds a
 * PrintDocument, applies paper size and margins and calls Print, which raises PrintPage once per
 * page. The handlers read the image or text reader and the page counters from instance fields set
 * just before, so calls on one instance must not overlap. HTML is rendered by a WebBrowser on its
 * own STA thread, captured as a JPEG and passed to PrintImage.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Threading;
using System.IO;
using FENNOLIN.Secure;
using System.Windows.Forms;

namespace FENNOLIN.Network.Print
{
    public class NetworkPrint : IDisposable
    {
        /// <summary>
        /// Set by the public print methods and read by the PrintPage handlers; these fields carry
        /// the content between the two.
        /// </summary>
        StreamReader textStream = null;
        Bitmap image = null;
        
        /// <summary>
        /// pageCount is the image's frame count, pageIndex the next frame to draw, and pagesPrinted
        /// the value returned by PrintImage and PrintText, increased once per PrintPage call.
        /// </summary>
        int pageCount = 0;
        int pageIndex = 0;
        int pagesPrinted = 0;

        PrintDocument printDoc = null;

        /// <summary>
        /// Null when no credentials were given; _SameMachine decides in Dispose which way the
        /// impersonation is ended.
        /// </summary>
        Impersonation _Impersonate = null;
        bool _SameMachine = false;

        /// <summary>
        /// Margins are in hundredths of an inch, as PrintDocument's Margins use; a setter only
        /// affects print calls made after it.
        /// </summary>
        int marginTop = 50;
        int marginLeft = 50;
        int marginRight = 50;
        int marginBottom = 50;

        public int MarginTop
        {
            set { marginTop = value; }
        }
        public int MarginLeft
        {
            set { marginLeft = value; }
        }
        public int MarginRight
        {
            set { marginRight = value; }
        }
        public int MarginBottom
        {
            set{ marginBottom = value; }
        }

        /// <summary>
        /// pKind, pName, dName and htmlText carry PrintHtml's arguments to the browser thread,
        /// whose completion handler passes them to PrintImage.
        /// </summary>
        PaperKind pKind;
        string pName = string.Empty;
        string dName = string.Empty;
        string htmlText = string.Empty;

        /// <summary>
        /// Starts unsignaled; PrintHtml blocks on it until the completion handler or the timeout in
        /// Html2Image sets it.
        /// </summary>
        ManualResetEvent mre = new ManualResetEvent(false);

        /// <summary>
        /// Impersonation starts only when both userName and password are non-blank; otherwise the
        /// object prints as the current identity and domain and serverName are ignored.
        /// </summary>
        public NetworkPrint(string domain, string userName, string password, string serverName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password))
                {
                    bool ok = true;
                    _Impersonate = new Impersonation(userName, domain, password);

                    // A blank serverName, or one equal to this machine's name compared
                    // case-insensitively, counts as local and uses ImpersonateLoggedUser; any
                    // other name uses ImpersonateUserWithNewCredential.
                    if (string.IsNullOrWhiteSpace(serverName) || serverName.ToLowerInvariant().Equals(Environment.MachineName.Trim().ToLowerInvariant()))
                    {
                        _SameMachine = true;
                        ok = _Impersonate.ImpersonateLoggedUser();
                    }
                    else
                    {
                        ok = _Impersonate.ImpersonateUserWithNewCredential();
                    }
                    
                    // A false result from either call ends construction with an ArgumentException,
                    // so no instance is returned.
                    if (!ok)
                    {
                        throw new ArgumentException("Invalid authentication to network printer!");
                    }
                }                
            }
            catch(Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Print Image (tiff) file on selected printer
        /// </summary>
        /// <param name="stream">image to print</param>
        /// <param name="printerName">name of printer</param>
        /// <param name="docName">Document name.</param>
        /// <returns>number of printed pages</returns>
        public int PrintImage(Stream stream, string printerName, string docName)
        {
            // PaperKind.Custom means the printer's default paper size is kept.
            return PrintImage(stream, printerName, PaperKind.Custom, docName);
        }

        /// <summary>
        /// Print Image (tiff) file on selected printer
        /// </summary>
        /// <param name="stream">image to print</param>
        /// <param name="printerName">name of printer</param>
        /// <param name="paperKind">paper size</param>
        /// <param name="docName">Document name.</param>
        /// <returns>number of printed pages</returns>
        public int PrintImage(Stream stream, string printerName, PaperKind paperKind, string docName)
        {
            // The exception is held in err so both the document and the image are disposed before
            // it is rethrown.
            Exception err = null;
            // The bitmap is created outside the try, so an unreadable stream throws straight to
            // the caller.
            image = new Bitmap(stream);
            try
            {
                printDoc = new PrintDocument();
                printDoc.PrintPage -= new PrintPageEventHandler(PrintPageImage);
                printDoc.PrintPage += new PrintPageEventHandler(PrintPageImage);
                printDoc.DocumentName = "WelsaRix: " + docName;
                printDoc.PrinterSettings.PrinterName = printerName;

                if (printDoc.PrinterSettings.IsValid)
                {
                    printDoc.PrinterSettings.Copies = 1;
                    
                    // The first of the printer's paper sizes whose Kind matches is used; if none
                    // matches, the default stays.
                    if (paperKind != PaperKind.Custom)
                    {
                        foreach (PaperSize paperSize in printDoc.PrinterSettings.PaperSizes)
                        {
                            if (paperSize.Kind == paperKind)
                            {
                                printDoc.DefaultPageSettings.PaperSize = paperSize;
                                break;
                            }
                        }
                    }
                    
                    printDoc.DefaultPageSettings.Margins.Top = marginTop;
                    printDoc.DefaultPageSettings.Margins.Left = marginLeft;
                    printDoc.DefaultPageSettings.Margins.Right = marginRight;
                    printDoc.DefaultPageSettings.Margins.Bottom = marginBottom;
                    // The counters are reset because the same instance may print again; pageCount
                    // comes from the page dimension, so a single-frame image gives 1.
                    pageIndex = 0;
                    pagesPrinted = 0;
                    pageCount = image.GetFrameCount(FrameDimension.Page);
                    printDoc.Print();
                }
                else
                {
                    throw new Exception("Printer invalid!");
                }
            }
            catch (Exception err0)
            {
                err = err0;
            }
            finally
            {
                if (printDoc != null)
                {
                    printDoc.Dispose();
                }
                if (image != null)
                {
                    image.Dispose();
                }
            }

            // pagesPrinted is read after Print returns, since PrintDocument raises all PrintPage
            // events within Print.
            if (err != null)
            {
                throw err;
            }

            return pagesPrinted;
        }

        /// <summary>
        /// Print plain text file (i.e. Banner page) on selected printer
        /// </summary>
        /// <param name="fs">text to print</param>
        /// <param name="printerName">name of printer</param>
        /// <returns>number of printed pages</returns>
        public int PrintText(Stream fs, string printerName)
        {
            return PrintText(fs, printerName, PaperKind.Custom);            
        }

        /// <summary>
        /// Print plain text file on selected printer
        /// </summary>
        /// <param name="fs">text to print</param>
        /// <param name="printerName">name of printer</param>
        /// <param name="paperKind">paper size</param>
        /// <returns>number of printed pages</returns>
        public int PrintText(Stream fs, string printerName, PaperKind paperKind)
        {
            try
            {
                // Disposing this reader in the finally block also closes fs.
                textStream = new StreamReader(fs);
                printDoc = new PrintDocument();
                printDoc.PrintPage += new PrintPageEventHandler(PrintPageText);
                printDoc.DocumentName = "WelsaRix: Banner page";
                printDoc.PrinterSettings.PrinterName = printerName;

                if (printDoc.PrinterSettings.IsValid)
                {
                    printDoc.PrinterSettings.Copies = 1;
                    
                    if (paperKind != PaperKind.Custom)
                    {
                        foreach (PaperSize paperSize in printDoc.PrinterSettings.PaperSizes)
                        {
                            if (paperSize.Kind == paperKind)
                            {
                                printDoc.DefaultPageSettings.PaperSize = paperSize;
                                break;
                            }
                        }
                    }
                    
                    printDoc.DefaultPageSettings.Margins.Top = marginTop;
                    printDoc.DefaultPageSettings.Margins.Left = marginLeft;
                    printDoc.DefaultPageSettings.Margins.Right = marginRight;
                    printDoc.DefaultPageSettings.Margins.Bottom = marginBottom;
                    pagesPrinted = 0;

                    printDoc.Print();
                }
                else
                {
                    throw new Exception("Printer invalid!");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (textStream != null)
                {
                    textStream.Dispose();
                }
            }
            printDoc.Dispose();
            return pagesPrinted;
        }

        void PrintPageImage(object sender, PrintPageEventArgs e)
        {
            try
            {
                // The frame is selected before pageIndex advances, so the first event draws frame
                // 0 and the last draws frame pageCount-1.
                image.SelectActiveFrame(FrameDimension.Page, pageIndex++);

                // The image is drawn into the margin rectangle shifted by the hard margins,
                // keeping its aspect ratio.
                Rectangle rect = PrinterBounds(e);
                
                int x = rect.X;
                int y = rect.Y;
                int w = image.Width;
                int h = image.Height;

                // Floating-point division picks the fit direction. For a 1728x2200 image in a
                // 700x1000 rectangle, the width ratio exceeds the height ratio, so it fits by width.
                if ((w / (double)rect.Width) > (h / (double)rect.Height))
                {
                    w = rect.Width;
                    // Integer arithmetic truncates: with the 1728x2200 image and width 700, h
                    // becomes 2200*700/1728 = 891.
                    h = (image.Height * rect.Width) / image.Width;                    
                }
                else
                {
                    // Fitting by height caps the height at the printable area. For an 800x2000
                    // image in a 700x1000 rectangle the ratios are 1.14 and 2.0, so h becomes 1000
                    // if the printable area allows it and w becomes 800*1000/2000 = 400; w is
                    // scaled from rect.Height, not from the capped h, then capped at the printable
                    // width.
                    h = rect.Height > (int)e.PageSettings.PrintableArea.Height ? (int)e.PageSettings.PrintableArea.Height : rect.Height;
                    w = (image.Width * rect.Height) / image.Height;
                    w = w > (int)e.PageSettings.PrintableArea.Width ? (int)e.PageSettings.PrintableArea.Width : w;
                }
                // Images whose vertical resolution is under half the horizontal one are drawn at
                // double height; for 204 by 98 dpi, 98 is below 102, so h doubles.
                if (image.VerticalResolution < (image.HorizontalResolution / 2.0f))
                {
                    h *= 2;
                }
                Rectangle imgRect = new Rectangle(x, y, w, h);

                // The whole source frame, in pixels, is scaled into imgRect.
                e.Graphics.DrawImage(image, imgRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

                // Printing continues while frames remain; a 3-frame image gives three PrintPage
                // calls.
                e.HasMorePages = (pageIndex < pageCount) ? true : false;
                pagesPrinted++;
            }
            catch (Exception)
            {
                // Clearing HasMorePages before rethrowing stops the page loop, and the exception
                // leaves through Print.
                e.HasMorePages = false;
                throw;
            }            
        }

        /// <summary>
        /// The PrintPage Graphics origin sits at the printable area's corner rather than the
        /// paper's, so subtracting the hard margins places the rectangle at the set margins on
        /// paper. The float hard margins are truncated: MarginBounds at (50,50) with hard margins
        /// 25 and 17.5 gives (25,33).
        /// </summary>
        Rectangle PrinterBounds(PrintPageEventArgs e)
        {
            Rectangle bounds;

            var hardinchX = e.PageSettings.HardMarginX;
            var hardmmX = (int)hardinchX;
            var hardinchY = e.PageSettings.HardMarginY;
            var hardmmY = (int)hardinchY;

            bounds = e.MarginBounds;
            bounds.Offset(-hardmmX, -hardmmY);

            return bounds;
        }

        /// <summary>
        /// Draws 10-point Arial text from the shared reader, one line per row from the top margin;
        /// each event continues where the previous page stopped reading.
        /// </summary>
        void PrintPageText(object sender, PrintPageEventArgs ev)
        {
            try
            {
                float linesPerPage = 0;
                float yPos = 0;
                int count = 0;
                float leftMargin = ev.MarginBounds.Left;
                float topMargin = ev.MarginBounds.Top;
                string line = null;

                Font printFont = new Font("Arial", 10);
                // Lines per page is a float, so the loop draws up to its ceiling: a margin height
                // of 1000 over a line height of 16 gives 62.5, and rows for counts 0 through 62.
                linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
                
                // The count test comes first so no line is read and lost once the page is full.
                while (count < linesPerPage && ((line = textStream.ReadLine()) != null))
                {
                    yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                    ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                    count++;
                }

                // line is null only when the reader reached its end; when the loop stopped on the
                // page limit it still holds the last drawn line, which requests another page.
                if (line != null)
                {
                    ev.HasMorePages = true;
                }
                else
                {
                    ev.HasMorePages = false;
                }

                pagesPrinted++;
            }
            catch (Exception)
            {                
                ev.HasMorePages = false;
                throw;
            }
        }

        /// <summary>
        /// The arguments are stored in fields for the browser thread; the return value is the
        /// constant 1.
        /// </summary>
        public int PrintHtml(string html, string printerName, PaperKind paperKind, string docName)
        {
            pName = printerName;
            pKind = paperKind;
            htmlText = html;
            dName = docName;
            
            // WebBrowser needs a single-threaded apartment, hence the dedicated STA thread.
            Thread thr = new Thread(new ThreadStart(Html2Image));
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start();
            // Blocks until the event is set, then aborts the browser thread, whose loop has no
            // exit of its own.
            mre.WaitOne(); 
            thr.Abort();
            return 1;
        }
        /// <summary>
        /// Loads htmlText into a new WebBrowser and keeps pumping messages with
        /// Application.DoEvents, which lets the page load and raises DocumentCompleted on this
        /// thread.
        /// </summary>
        void Html2Image()
        {
            //Create a browser
            System.Windows.Forms.WebBrowser wb = new System.Windows.Forms.WebBrowser();
            DateTime dt = DateTime.Now;
            wb.DocumentText = htmlText;
            //Add an event handler which fires after the document has been loaded
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            while (true)
            {
                Thread.Sleep(0);
                // Seconds is the seconds part of the elapsed TimeSpan, so the event is set once
                // that part reaches 30, releasing PrintHtml if the document never completes.
                if ((DateTime.Now - dt).Seconds >= 30)
                {
                    mre.Set();
                }
                Application.DoEvents();
            }
        }
        void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            var wb = (System.Windows.Forms.WebBrowser)sender;
            //Set the size of the WebBrowser control            
            wb.ClientSize = new System.Drawing.Size(826, 1169);
            //Take screenshot of the web page
            wb.ScrollBarsEnabled = true;
            wb.Document.Body.SetAttribute("scroll", "no");
            Bitmap bitmap = new Bitmap(826, 1169);
            // The bitmap is filled white pixel by pixel, 826x1169 = 965,594 SetPixel calls, so
            // areas the page does not paint print as white.
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    bitmap.SetPixel(i, j, Color.White);
                }
            }
            wb.BringToFront();            
            // The captured area is the body's ScrollRectangle, drawn into the fixed 826x1169
            // bitmap.
            wb.DrawToBitmap(bitmap, wb.Document.Body.ScrollRectangle);
            try
            {
                using (MemoryStream stream1 = new MemoryStream())
                {
                    bitmap.Save(stream1, ImageFormat.Jpeg);
                    // Rewinding lets PrintImage's Bitmap read the JPEG from the start.
                    stream1.Position = 0;
                    PrintImage(stream1, pName, pKind, dName);
                }
            }
            finally
            {
                // Set in finally so PrintHtml is released even when printing throws.
                mre.Set();
            }
        }
        
        /// <summary>
        /// Ends impersonation the way it began: RevertToSelf for the local logged-user case,
        /// TerminateImpersonation otherwise; nothing happens when no credentials were given.
        /// </summary>
        public void Dispose()
        {
            if (_Impersonate != null)
            {
                if (_SameMachine)
                {
                    _Impersonate.RevertToSelf();
                }
                else
                {
                    _Impersonate.TerminateImpersonation();
                }
            }            
        }
    }
}
