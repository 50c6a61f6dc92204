/*
 * Exports tabular data, received as a MediatR request, to a PDF, XLSX or CSV file written under
 * the app's temp export folder. Handle takes one of two routes. It can build workbooks from the
 * posted rows and columns through CreateNewWorkBook, which sets up the page, the styles, a header
 * row and the data rows. Or it can import a finished XLSX sent as Base64. Both routes end in
 * ConvertFile, which writes the file and returns its path. Those paths are then emailed to the
 * current user as download links or, when IsReturnFile is set, the first one is read back and
 * returned as a data URI.
 */
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Identity;
using FENNOLIN.BP.Identity;
using FENNOLIN.Img.Img2PDF;
using FENNOLIN.Network.IO;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Managers;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
 using System.Threading.Tasks;
using System.Web;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.Pdf;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Printing;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;
using System.Windows.Media;
using FENNOLIN.SL.Common;

namespace FENNOLIN.SL.Admin.Utilities
{
    public class Report
    {
        /// <summary>
        /// Request for one export: FileData holds the rows, columns, file name, extension and
        /// layout options the handler reads, and the handler answers with a ResponseModel wrapping
        /// an ExportModel.
        /// </summary>
        public class ExportQuery : FileData, IRequest<ResponseModel<ExportModel>>
        {
            public string Direction { get; set; }
        }

        /// <summary>
        /// Filled only on the IsReturnFile route, where Handle sets DataUri, FileName and FileExt.
        /// </summary>
        public class ExportModel : FileData { }

        /// <summary>
        /// Runs the whole export inside Handle; the private helpers share no state beyond the
        /// logger and the injected services.
        /// </summary>
        public class ExportHandler : IRequestHandler<ExportQuery, ResponseModel<ExportModel>>
        {
            private readonly ILog _log;
            private readonly IAuthUserContext _authUserContext;
            private readonly IIdentityCollaborator _collaborator;
            /// <summary>
            /// Used only on the failure path, to email the user that the export failed.
            /// </summary>
            private readonly GartevioAppUserManager _manager;

            public ExportHandler(IAuthUserContext authUserContext, IIdentityCollaborator collaborator, GartevioAppUserManager manager)
            {
                _authUserContext = authUserContext;
                _collaborator = collaborator;
                _manager = manager;

                // The logger is named after the handler type, so every export log line from here
                // shares that name.
                _log = LogManager.GetLogger(typeof(ExportHandler));
            }

