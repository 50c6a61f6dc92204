/*
 * Converts a document of one of many formats into a TIFF image held as a byte array, using an
 * Aspose library chosen by the file extension. Two Render overloads do the work: one reads a file
 * path, and the other reads a byte buffer plus a bare type name. Each branch writes into a
 * MemoryStream and copies its bytes into the out parameter. The constructor has to apply all six
 * Aspose licenses before Render runs. In the path overload, a workbook with more than one sheet is
 * rendered one sheet at a time into temporary .tif files; MergeTiff joins them through
 * System.Drawing and deletes them, and the instance fields for resolution and encoding mode steer
 * that spreadsheet path.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;

namespace FENNOLIN.DocumentFactory
{
    ///<summary>
    /// This is a Adhoc document render class using 
    /// Aspose component http://www.aspose.com that
    /// support a multiple documents type.
    /// </summary>
    public class RenderAdhoc
    {
        /// <summary>
        /// MIME type that GetCodecInfo looks for among the installed System.Drawing encoders, so
        /// that MergeTiff can write TIFF frames.
        /// </summary>
        const string TIFF_CODEC = "image/tiff";
        // Checks for page size 
        private PageTypes DetectPageSize { get; set; }
       
        // Instatiate Aspose License class
        private readonly Aspose.Words.License lw = new Aspose.Words.License();
        /// <summary>
        /// Each field holds the license object for one Aspose product. The constructor fills all
        /// six, and every Render branch relies on the library for its format being licensed.
        /// </summary>
        private readonly Aspose.Pdf.License lp = new Aspose.Pdf.License();
        private readonly Aspose.Cells.License lc = new Aspose.Cells.License();
        private readonly Aspose.Slides.License ls = new Aspose.Slides.License();
        private readonly Aspose.Email.License le = new Aspose.Email.License();
        private readonly Aspose.Imaging.License li = new Aspose.Imaging.License();

        // Set rendering resolution
        private OutputResolutions _OutputResolution = OutputResolutions.Fine;
        /// <summary>
        /// Drives the spreadsheet TIFF compression in the path overload. Through GetEncoding it
        /// also sets the GDI+ compression value that MergeTiff uses. It starts as CCITT3, and
        /// nothing in this class reassigns it.
        /// </summary>
        private TIFEncodingModes _TIFEncodingMode = TIFEncodingModes.CCITT3;

        /// <summary>
        /// Applies one license per Aspose product, with a separate Helper.RestoreLicense call for
        /// each. The licenses are set once per instance, so a RenderAdhoc should be created before
        /// any Render call and can then be reused.
        /// </summary>
        public RenderAdhoc()
        {

            lw.SetLicense(Helper.RestoreLicense());
            lp.SetLicense(Helper.RestoreLicense());
            ls.SetLicense(Helper.RestoreLicense());
            lc.SetLicense(Helper.RestoreLicense());
            le.SetLicense(Helper.RestoreLicense());
            li.SetLicense(Helper.RestoreLicense());
        }

        /// <summary>
        /// This method render a documents to TIFF format
        /// </summary>
        /// <param name="inputPath">Input file path</param>
        /// <param name="result">Output byte buffer</param>
        public void Render(string inputPath, out byte[] result)
        {
            // Starts as an empty array, so an extension that no case matches returns zero bytes
            // rather than null.
            result = new byte[0];
            // One output stream is shared by every branch. Each branch copies the stream with
            // ToArray before disposing it, because the bytes are needed after the stream is gone.
            MemoryStream stm = new MemoryStream();
            // Path.GetExtension keeps the leading dot, so "C:\in\report.docx" gives ".docx". The
            // case labels are compared by exact, case-sensitive string equality, so ".DOCX"
            // matches no case and returns the empty result.
            string extension = Path.GetExtension(inputPath);
            switch (extension)
            {
                // Prints the email as a TIFF with envelope information (sender, recipients and
                // similar header fields) shown above the body.
                case ".eml":
                    Aspose.Email.Printing.MailPrinter printer = new Aspose.Email.Printing.MailPrinter();
                    printer.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.PrintEnvelopeInfo;
                    Aspose.Email.MailMessage msgeml = Aspose.Email.MailMessage.Load(inputPath);
                    printer.Print(msgeml, stm, Aspose.Email.Printing.PrintFormat.Tiff);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;
                case ".msg":
                    Aspose.Email.Printing.MailPrinter printermsg = new Aspose.Email.Printing.MailPrinter();
                    printermsg.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.PrintEnvelopeInfo;
                    Aspose.Email.MailMessage msgmsg = Aspose.Email.MailMessage.Load(inputPath);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;
                // Word-family files are rendered black and white at 200 dpi with CCITT4
                // compression and anti-aliasing turned off.
                case ".doc":
                case ".dot":
                case ".docx":
                case ".dotx":
                case ".dotm":
                    Aspose.Words.Document doc = new Aspose.Words.Document(inputPath);
                    var imgOptionsDoc = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptionsDoc.ImageColorMode = Aspose.Words.Saving.ImageColorMode.BlackAndWhite;
                    imgOptionsDoc.Resolution = 200;
                    imgOptionsDoc.UseAntiAliasing = false;
                    imgOptionsDoc.UseHighQualityRendering = true;
                    imgOptionsDoc.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    doc.CompatibilityOptions.SubFontBySize = true;
                    doc.Save(stm, imgOptionsDoc);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;
                // These formats are loaded through Aspose.Words with an explicit load format and
                // UTF-8 encoding, instead of leaving the format to detection.
                case ".htm":
                case ".odt":
                case ".rtf":
                case ".html":
                case ".mhtml":
                case ".xhtml":
                    Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                    // ".htm" and ".xhtml" have no case of their own and reach the default, so both
                    // load as Html just as ".html" does.
                    switch (extension)
                    {
                        case ".html": loadOptions.LoadFormat = Aspose.Words.LoadFormat.Html; break;
                        case ".mhtml": loadOptions.LoadFormat = Aspose.Words.LoadFormat.Mhtml; break;
                        case ".odt": loadOptions.LoadFormat = Aspose.Words.LoadFormat.Odt; break;
                        case ".rtf": loadOptions.LoadFormat = Aspose.Words.LoadFormat.Rtf; break;
                        default: loadOptions.LoadFormat = Aspose.Words.LoadFormat.Html; break;
                    }
                    loadOptions.Encoding = System.Text.Encoding.UTF8;
                    Aspose.Words.Document docc = new Aspose.Words.Document(inputPath, loadOptions);
                    // For HTML input, every section gets half-inch side margins and 0.8-inch top
                    // and bottom margins. InchToPoint multiplies by 72, so 0.5 becomes 36 points
                    // and 0.8 becomes 57.6 points.
                    if (extension == ".html" || extension == ".htm")
                    {
                        foreach (Aspose.Words.Section sect in docc)
                        {
                            sect.PageSetup.LeftMargin = Aspose.Words.ConvertUtil.InchToPoint(0.5);
                            sect.PageSetup.RightMargin = Aspose.Words.ConvertUtil.InchToPoint(0.5);
                            sect.PageSetup.TopMargin = Aspose.Words.ConvertUtil.InchToPoint(0.8);
                            sect.PageSetup.BottomMargin = Aspose.Words.ConvertUtil.InchToPoint(0.8);
                        }
                    }
                    // Unlike the Word-family branch, this one sets only compression and
                    // resolution, so color mode and anti-aliasing keep their library defaults.
                    Aspose.Words.Saving.ImageSaveOptions imgOptions = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptions.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    imgOptions.Resolution = 200;
                    docc.Save(stm, imgOptions);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;

                // Text and XML files are read line by line, and each line becomes its own
                // paragraph in a new blank document. XML is therefore rendered as literal text,
                // not parsed.
                case ".txt":
                case ".xml":
                    Aspose.Words.DocumentBuilder builder = new Aspose.Words.DocumentBuilder();
                    using (StreamReader reader = new StreamReader(inputPath, System.Text.Encoding.UTF8))
                    {
                        string line = null;
                        while ((line = reader.ReadLine()) != null)
                            builder.Writeln(line);
                    }
                    Aspose.Words.Saving.ImageSaveOptions imgOptions1 = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptions1.Resolution = 200;
                    imgOptions1.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    builder.Document.Save(stm, imgOptions1);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;

                // A workbook with exactly one sheet is rendered straight into the stream. Any
                // other sheet count goes through per-sheet temporary files and MergeTiff.
                case ".xls":
                case ".xlsx":
                    Aspose.Cells.Workbook excel = new Aspose.Cells.Workbook(inputPath);
                    if (excel.Worksheets.Count == 1)
                    {
                        Aspose.Cells.Worksheet worksheet = excel.Worksheets[0];
                        Aspose.Cells.PaperSizeType pt = worksheet.PageSetup.PaperSize;

                        // Maps the sheet's paper size onto DetectPageSize. A paper size not listed
                        // here leaves the property holding whatever value it had before.
                        switch (pt)
                        {
                            case Aspose.Cells.PaperSizeType.PaperA3: DetectPageSize = PageTypes.A3; break;
                            case Aspose.Cells.PaperSizeType.PaperA4: DetectPageSize = PageTypes.A4; break;
                            case Aspose.Cells.PaperSizeType.PaperA4Small: DetectPageSize = PageTypes.A4Small; break;
                            case Aspose.Cells.PaperSizeType.PaperA5: DetectPageSize = PageTypes.A5; break;
                            case Aspose.Cells.PaperSizeType.PaperB4: DetectPageSize = PageTypes.B4; break;
                            case Aspose.Cells.PaperSizeType.PaperB5: DetectPageSize = PageTypes.B5; break;
                            case Aspose.Cells.PaperSizeType.PaperExecutive: DetectPageSize = PageTypes.Executive; break;
                            case Aspose.Cells.PaperSizeType.PaperLedger: DetectPageSize = PageTypes.Ledger; break;
                            case Aspose.Cells.PaperSizeType.PaperLegal: DetectPageSize = PageTypes.Legal; break;
                            case Aspose.Cells.PaperSizeType.PaperLetter: DetectPageSize = PageTypes.Letter; break;
                            case Aspose.Cells.PaperSizeType.PaperLetterSmall: DetectPageSize = PageTypes.LetterSmall; break;
                            case Aspose.Cells.PaperSizeType.PaperStatement: DetectPageSize = PageTypes.Statement; break;
                        }

                        Aspose.Cells.Rendering.ImageOrPrintOptions optimgexcel = new Aspose.Cells.Rendering.ImageOrPrintOptions();

                        // Normal resolution renders at 204 by 98, and any other value renders at
                        // 204 by 196. The horizontal value is the same in both, and only the
                        // vertical value is halved.
                        if (_OutputResolution == OutputResolutions.Normal)
                        {
                            optimgexcel.HorizontalResolution = 204;
                            optimgexcel.VerticalResolution = 98;
                        }
                        else
                        {
                            optimgexcel.HorizontalResolution = 204;
                            optimgexcel.VerticalResolution = 196;
                        }
                        optimgexcel.ImageType = Aspose.Cells.Drawing.ImageType.Tiff;
                        // CCITT4 is set first as the fallback. A mode that is neither CCITT3 nor
                        // CCITT4 therefore still produces CCITT4 compression.
                        optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                        if (_TIFEncodingMode == TIFEncodingModes.CCITT3)
                        {
                            optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT3;
                        }
                        else if (_TIFEncodingMode == TIFEncodingModes.CCITT4)
                        {
                            optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                        }
                        // SheetRender writes all printed pages of this one worksheet into the
                        // stream as a multi-page TIFF.
                        Aspose.Cells.Rendering.SheetRender page1 = new Aspose.Cells.Rendering.SheetRender(worksheet, optimgexcel);
                        page1.ToTiff(stm);
                        result = stm.ToArray();
                    }
                    else
                    {
                        // Collects the temporary file paths in worksheet order, so the merged TIFF
                        // keeps the workbook's sheet order.
                        ArrayList xfiles = new ArrayList();
                        
                        foreach (Aspose.Cells.Worksheet worksheet in excel.Worksheets)
                        {
                            // Any exception while handling a sheet is caught, the sheet name is
                            // written to the console, and the loop moves to the next sheet. A
                            // failing sheet is simply absent from the merged output.
                            try
                            {
                                // A sheet is rendered only when its last cell has a non-empty
                                // unformatted string value or the sheet contains shapes. A sheet
                                // that meets neither test produces no file.
                                if ((worksheet.Cells.LastCell != null && worksheet.Cells.LastCell.StringValueWithoutFormat.Length > 0) || (worksheet.Shapes.Count > 0))
                                {
                                    Aspose.Cells.PaperSizeType pt = worksheet.PageSetup.PaperSize;
                                    switch (pt)
                                    {
                                        case Aspose.Cells.PaperSizeType.PaperA3: DetectPageSize = PageTypes.A3; break;
                                        case Aspose.Cells.PaperSizeType.PaperA4: DetectPageSize = PageTypes.A4; break;
                                        case Aspose.Cells.PaperSizeType.PaperA4Small: DetectPageSize = PageTypes.A4Small; break;
                                        case Aspose.Cells.PaperSizeType.PaperA5: DetectPageSize = PageTypes.A5; break;
                                        case Aspose.Cells.PaperSizeType.PaperB4: DetectPageSize = PageTypes.B4; break;
                                        case Aspose.Cells.PaperSizeType.PaperB5: DetectPageSize = PageTypes.B5; break;
                                        case Aspose.Cells.PaperSizeType.PaperExecutive: DetectPageSize = PageTypes.Executive; break;
                                        case Aspose.Cells.PaperSizeType.PaperLedger: DetectPageSize = PageTypes.Ledger; break;
                                        case Aspose.Cells.PaperSizeType.PaperLegal: DetectPageSize = PageTypes.Legal; break;
                                        case Aspose.Cells.PaperSizeType.PaperLetter: DetectPageSize = PageTypes.Letter; break;
                                        case Aspose.Cells.PaperSizeType.PaperLetterSmall: DetectPageSize = PageTypes.LetterSmall; break;
                                        case Aspose.Cells.PaperSizeType.PaperStatement: DetectPageSize = PageTypes.Statement; break;
                                    }
                                    Aspose.Cells.Rendering.ImageOrPrintOptions optimgexcel = 
                                        new Aspose.Cells.Rendering.ImageOrPrintOptions();
                                    if (_OutputResolution == OutputResolutions.Normal)
                                    {
                                        optimgexcel.HorizontalResolution = 204;
                                        optimgexcel.VerticalResolution = 98;
                                    }
                                    else
                                    {
                                        optimgexcel.HorizontalResolution = 204;
                                        optimgexcel.VerticalResolution = 196;
                                    }
                                    optimgexcel.ImageType = Aspose.Cells.Drawing.ImageType.Tiff;
                                    optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                                    if (_TIFEncodingMode == TIFEncodingModes.CCITT3)
                                    {
                                        optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT3;
                                    }
                                    else if (_TIFEncodingMode == TIFEncodingModes.CCITT4)
                                    {
                                        optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                                    }
                                    string outputDir = Path.GetDirectoryName(inputPath);
                                    // Each sheet gets a GUID-named file in the input file's own
                                    // directory, so concurrent calls on the same folder do not
                                    // collide. That directory must be writable.
                                    string tifffile = Path.Combine(outputDir, Guid.NewGuid().ToString()+ ".tif");
                                    Aspose.Cells.Rendering.SheetRender page1 = new Aspose.Cells.Rendering.SheetRender(worksheet, optimgexcel);
                                    page1.ToTiff(tifffile);
                                    xfiles.Add(tifffile);
                                }
                            }
                            catch (Exception)
                            {
                                Console.WriteLine("Worksheet {0} is empty" , worksheet.Name);   
                            }
                        }
                        // The merged result is also a GUID-named file beside the input. It is read
                        // back into the result array and then deleted, while MergeTiff has already
                        // deleted the per-sheet files.
                        string outputDir1 = Path.GetDirectoryName(inputPath);
                        string tifffile1 = Path.Combine(outputDir1, Guid.NewGuid().ToString() + ".tif");
                        string[] files = (string[])xfiles.ToArray(typeof(string)); 
                        MergeTiff(files, tifffile1);
                        result = File.ReadAllBytes(tifffile1);
                        DeleteFile(tifffile1);
                    }
                    stm.Dispose();
                    break;
                // Converts the PDF at a resolution of 204 by 196. Before conversion, any page that
                // is wider than it is tall is rotated by 90 degrees.
                case ".pdf":
                    Aspose.Pdf.Facades.PdfConverter pdf_converter = new Aspose.Pdf.Facades.PdfConverter();
                    Aspose.Pdf.Devices.Resolution res = new Aspose.Pdf.Devices.Resolution(204, 196);
                    pdf_converter.Resolution = res;
                    pdf_converter.BindPdf(inputPath);

                    // Aspose.Pdf page collections are indexed from 1, so the loop counts from 0
                    // and looks up page_count + 1. For a three-page file it visits pages 1, 2 and
                    // 3.
                    for (int page_count = 0; page_count < pdf_converter.Document.Pages.Count; page_count++)
                    {
                        Aspose.Pdf.Rectangle rec = pdf_converter.Document.Pages[page_count + 1].GetPageRect(true);
                        // A landscape rectangle such as 842 by 595 points has a height below its
                        // width, so that page gets the 90-degree rotation. A 595 by 842 portrait
                        // page is left as it is.
                        if (rec.Height < rec.Width)
                        {
                            pdf_converter.Document.Pages[page_count + 1].Rotate = Aspose.Pdf.Rotation.on90;
                        }
                    }
                    pdf_converter.DoConvert();
                    Aspose.Pdf.Devices.TiffSettings settings = new Aspose.Pdf.Devices.TiffSettings();
                    settings.Brightness = 0.66F;
                    settings.Compression = Aspose.Pdf.Devices.CompressionType.CCITT4;
                    // Writes every converted page into the stream as a class F TIFF.
                    pdf_converter.SaveAsTIFFClassF(stm);
                    result = stm.ToArray();
                    stm.Dispose();
                    pdf_converter.Dispose();
                    break;

                // Presentations are saved as TIFF using the default TiffOptions. The ".ppt" branch
                // below does exactly the same thing.
                case ".pptx":
                    Aspose.Slides.Presentation ppty = new Aspose.Slides.Presentation(inputPath);
                    Aspose.Slides.Export.TiffOptions opty = new Aspose.Slides.Export.TiffOptions();
                    ppty.Save(stm, Aspose.Slides.Export.SaveFormat.Tiff, opty);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;

                case ".ppt":
                    Aspose.Slides.Presentation pptx = new Aspose.Slides.Presentation(inputPath);
                    Aspose.Slides.Export.TiffOptions opt = new Aspose.Slides.Export.TiffOptions();
                    pptx.Save(stm, Aspose.Slides.Export.SaveFormat.Tiff, opt);
                    result = stm.ToArray();
                    stm.Dispose();
                    break;

                // Raster images are saved as bilevel TIFF with CCITT fax 4 compression and the
                // MinIsBlack photometric setting. The input file is opened read-only.
                case ".png":
                case ".bmp":
                case ".jpg":
                case ".gif":
                case ".jpeg":
                    {
                        // Both the file stream and the loaded image are released by their using
                        // blocks, even when Load or Save throws.
                        using (FileStream fstream = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
                        {
                            using (Aspose.Imaging.Image image = Aspose.Imaging.Image.Load(fstream))
                            {
                                Aspose.Imaging.ImageOptions.TiffOptions createOptions = new Aspose.Imaging.ImageOptions.TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4);
                                createOptions.Compression = Aspose.Imaging.FileFormats.Tiff.Enums.TiffCompressions.CcittFax4;
                                createOptions.Photometric = Aspose.Imaging.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack;
                                image.Save(stm, createOptions);
                                result = stm.ToArray();
                                stm.Dispose();
                            }
                        }
                    }
                    break;
            }
        }
         
        /// <summary>
        /// This method render a documents to TIFF format
        /// </summary>
        /// <param name="inputType">extension without the dot</param>
        /// <param name="fileBinary">byte buffer</param>
        /// <param name="result">byte buffer</param>
        public void Render(string inputType, byte[] fileBinary, out byte[] result)
        {
            // Same empty default as the path overload. An unmatched type name returns zero bytes.
            result = new byte[0];
            MemoryStream stmOut = new MemoryStream();
            // Wraps the caller's buffer directly as the input stream. A null fileBinary makes the
            // MemoryStream constructor throw ArgumentNullException.
            MemoryStream stmInput = new MemoryStream(fileBinary);
            // Prefixing "xxx." turns a bare type name into a path whose extension
            // Path.GetExtension can return. For example, "pdf" gives ".pdf", and ".pdf" gives
            // "xxx..pdf", which also yields ".pdf".
            string extension = Path.GetExtension("xxx." + inputType);
            if (extension == null) return;
            switch (extension)
            {
                // Accepts only ".doc" and ".docx", unlike the path overload, which also accepts
                // template extensions. High-quality rendering is turned off here, and the font
                // substitution option is not set.
                case ".doc":
                case ".docx":
                    Aspose.Words.Document doc = new Aspose.Words.Document(stmInput);
                    var imgOptionsDoc = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptionsDoc.ImageColorMode = Aspose.Words.Saving.ImageColorMode.BlackAndWhite;
                    imgOptionsDoc.Resolution = 200;
                    imgOptionsDoc.UseAntiAliasing = false;
                    imgOptionsDoc.UseHighQualityRendering = false;
                    imgOptionsDoc.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    doc.Save(stmOut, imgOptionsDoc);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;
                case ".htm":
                case ".odt":
                case ".rtf":
                case ".html":
                case ".mhtml":
                case ".xhtml":
                    // No LoadOptions are passed, so Aspose.Words detects the format from the
                    // stream content rather than from the type name. The HTML margin rule that
                    // follows is the same one the path overload applies.
                    Aspose.Words.Document docc = new Aspose.Words.Document(stmInput);
                    if (extension == ".html" || extension == ".htm")
                    {
                        foreach (Aspose.Words.Section sect in docc)
                        {
                            sect.PageSetup.LeftMargin = Aspose.Words.ConvertUtil.InchToPoint(0.5);
                            sect.PageSetup.RightMargin = Aspose.Words.ConvertUtil.InchToPoint(0.5);
                            sect.PageSetup.TopMargin = Aspose.Words.ConvertUtil.InchToPoint(0.8);
                            sect.PageSetup.BottomMargin = Aspose.Words.ConvertUtil.InchToPoint(0.8);
                        }
                    }
                    Aspose.Words.Saving.ImageSaveOptions imgOptions = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptions.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    imgOptions.Resolution = 200;
                    docc.Save(stmOut, imgOptions);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;

                case ".txt":
                case ".xml":
                    Aspose.Words.DocumentBuilder builder = new Aspose.Words.DocumentBuilder();
                    // Disposing the reader at the end of this block also closes stmInput. This is
                    // harmless here, because every line has already been copied into the builder
                    // by then.
                    using (StreamReader reader = new StreamReader(stmInput, System.Text.Encoding.UTF8))
                    {
                        string line = null;
                        while ((line = reader.ReadLine()) != null)
                            builder.Writeln(line);
                    }
                    Aspose.Words.Saving.ImageSaveOptions imgOptions1 = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Tiff);
                    imgOptions1.Resolution = 200;
                    imgOptions1.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                    builder.Document.Save(stmOut, imgOptions1);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;

                case ".xls":
                case ".xlsx":
                    {
                        // Only the first worksheet is rendered. Resolution is fixed at 204 by 196
                        // with CCITT4 compression, so the _OutputResolution and _TIFEncodingMode
                        // fields have no effect in this overload.
                        Aspose.Cells.Workbook book = new Aspose.Cells.Workbook(stmInput);
                        Aspose.Cells.Worksheet worksheet = book.Worksheets[0];

                        Aspose.Cells.Rendering.ImageOrPrintOptions optimgexcel = new Aspose.Cells.Rendering.ImageOrPrintOptions();
                        optimgexcel.PrintingPage = Aspose.Cells.PrintingPageType.Default;
                        optimgexcel.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                        optimgexcel.HorizontalResolution = 204;
                        optimgexcel.VerticalResolution = 196;
                        Aspose.Cells.Rendering.SheetRender page1 = new Aspose.Cells.Rendering.SheetRender(worksheet, optimgexcel);
                        page1.ToTiff(stmOut);
                        result = stmOut.ToArray();
                        stmOut.Dispose();
                        break;
                    }
                case ".pdf":
                    Aspose.Pdf.Facades.PdfConverter pdf_converter = new Aspose.Pdf.Facades.PdfConverter();
                    Aspose.Pdf.Devices.Resolution res = new Aspose.Pdf.Devices.Resolution(204, 196);
                    pdf_converter.Resolution = res;

                    // Unlike the path overload, this branch does not rotate landscape pages before
                    // conversion.
                    pdf_converter.BindPdf(stmInput);
                    pdf_converter.DoConvert();
                    Aspose.Pdf.Devices.TiffSettings settings = new Aspose.Pdf.Devices.TiffSettings();
                    settings.Compression = Aspose.Pdf.Devices.CompressionType.CCITT4;
                    pdf_converter.SaveAsTIFFClassF(stmOut);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;

                case ".pptx":
                    Aspose.Slides.Presentation ppty = new Aspose.Slides.Presentation(stmInput);
                    Aspose.Slides.Export.TiffOptions opty = new Aspose.Slides.Export.TiffOptions();
                    ppty.Save(stmOut, Aspose.Slides.Export.SaveFormat.Tiff, opty);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;

                case ".ppt":
                    Aspose.Slides.Presentation pptx = new Aspose.Slides.Presentation(stmInput);
                    Aspose.Slides.Export.TiffOptions opt = new Aspose.Slides.Export.TiffOptions();
                    pptx.Save(stmOut, Aspose.Slides.Export.SaveFormat.Tiff, opt);
                    result = stmOut.ToArray();
                    stmOut.Dispose();
                    break;

                // ".jpeg" is not listed in this overload, so a caller passing that type name gets
                // the empty result. Passing "jpg" reaches this branch instead.
                case ".png":
                case ".bmp":
                case ".jpg":
                case ".gif":
                    {
                        using (Aspose.Imaging.Image image = Aspose.Imaging.Image.Load(stmInput))
                        {
                            Aspose.Imaging.ImageOptions.TiffOptions createOptions = new Aspose.Imaging.ImageOptions.TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4);
                            createOptions.Compression = Aspose.Imaging.FileFormats.Tiff.Enums.TiffCompressions.CcittFax4;
                            createOptions.Photometric = Aspose.Imaging.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack;
                            image.Save(stmOut, createOptions);
                            result = stmOut.ToArray();
                            stmOut.Dispose();
                        }
                        break;
                    }
            }
        }

        #region Helper methods

        #region Merge TIFF
        /// <summary>
        /// Compression value for each TIFF encoding mode
        /// </summary>
        private static Dictionary<int , long> _encoding_scheme = new Dictionary<int , long>()
            { { 2 , 3}, { 3 , 4 }, {5 , 2} };

        /// <summary>
        /// Joins several TIFF files, in array order, into one multi-page TIFF using the GDI+
        /// multi-frame protocol. It first saves with MultiFrame, then calls SaveAdd with
        /// FrameDimensionPage for every further frame, and finally deletes the input files. An
        /// existing file at the output path is removed before writing starts.
        /// </summary>
        public void MergeTiff(string[] fileNames, string outputFileName)
        {
            if (File.Exists(outputFileName))
            {
                File.Delete(outputFileName);
            }
            ImageCodecInfo codecInfo = GetCodecInfo(TIFF_CODEC);
            EncoderParameters parameters = new EncoderParameters(2);
            parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
            // The compression value comes from _TIFEncodingMode through GetEncoding, so every
            // appended frame is encoded with the same scheme.
            parameters.Param[1] = new EncoderParameter(Encoder.Compression , GetEncoding(_TIFEncodingMode));
            
            using (Image firstImage = Image.FromFile(fileNames[0]))
            {
                // This first Save opens the multi-frame output and writes only the currently
                // active frame of the first file, which is frame 0.
                firstImage.Save(outputFileName, codecInfo, parameters);

                // From this point on, the SaveFlag tells GDI+ that each SaveAdd appends a page to
                // the file that is already open.
                parameters.Param[0] =
                    new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                FrameDimension fd = new FrameDimension(firstImage.FrameDimensionsList[0]);
                // The loop starts at 1 because the initial Save has already written frame 0 of the
                // first file.
                for (int frame = 1; frame < firstImage.GetFrameCount(fd); frame++)
                {
                    firstImage.SelectActiveFrame(fd, frame);
                    firstImage.SaveAdd(firstImage, parameters);
                }

                // The other images stay open until all of their frames have been appended, and are
                // disposed afterwards. Pages come out in file order, then frame order; input files
                // with 2, 1 and 3 frames give a 6-page result.
                Image[] otherImages = new Image[fileNames.Length - 1];
                for (int i = 1; i < fileNames.Length; i++)
                {
                    otherImages[i - 1] = Image.FromFile(fileNames[i]);
                    fd = new FrameDimension(otherImages[i - 1].FrameDimensionsList[0]);
                    for (int frame = 0; frame < otherImages[i - 1].GetFrameCount(fd); frame++)
                    {
                        otherImages[i - 1].SelectActiveFrame(fd, frame);
                        firstImage.SaveAdd(otherImages[i - 1], parameters);
                    }
                }
                foreach (Image image in otherImages)
                {
                    image.Dispose();
                }
            }
            // The per-sheet inputs are deleted once the merge completes. DeleteFile skips any path
            // that no longer exists.
            foreach (string fileName in fileNames)
            {
                DeleteFile(fileName);
            }
        }

        /// <summary>
        /// Fetch Scheme
        /// </summary>
        /// <param name="mode"></param>
        /// <returns>encoding</returns>
        public long GetEncoding(TIFEncodingModes mode)
        {
            long param = 0;
            _encoding_scheme.TryGetValue((int)mode , out param);
            return param;
        }

        /// <summary>
        /// Fetch codec type
        /// </summary>
        /// <param name="codec"></param>
        /// <returns></returns>
        private ImageCodecInfo GetCodecInfo(string codec)
        {
            ImageCodecInfo FindCodecInfo = null;
            foreach (ImageCodecInfo imageCodecInfo in ImageCodecInfo.GetImageEncoders())
            {
                if (imageCodecInfo.MimeType == codec)
                {
                    FindCodecInfo = imageCodecInfo;
                    break;
                }
            }
            return FindCodecInfo;
        }

        /// <summary>
        ///  Delete working files
        /// </summary>
        /// <param name="path"></param>
        private void DeleteFile(string path)
        {
            FileInfo filex = new FileInfo(path);
            if (filex.Exists)
            {
                filex.Delete();
            }
        }

        #endregion

        #endregion
    }
}