            public async Task<ResponseModel<ExportModel>> Handle(ExportQuery request, CancellationToken cancellationToken)
            {
                var response = new ResponseModel<ExportModel>();
                // The user name and id come from the authenticated context and are used both for
                // the success email and for the failure email.
                var username = _authUserContext["USER.NAME"];
                var userId = _authUserContext["UID"];
                var fileExt = request.FileExt;
                var filename = $"{request.FileName}{fileExt}";
                _log.Info($"ProcessData: {filename}");
                try
                {
                    List<string> importIds = new List<string>();

                    // An empty Base64 means only rows and columns were posted, so the workbook is
                    // built here; otherwise the client sent a finished workbook with its own
                    // header and footer.
                    if (String.IsNullOrEmpty(request.Base64))
                    {
                        //Data Only
                        var records = request.Data;
                        // The filter is deferred, so the "px" stripping runs each time columns is
                        // enumerated; a width such as "120px" becomes "120" before
                        // AddHeaderRowToExcel parses it, and hidden columns are dropped.
                        var columns = request.Column.Where(a => {
                            a.Width = a.Width.EndsWith("px") ? a.Width.Remove(a.Width.Length - 2) : a.Width;

                            return !a.Hidden.ToBoolean();
                        });
                        // Field names are lower-cased here and in the row filter, so matching of
                        // cells to columns ignores case.
                        var columnField = columns.Select(a => a.Field.ToLower()).ToArray();

                        // Each row keeps only cells whose field is a visible column; cells stay in
                        // the row's own order, so they sit under the right header only when rows
                        // list fields in the same order as Column.
                        records = records.Select(a => {
                            a = a.Where(column => columnField.Contains(column.Field.ToLower()));

                            return a;
                        });

                        // Above this many rows the emailed export is split into several files of
                        // at most this size each.
                        var totalGenPerSheet = 50000;
                        var totalSize = records.Count();
                        _log.Info("Total Data Size: " + totalSize);
                        if (totalSize > totalGenPerSheet && !request.IsReturnFile)
                        {
                            // Ceiling division: 120000 rows give (120000 + 49999) / 50000 = 3
                            // files, holding 50000, 50000 and 20000 rows.
                            var loopCount = (totalSize + totalGenPerSheet - 1) / totalGenPerSheet;

                            for (int i = 0; i < loopCount; i++)
                            {
                                var skipAmount = totalGenPerSheet * i;
                                var partialData = records.Skip(skipAmount).Take(totalGenPerSheet);
                                var id = CreateNewWorkBook(partialData, columns, request);
                                importIds.Add(id);
                                _log.Info("Finish: " + (i + 1) + "/" + loopCount + ", Download Path: " + id);
                            }
                        }
                        else
                        {
                            // Also taken when IsReturnFile is set, whatever the size, since only
                            // one file can go back in the response.
                            var id = CreateNewWorkBook(records, columns, request);
                            importIds.Add(id);
                        }
                    }
                    else
                    {
                        //With Header and Footer
                        XlsxFormatProvider provider = new XlsxFormatProvider();
                        // The decoded bytes are read as XLSX whatever FileExt says; ConvertFile
                        // then writes them out in the requested format.
                        Byte[] bytes = Convert.FromBase64String(request.Base64);

                        Workbook workbook = provider.Import(bytes);
                        var id = ConvertFile(workbook, request);

                        importIds.Add(id);
                    }
                    
                    // When the file goes back in the response, only importIds[0] is read. The
                    // rows are not split in that case, so the one file holds them all.
                    if(!request.IsReturnFile)
                    {
                        _log.Info($"Send Success Email...");

                        // The single-id and list overloads of the collaborator are picked by
                        // count, so an unsplit export sends one link.
                        if(importIds.Count() == 1)
                            await _collaborator.EmailFileDownloadUrlToUser(userId, username, importIds.First());
                        else
                            await _collaborator.EmailFileDownloadUrlToUser(userId, username, importIds);
                    }
                    else{

                        // Any other extension leaves ContentType as the request sent it, and that
                        // value goes into the data URI.
                        switch (request.FileExt)
                        {
                            case ".pdf": request.ContentType = "application/pdf"; break;
                            case ".xlsx": request.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; break;
                            case ".csv": request.ContentType = "text/csv"; break;
                        }

                        // The whole file is read into memory and Base64-encoded, then wrapped as
                        // data:<type>;base64,<payload>.
                        var data1 = Convert.ToBase64String(System.IO.File.ReadAllBytes(importIds[0]));
                        var datauri = string.Format("data:{0};base64,{1}", request.ContentType, data1);
                        response.Data = new ExportModel(){
                            DataUri=datauri,
                            FileName = request.FileName,
                            FileExt = request.FileExt
                        };
                    }
                    

                    response.Status = Status.Success.ToString();
                }
                catch (Exception ex)
                {
                    // The file name is logged with the exception; the exception text itself never
                    // reaches the response.
                    _log.Error(request.FileName, ex);
                    if (!request.IsReturnFile)
                    {
                        // The placeholders are replaced with HTML-encoded values, so markup in the
                        // user name or file name is shown as text in the email body.
                        var body = "<b>Hi {username},</b><br/> <p>Export process failed for file: {filename}.</p>";
                        body = body.Replace("{username}", HttpUtility.HtmlEncode(username));
                        body = body.Replace("{filename}", HttpUtility.HtmlEncode(filename));

                        await _manager.SendEmailAsync(userId, "WelsaRix File Export Failed!", body);
                    }

                    // Both routes end with a status; on failure the caller gets a fixed message
                    // and no Data.
                    response.Status = Status.Error.ToString();
                    response.Message = "Export process failed!";
                }

                return response;
            }

            /// <summary>
            /// Builds one A4 workbook from a slice of rows, applies layout options from the
            /// request, and hands it to ConvertFile; returns the written file path and disposes the
            /// worksheet and workbook afterwards.
            /// </summary>
            private string CreateNewWorkBook(IEnumerable<IEnumerable<ExcelColumnModel>> data, IEnumerable<ExcelColumnModel> columns, Report.ExportQuery request)
            {
                Workbook workbook = new Workbook();
                Worksheet worksheet = workbook.Worksheets.Add();

                WorksheetPageSetup sheetPageSetup = workbook.ActiveWorksheet.WorksheetPageSetup;
                sheetPageSetup.PaperType = PaperTypes.A4;

                // ScaleFactor is "width,height", such as "0.8,0.8"; parsing errors or a missing
                // second value throw and end up in Handle's catch.
                var scaleWidthFactor = new System.Windows.Size(0.9, 0.9);
                if(!String.IsNullOrEmpty(request.ScaleFactor))
                {
                    var split = request.ScaleFactor.Split(',');
                    scaleWidthFactor = new System.Windows.Size(Double.Parse(split[0]), Double.Parse(split[1]));
                }

                // Margins takes three comma-separated numbers passed to PageMargins in the same
                // order as these defaults.
                var worksheetPageMargins = new PageMargins(100, 80, 20);
                if(!String.IsNullOrEmpty(request.Margins))
                {
                    var split = request.Margins.Split(',');
                    worksheetPageMargins = new PageMargins(Double.Parse(split[0]), Double.Parse(split[1]), Double.Parse(split[2]));
                }

                sheetPageSetup.ScaleFactor = scaleWidthFactor;
                sheetPageSetup.Margins = worksheetPageMargins;
                sheetPageSetup.PageOrientation = request.PageOrientation;
                var headerSetup = worksheet.WorksheetPageSetup.HeaderFooterSettings;

                // Without a FontSize in the request, the default font size of cell A1 in the new
                // sheet is used.
                var fontSize = worksheet.Cells[0, 0].GetFontSize().Value;
                if (!String.IsNullOrEmpty(request.FontSize))
                {
                    fontSize = Double.Parse(request.FontSize);
                }
                // Header codes: &B turns on bold and &<n> sets the font size, so a size of 10
                // yields "&B&11", making the title one point larger than the body.
                int sizeA = System.Convert.ToInt32(fontSize) + 1;
                var boldFormat = string.Format("&B&{0}", sizeA);
                headerSetup.Header.CenterSection.Text = boldFormat + request.FileName.ToUpper() + "\n";

                // DateRange must be "from|to"; with no "|" the index 1 lookup throws, which Handle
                // reports as a failed export.
                var dateRange = request.DateRange.Split('|');
                // Math.Floor keeps the size code an integer, so 10.5 yields "&10From: ... To:
                // ...".
                var subHeaderContent = string.Format("&{0}From: {1} To: {2}", Math.Floor(fontSize).ToString(), dateRange[0], dateRange[1]);
                // The leading line breaks push the date range below the centred title, which ends
                // with its own line break.
                headerSetup.Header.LeftSection.Text = "\n\n" + subHeaderContent;
                // &P and &N are the current page number and the total page count.
                headerSetup.Footer.CenterSection.Text = "Page &P of &N";

                // Both styles must exist in the workbook before the header and data cells refer to
                // them by name.
                var headerStyleName = CreateHeaderStyle(ref workbook, request);
                var rowStyleName = CreateRowStyle(ref workbook, request);

                // The width budget that AddHeaderRowToExcel shares out among the columns;
                // landscape gets the larger budget.
                double maxWidth = 650;
                if(request.PageOrientation == PageOrientation.Landscape)
                {
                    maxWidth = 988;
                }

                AddHeaderRowToExcel(ref worksheet, columns, headerStyleName, maxWidth);
                if(data.Any())
                {
                    _log.Info("Partial Data Size: " + data.Count());
                    _log.Info("Start Add Row");
                    for (int i = 0; i < data.Count(); i++)
                    {
                        var item = data.ElementAt(i);
                        // Rows start at 1 because row 0 holds the column titles.
                        AddRowToExcel(ref worksheet, item, i + 1, rowStyleName);
                    }
                    _log.Info("Finish Add Row");
                }

                var id = ConvertFile(workbook, request);

                worksheet.Dispose();
                workbook.Dispose();

                return id;
            }

            /// <summary>
            /// Writes the workbook to export\&lt;new GUID&gt;&lt;ext&gt; in the temp folder and
            /// returns that full path; only ".pdf", ".xlsx" and ".csv" produce a file, and for any
            /// other extension the path is returned with nothing written.
            /// </summary>
            private string ConvertFile(Workbook workbook, ExportQuery request)
            {
                XlsxFormatProvider provider = new XlsxFormatProvider();
                var fileExt = request.FileExt;
                var filename = $"{request.FileName}{fileExt}";

                var guid = Guid.NewGuid().ToString();
                // The extension is the only part of the name taken from the request, so it is
                // checked for characters not allowed in file names before it becomes part of the
                // path.
                if (fileExt != null && fileExt.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("Invalid file extension.");
                var filenameWithGuid = $"{guid}{fileExt}";
                var path = $"export\\{filenameWithGuid}";
                var tempPath = new AppServer().MapTempPath(path);
                var dir = Path.GetDirectoryName(tempPath);

                using (var fm = new FileManager())
                {
                    // Creating the export folder first lets the file streams below open their path
                    // even on a fresh server.
                    fm.CreateDirectory(dir);
                }

                switch (fileExt)
                {
                    case ".pdf":
                        {
                            _log.Info("Start pdf conversion: " + filename);
                            var pdfFormatProvider = new PdfFormatProvider();

                            // The GUID name makes the target a new file, so OpenWrite starts from
                            // an empty file here.
                            using (Stream stream = File.OpenWrite(tempPath))
                            {
                                pdfFormatProvider.Export(workbook, stream);
                            }
                            _log.Info("Finish pdf conversion: " + filename);
                            break;
                        }

                    case ".xlsx":
                        {
                            _log.Info("Start xlsx conversion: " + filename);
                            using (Stream output = new FileStream(tempPath, FileMode.Create))
                            {
                                provider.Export(workbook, output);
                            }

                            _log.Info("Finish xlsx conversion: " + filename);
                            break;
                        }

                    case ".csv":
                        {
                            _log.Info("Start csv conversion: " + filename);
                            // CSV keeps only cell values; page setup, styles and header text set
                            // on the workbook are not part of the output.
                            IWorkbookFormatProvider export = new CsvFormatProvider();
                            using (Stream stream = new FileStream(tempPath, FileMode.Create))
                            {
                                export.Export(workbook, stream);
                            }
                            _log.Info("Finish csv conversion: " + filename);
                            break;
                        }
                }

                return tempPath;
            }

            /// <summary>
            /// Writes the titles into row 0 and sets each column width: fixed widths are kept when
            /// they fit, and what is left of maxWidth is split evenly among the "auto" or
            /// empty-width columns.
            /// </summary>
            private void AddHeaderRowToExcel(ref Worksheet worksheet, IEnumerable<ExcelColumnModel> columns, string styleName, double maxWidth)
            {
                if (columns.Any())
                {
                    var fixedWidthColumn = columns.Where(a => !String.IsNullOrEmpty(a.Width) && !a.Width.ToLower().Equals("auto"));
                    // Widths must already be bare numbers; Handle strips a trailing "px" before
                    // they arrive here, and anything else that fails double.Parse throws.
                    var totalFixedWidth = fixedWidthColumn.Select(a => double.Parse(a.Width)).Sum();
                    // With maxWidth 650 and fixed widths 100 and 150, 400 is left; two auto
                    // columns then get 200 each.
                    var remainingWidth = maxWidth  - totalFixedWidth;
                    // When the fixed widths leave no room, each auto column takes an even share of
                    // the page (maxWidth / columns) and the fixed columns are scaled into the rest.
                    var autoWidth = remainingWidth < 0 ? maxWidth / columns.Count() * (columns.Count() - fixedWidthColumn.Count()) : remainingWidth;
                    // When every column is fixed this divides by zero, which for doubles yields
                    // infinity or NaN, but widthPerColumn is then never read.
                    var widthPerColumn = autoWidth / (columns.Count() - fixedWidthColumn.Count());

                    int row = 0;
                    for (int i = 0; i < columns.Count(); i++)
                    {
                        var column = columns.ElementAt(i);
                        ICellValue cellValue = CellValueFactory.CreateTextCellValue(column.Title);

                        worksheet.Cells[row, i].SetStyleName(styleName);
                        worksheet.Cells[row, i].SetValue(cellValue);

                        ColumnSelection columnSelection = worksheet.Columns[i];
                        if(!String.IsNullOrEmpty(column.Width) && !column.Width.ToLower().Equals("auto"))
                        {
                            double width = double.Parse(column.Width);
                            // When the fixed widths add up to more than maxWidth, they are scaled
                            // to fit exactly beside the auto columns. With widths 400 and 400, no
                            // auto column and a maxWidth of 650, each becomes 400 / (800 / 650) = 325.
                            if (remainingWidth < 0)
                            {
                                width = width / (totalFixedWidth / (maxWidth - autoWidth));
                            }
                            
                            // Both branches set widths from computed numbers, with true passed
                            // alongside; the same pair is used for fixed and auto columns.
                            ColumnWidth columnWidth = new ColumnWidth(width, true);
                            columnSelection.SetWidth(columnWidth);
                        }
                        else
                        {
                            ColumnWidth columnWidth = new ColumnWidth(widthPerColumn, true);
                            columnSelection.SetWidth(columnWidth);
                        }
                    }
                }
            }

            /// <summary>
            /// Writes one data row as text cells, so numbers and dates stay as strings in the
            /// output; cell i goes into column i in the row's own order.
            /// </summary>
            private void AddRowToExcel(ref Worksheet worksheet, IEnumerable<ExcelColumnModel> columns, int row, string styleName)
            {
                if (columns.Any())
                {
                    for (int i = 0; i < columns.Count(); i++)
                    {
                        var column = columns.ElementAt(i);
                        ICellValue cellValue = CellValueFactory.CreateTextCellValue(column.Value);

                        worksheet.Cells[row, i].SetStyleName(styleName);
                        worksheet.Cells[row, i].SetValue(cellValue);
                    }
                }
            }

            /// <summary>
            /// Registers the bold, grey-filled, centred, wrapped header style under a fixed name
            /// and returns that name; the font size is set only when the request gives one.
            /// </summary>
            private string CreateHeaderStyle(ref Workbook workbook, ExportQuery request)
            {
                var headerStyleName = "fxcheaderstyle";
                CellStyle style = workbook.Styles.Add(headerStyleName, CellStyleCategory.Custom, true);
                // Changes made between BeginUpdate and EndUpdate are applied to the style
                // together.
                style.BeginUpdate();
                CellBorder border = new CellBorder(CellBorderStyle.Thin, new ThemableColor(Colors.Black));
                style.LeftBorder = border;
                style.TopBorder = border;
                style.RightBorder = border;
                style.BottomBorder = border;

                IFill fill = new PatternFill(PatternType.Solid, Colors.LightGray, Colors.LightGray);
                style.Fill = fill;
                style.HorizontalAlignment = Telerik.Windows.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center;
                style.VerticalAlignment = Telerik.Windows.Documents.Spreadsheet.Model.RadVerticalAlignment.Center;
                style.IsBold = true;
                style.IsWrapped = true;
                
                if (!String.IsNullOrEmpty(request.FontSize))
                {
                    style.FontSize = Double.Parse(request.FontSize);
                }
               
                style.EndUpdate();

                return headerStyleName;
            }

            /// <summary>
            /// Same borders as the header style but left/top aligned, not bold and without fill;
            /// the variable name is reused, yet the returned name is the row style's.
            /// </summary>
            private string CreateRowStyle(ref Workbook workbook, ExportQuery request)
            {
                var headerStyleName = "fxcrowstyle";
                CellStyle rowStyle = workbook.Styles.Add(headerStyleName, CellStyleCategory.Custom, true);
                rowStyle.BeginUpdate();
                CellBorder border = new CellBorder(CellBorderStyle.Thin, new ThemableColor(Colors.Black));
                rowStyle.LeftBorder = border;
                rowStyle.TopBorder = border;
                rowStyle.RightBorder = border;
                rowStyle.BottomBorder = border;
                rowStyle.HorizontalAlignment = Telerik.Windows.Documents.Spreadsheet.Model.RadHorizontalAlignment.Left;
                rowStyle.VerticalAlignment = Telerik.Windows.Documents.Spreadsheet.Model.RadVerticalAlignment.Top;
                rowStyle.IsBold = false;
                rowStyle.IsWrapped = true;
                
                if (!String.IsNullOrEmpty(request.FontSize))
                {
                    rowStyle.FontSize = Double.Parse(request.FontSize);
                }
               
                rowStyle.EndUpdate();

                return headerStyleName;
            }

            /// <summary>
            /// Writes bytes to the temp folder, under an optional subfolder joined with a
            /// backslash, replacing any file already there, and returns the full path.
            /// </summary>
            private string SaveToTemp(string fileName, byte[] fileBytes, string path = "")
            {
                var server = new AppServer();
                var filename = path != "" ? $"{path}\\{fileName}" : fileName;
                var filePath = server.MapTempPath(filename);
                if (System.IO.File.Exists(filePath)) System.IO.File.Delete(filePath);

                using (var fm = new FileManager())
                {
                    // A false result from DropFile is turned into an exception, so callers get
                    // either a written file or a throw.
                    if (!fm.DropFile(filePath, fileBytes)) throw new Exception("Error dropping import file!");
                }

                return filePath;
            }

            /// <summary>
            /// Converts a stream with ConverTiffToPDF and returns the PDF bytes, or null when the
            /// converter returns no stream; the input stream is disposed in both cases.
            /// </summary>
            private static byte[] ConvertIntoPdf(System.IO.Stream stream)
            {
                byte[] pdfFile = null;

                using (var outputStream = new Converter().ConverTiffToPDF(stream))
                {
                    if (outputStream != null) pdfFile = (outputStream as MemoryStream).ToArray();
                }

                stream.Dispose();

                return pdfFile;
            }
        }
    }
}
