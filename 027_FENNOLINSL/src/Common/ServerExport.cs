/*
 * Handles a MediatR export request by building spreadsheet files from grid rows, or from a Base64
 * xlsx sent by the client, and writing them as pdf, xlsx or csv to an export folder under the temp
 * path. Handle picks the source and splits grid data above 50000 rows into several workbooks
 * unless the file is to be returned directly. It then either emails download links to the user or
 * returns the single file as a base64 data URI. CreateNewWorkBook sets page layout, header and
 * footer, styles, rows and column widths, then hands the workbook to ConvertFile, which writes it.
 */
using FENNOLIN.Entity.Api;
using FENNOLIN.BP.Identity;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.Network.IO;
using FENNOLIN.SL.Managers;
using log4net;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.Pdf;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Printing;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// Serves only as a container for the export request, its result model and the handler that
    /// processes it.
    /// </summary>
    public class ServerExport
    {
        /// <summary>
        /// Export Query
        /// </summary>
        public class ExportQuery : FileData, IRequest<ResponseModel<ExportModel>>
        {
            public ExportQuery()
            {

            }
        }

        /// <summary>
        /// Export Model
        /// </summary>
        public class ExportModel : FileData
        {
            public ExportModel() { }
        }

        /// <summary>
        /// Export Handler
        /// </summary>
        public class ExportHandler : IRequestHandler<ExportQuery, ResponseModel<ExportModel>>
        {
            private readonly ILog _log;
            private readonly IAuthUserContext _authUserContext;
            private readonly IIdentityCollaborator _collaborator;
            private readonly GartevioAppUserManager _manager;

            /// <summary>
            /// All three dependencies are injected. _collaborator sends the download links after a
            /// successful export, and _manager sends the failure email.
            /// </summary>
            public ExportHandler(IAuthUserContext authUserContext,
                            IIdentityCollaborator collaborator,
                            GartevioAppUserManager manager)
            {
                _authUserContext = authUserContext;
                _collaborator = collaborator;
                _manager = manager;
                _log = LogManager.GetLogger(typeof(ExportHandler));
            }

            /// <summary>
            /// Handle 
            /// </summary>
            /// <returns></returns>
            public async Task<ResponseModel<ExportModel>> Handle(ExportQuery request, CancellationToken cancellationToken)
            {
                // Status ends as Success or Error; Data is set only when the file is returned
                // directly.
                var response = new ResponseModel<ExportModel>();
                // The user name and id are read from the auth context keys "USER.NAME" and "UID".
                // They are used only to address the emails and to fill the failure message.
                var username = _authUserContext["USER.NAME"];
                var userId = _authUserContext["UID"];
                var fileExt = request.FileExt;
                // This name is used only in logs and in the failure email. The files actually
                // written get a GUID name from ConvertFile.
                var filename = request.FileName + fileExt;
                _log.Info($"ProcessData: {filename}");

                try
                {
                    var filelist = new List<string>();

                    if (String.IsNullOrEmpty(request.Base64)) //If base64 data is null then export page data.
                    {
                        var data = request.Data;
                        var columns = request.Column;
                        // Field names are compared in lower case, so a column "Amount" matches a
                        // row cell whose field is "amount".
                        var columnField = columns.Select(a => a.Field.ToLower()).ToArray();

                        //Show only the data on the selected column
                        data = data.Select(a => a.Where(column => columnField.Contains(column.Field.ToLower())));

                        //Must split manually for grid 50000 data because the limitation of this package.
                        var gridDataSize = 50000;
                        // This counts rows, not cells.
                        var totalDataSize = data.Count();
                        _log.Info($"Total Data Size: {totalDataSize}");

                        // At or below 50000 rows, or when the file is returned directly, one file
                        // is written; otherwise the rows are cut into parts of at most 50000.
                        if (totalDataSize > gridDataSize && request.IsReturnFile == false)
                        {
                            // Worked example: 120000 rows gives 120000 / 50000 = 2 with remainder
                            // 20000, so splitSize becomes 3 and the parts hold 50000, 50000 and
                            // 20000 rows.
                            var splitSize = totalDataSize / gridDataSize;

                            if (totalDataSize % gridDataSize > 0)
                            {
                                splitSize++;
                            }

                            for (int i = 0; i < splitSize; i++)
                            {
                                var skipSize = gridDataSize * i;
                                // Part i skips the first 50000 * i rows of the same filtered
                                // query, so the parts cover the rows in order with no overlap.
                                var splitData = data.Skip(skipSize).Take(gridDataSize);
                                // Each part gets its own workbook. Its header "Total" therefore
                                // shows the part's row count, not the overall total.
                                var splitFile = CreateNewWorkBook(splitData, columns, request);
                                filelist.Add(splitFile);
                                _log.Info($"Finish: {i + 1}/{splitSize}, Download Path: {splitFile}");
                            }
                        }
                        else
                        {
                            var file = CreateNewWorkBook(data, columns, request);
                            filelist.Add(file);
                        }
                    }
                    else //Export process from javascript
                    {
                        var xlsxProvider = new XlsxFormatProvider();
                        // Convert.FromBase64String throws FormatException on malformed input,
                        // which the catch below turns into an Error response.
                        var base64Data = Convert.FromBase64String(request.Base64);
                        // The client's xlsx is imported and converted as it stands to the
                        // requested extension. The page setup, styles and width rules of
                        // CreateNewWorkBook are not applied on this path.
                        var workbook = xlsxProvider.Import(base64Data);
                        var file = ConvertFile(workbook, request);
                        filelist.Add(file);
                    }

                    //Check is return file
                    if (request.IsReturnFile == false)
                    {
                        _log.Info($"Send Success Email...");

                        // A single path goes through one overload of EmailFileDownloadUrlToUser,
                        // and several paths go through the list overload.
                        if (filelist.Count() == 1)
                        {
                            await _collaborator.EmailFileDownloadUrlToUser(userId, username, filelist.First());
                        }
                        else
                        {
                            await _collaborator.EmailFileDownloadUrlToUser(userId, username, filelist);
                        }
                    }
                    else
                    {
                        // The comparison ignores case. For any other extension, ContentType keeps
                        // whatever value the request already carried.
                        switch (request.FileExt.ToLowerInvariant())
                        {
                            case ".pdf":
                                request.ContentType = "application/pdf";
                                break;
                            case ".xlsx":
                                request.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                                break;
                            case ".csv":
                                request.ContentType = "text/csv";
                                break;
                            default: break;
                        }

                        //Read file to base64
                        var base64 = Convert.ToBase64String(File.ReadAllBytes(filelist[0]));
                        // The whole file goes into a base64 data URI, so response size grows with
                        // the file; the rows are not split in this case, so the one file holds them
                        // all.
                        var dataUri = string.Format("data:{0};base64,{1}", request.ContentType, base64);

                        // FileName is returned without the extension, which is sent separately in
                        // FileExt.
                        response.Data = new ExportModel()
                        {
                            DataUri = dataUri,
                            FileName = request.FileName,
                            FileExt = request.FileExt
                        };
                    }

                    //Return success status code
                    response.Status = Status.Success.ToString();
                }
                catch (System.Exception ex)
                {
                    // Every failure, including bad Base64, bad number strings and file errors,
                    // ends here as an Error response.
                    _log.Error(request.FileName, ex);

                    // The failure email is sent only when the result was meant to be emailed. A
                    // caller expecting the file directly learns of the failure only from the Error
                    // status.
                    if (request.IsReturnFile == false)
                    {
                        var message = @"<b>Hi {username},</b><br/> <p>Export process failed for file: {filename}.</p>";
                        // Both placeholders are filled with HTML-encoded values, so markup
                        // characters in a user or file name show as text in the email body.
                        message = message.Replace("{username}", HttpUtility.HtmlEncode(username));
                        message = message.Replace("{filename}", HttpUtility.HtmlEncode(filename));
                        // This call runs inside the catch block, so any exception it throws is not
                        // caught here and leaves Handle.
                        await _manager.SendEmailAsync(userId, "WelsaRix File Export Failed!", message);
                    }

                    response.Status = Status.Error.ToString();
                    // The message is fixed text; the exception detail goes only to the log.
                    response.Message = "Export process failed!";
                }

                return response;
            }

            /// <summary>
            /// Builds one styled workbook from a batch of rows, converts it through ConvertFile and
            /// returns the output path. The request's ScaleFactor, Margins, FontSize, DateRange and
            /// PageOrientation drive the page layout.
            /// </summary>
            private string CreateNewWorkBook(IEnumerable<IEnumerable<ExcelColumnModel>> data, IEnumerable<ExcelColumnModel> columns, ExportQuery request)
            {
                var workbook = new Workbook();
                var sheet1 = workbook.Worksheets.Add();
                var pageSetup = workbook.ActiveWorksheet.WorksheetPageSetup;
                // The scale defaults to 0.9 by 0.9 unless the request supplies its own.
                var scaleFactor = new Size();
                scaleFactor.Width = 0.9;
                scaleFactor.Height = 0.9;
                pageSetup.PaperType = Telerik.Windows.Documents.Model.PaperTypes.A4;//Change paper type to A4

                //Set override scale factor
                if (!string.IsNullOrEmpty(request.ScaleFactor))
                {
                    // ScaleFactor is read as "width,height", so "0.8,0.7" gives Size(0.8, 0.7).
                    // Fewer than two parts throws IndexOutOfRangeException and non-numeric parts
                    // throw FormatException; both end as an Error response in Handle. double.Parse
                    // uses the current culture's decimal separator.
                    var scales = request.ScaleFactor.Split(',');
                    scaleFactor = new Size(double.Parse(scales[0]), double.Parse(scales[1]));
                }                

                //Add margins
                var defaultMargin = new PageMargins(80, 80, 20);

                // Margins takes three comma-separated numbers in the order of the PageMargins
                // constructor and replaces the 80, 80, 20 default. It follows the same parsing and
                // failure rules as ScaleFactor.
                if (!string.IsNullOrEmpty(request.Margins))
                {
                    var margins = request.Margins.Split(',');
                    defaultMargin = new PageMargins(double.Parse(margins[0]), double.Parse(margins[1]), double.Parse(margins[2]));
                }

                pageSetup.ScaleFactor = scaleFactor;
                pageSetup.Margins = defaultMargin;
                pageSetup.PageOrientation = request.PageOrientation;
                pageSetup.CenterHorizontally = true;

                //Add page header
                var headerFooterSettings = sheet1.WorksheetPageSetup.HeaderFooterSettings;
                // The font size starts from cell A1's default size and is replaced by
                // request.FontSize when one is given.
                var fontSize = sheet1.Cells[0, 0].GetFontSize().Value;

                if (!string.IsNullOrEmpty(request.FontSize))
                {
                    fontSize = double.Parse(request.FontSize);
                }

                // Worked example: a font size of 11 gives the header code "&B&12", so the title
                // prints bold and one point larger than the body.
                var fontSizeControl = Convert.ToInt32(fontSize) + 1;
                var headerFontSize = string.Format("&B&{0}", fontSizeControl);
                // The title is the upper-cased file name; the trailing newline keeps it on its own
                // line within the centre section.
                headerFooterSettings.Header.CenterSection.Text = headerFontSize + request.FileName.ToUpper() + "\n";

                // DateRange must contain a '|' between the two parts. Without one, range[1] throws
                // IndexOutOfRangeException, and a null DateRange throws NullReferenceException;
                // either ends as an Error response.
                var range = request.DateRange.Split('|');
                // The size code is the floored font size, so 10.5 gives "&10" before "From:".
                var rangeText = string.Format("&{0}From: {1} To: {2}", Math.Floor(fontSize).ToString(), range[0], range[1]);
                var totalText = string.Format("&{0}Total: {1} records", Math.Floor(fontSize).ToString(), data.Count());
                // The two leading newlines push the range and total text below the line of the
                // centred title.
                headerFooterSettings.Header.LeftSection.Text = "\n\n" + rangeText;
                headerFooterSettings.Header.RightSection.Text = "\n\n" + totalText;

                //Add page footer
                headerFooterSettings.Footer.CenterSection.Text = "Page &P of &N";

                // Both styles are added to this workbook's style collection and are then referred
                // to by name when cells are written.
                var headerStyleName = CreateHeaderStyle(ref workbook, request);
                var rowStyleName = CreateRowStyle(ref workbook, request);
                // This width budget, 650 in portrait and 988 in landscape, is what
                // AddHeaderRowToExcel divides among columns that have no fixed width.
                var maxWidth = 650.00;
                
                if (request.PageOrientation == Telerik.Windows.Documents.Model.PageOrientation.Landscape)
                {
                    maxWidth = 988.00;
                }

                //Add header to excel
                AddHeaderRowToExcel(ref sheet1, columns, headerStyleName, maxWidth);

                //Add data row to excel
                if (data.Any())
                {
                    _log.Info($"Partial Data Size: {data.Count().ToString()}");
                    _log.Info($"Start Add Row");

                    // Row i of data is written to sheet row i + 1, below the header titles in row
                    // 0.
                    for (int i = 0; i < data.Count(); i++)
                    {
                        var value = data.ElementAt(i);
                        AddRowToExcel(ref sheet1, value, i + 1, rowStyleName);
                    }

                    _log.Info($"Finish Add Row");
                }

                // Auto-fitting runs only after all rows are written, so widths follow the content
                // and replace those set by AddHeaderRowToExcel.
                var firstSelection = sheet1.Columns[0, columns.Count()];
                firstSelection.AutoFitWidth();
                firstSelection.ExpandToFitNumberValuesWidth();

                for (var i = 0; i < columns.Count(); i++)
                {
                    var columnWidth = sheet1.Columns[i].GetWidth().Value.Value;
                    Console.WriteLine("Column {0} width {1}", i, columnWidth);

                    // Every column ends at least 67 wide. For example, a fitted width of 100
                    // becomes 105, while 40 or 65 becomes 67.
                    if (columnWidth > 65.0)
                    {
                        sheet1.Columns[i].SetWidth(new ColumnWidth(columnWidth + 5.0, true));
                    }
                    else
                    {
                        sheet1.Columns[i].SetWidth(new ColumnWidth(67.0, true));
                    }
                }

                //Convert file to the specific format
                var outputFile = ConvertFile(workbook, request);
                // The sheet and workbook are disposed only after ConvertFile has finished writing
                // the file.
                sheet1.Dispose();
                workbook.Dispose();
                return outputFile;
            }


            /// <summary>
            /// Writes the workbook to a newly named file under an "export" folder in the app's temp
            /// path and returns that path. The caller's FileName appears only in the log lines.
            /// </summary>
            private string ConvertFile(Workbook workbook, ExportQuery request)
            {
                var xlsxProvider = new XlsxFormatProvider();
                var format = request.FileExt;
                var filename = request.FileName + format;
                var fileNameGuid = Guid.NewGuid().ToString();
                // An extension that contains any character from Path.GetInvalidFileNameChars
                // throws ArgumentException, which Handle reports as an Error response.
                if (format != null && format.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("Invalid file extension.");
                // For example, ".pdf" gives the relative name "export\<guid>.pdf", which
                // MapTempPath then maps under the temp path.
                var newFileName = string.Format(@"{0}\{1}", "export", fileNameGuid + format);
                var outputFile = new AppServer().MapTempPath(newFileName);
                var directory = Path.GetDirectoryName(outputFile);

                using (var fileManager = new FileManager())
                {
                    // The export folder is created before any stream opens the output path.
                    fileManager.CreateDirectory(directory);
                }

                // Matching is exact and case-sensitive; only ".pdf", ".xlsx" and ".csv" written
                // this way produce a file.
                switch (format)
                {
                    case ".pdf":
                        _log.Info($"Start pdf conversion: {filename}");
						var provider = new PdfFormatProvider();	

                        // File.OpenWrite does not truncate an existing file, unlike
                        // FileMode.Create below. Because each path carries a new GUID, the target
                        // does not exist yet.
                        using (var stream = File.OpenWrite(outputFile))
                        {
                            provider.Export(workbook, stream);
                        }

                        _log.Info($"Finish pdf conversion: {filename}");
                        break;
                    case ".xlsx":
                        _log.Info($"Start xlsx conversion: {filename}");

                        using (Stream output = new FileStream(outputFile, FileMode.Create))
                        {
                            xlsxProvider.Export(workbook, output);
                        }

                        _log.Info($"Finish xlsx conversion: {filename}");
                        break;
                    case ".csv":
                        _log.Info($"Start csv conversion: {filename}");
                        // HasHeaderRow lives on the concrete CsvFormatProvider, so the interface
                        // reference is cast back in order to set it before export.
                        IWorkbookFormatProvider csvFormatProvider = new CsvFormatProvider();
                        (csvFormatProvider as CsvFormatProvider).Settings.HasHeaderRow = true;

                        using (Stream output = new FileStream(outputFile, FileMode.Create))
                        {
                            csvFormatProvider.Export(workbook, output);
                        }

                        _log.Info($"Finish csv conversion: {filename}");
                        break;
                    default:
                        break;
                }

                return outputFile;
            }

            /// <summary>
            /// Add Header row to excel
            /// </summary>
            /// <param name="worksheet"></param>
            /// <param name="columns"></param>
            /// <param name="styleName"></param>
            /// <param name="maxWidth"></param>
            private void AddHeaderRowToExcel(ref Worksheet worksheet, IEnumerable<ExcelColumnModel> columns, string styleName, double maxWidth)
            {
                // With no columns, nothing is written and no width is computed, so the division
                // below never runs on an empty list.
                if (columns.Any())
                {
                    var sizeColumns = columns.Where(a => !String.IsNullOrEmpty(a.Width) && !a.Width.ToLower().Equals("auto"));
                    var mergedWidth = sizeColumns.Select(a => double.Parse(a.Width)).Sum();
                    // Worked example: with maxWidth 650 and widths "100", "auto", "" and "150",
                    // mergedWidth is 250 from two sized columns, so each of the other two gets
                    // (650 - 250) / 2 = 200. If every column is sized, the divisor is 0, but
                    // autoWidth is then never applied.
                    var autoWidth = (maxWidth - mergedWidth) / (columns.Count() - sizeColumns.Count());
                    var startColumn = 0;

                    for (int i = 0; i < columns.Count(); i++)
                    {
                        var column = columns.ElementAt(i);
                        ICellValue cellValue = CellValueFactory.CreateTextCellValue(column.Title);

                        // startColumn stays 0 and is used as the row index, so every title lands
                        // in row 0 at column i.
                        worksheet.Cells[startColumn, i].SetStyleName(styleName);
                        worksheet.Cells[startColumn, i].SetValue(cellValue);

                        //Set default column width
                        ColumnSelection column1 = worksheet.Columns[i];

                        // "auto" is matched ignoring case, so "Auto" counts as auto. Any other
                        // value must parse as a number, so "100px" throws FormatException.
                        if (!String.IsNullOrEmpty(column.Width) && !column.Width.ToLower().Equals("auto"))
                        {
                            ColumnWidth width1 = new ColumnWidth(double.Parse(column.Width), true);
                            column1.SetWidth(width1);
                        }
                        else
                        {
                            ColumnWidth width1 = new ColumnWidth(autoWidth, true);
                            column1.SetWidth(width1);
                        }
                    }
                }
            }

            /// <summary>
            /// Add Row to excel
            /// </summary>
            /// <param name="worksheet"></param>
            /// <param name="columns"></param>
            /// <param name="row"></param>
            /// <param name="styleName"></param>
            private void AddRowToExcel(ref Worksheet worksheet, IEnumerable<ExcelColumnModel> columns, int row, string styleName)
            {
                // A row with no cells writes nothing, which leaves that sheet row empty.
                if (columns.Any())
                {
                    //Write data to row
                    //For the columns data will start with zero
                    for (int i = 0; i < columns.Count(); i++)
                    {
                        var column = columns.ElementAt(i);
                        // Every value is written as a text cell, so numbers in the data are stored
                        // as text in the sheet.
                        ICellValue cellValue = CellValueFactory.CreateTextCellValue(column.Value);
                        // The target column comes from the cell's Hidden value through
                        // ConvertToInt, not from the loop index i, so the cell order within a row
                        // does not decide placement.
                        var hiddenColumn = column.Hidden.ConvertToInt();

                        worksheet.Cells[row, hiddenColumn].SetStyleName(styleName);
                        worksheet.Cells[row, hiddenColumn].SetValue(cellValue);
                    }
                }
            }

            /// <summary>
            /// Create header style through workbook
            /// </summary>
            /// <returns></returns>
            private string CreateHeaderStyle(ref Workbook workbook, ExportQuery request)
            {
                // The name is fixed. The style is added to the given workbook and its name is
                // returned, so cells can refer to it.
                var excelStyleName = "fxcheaderstyle";
                var excelStyle = workbook.Styles.Add(excelStyleName, CellStyleCategory.Custom, true);
                // All property changes sit between BeginUpdate and EndUpdate, which applies them
                // to the style as one update.
                excelStyle.BeginUpdate();

                //Header border
                var fontBorder = new CellBorder(CellBorderStyle.Thin, new ThemableColor(System.Windows.Media.Colors.Black));
                excelStyle.LeftBorder = fontBorder;
                excelStyle.TopBorder = fontBorder;
                excelStyle.RightBorder = fontBorder;
                excelStyle.BottomBorder = fontBorder;

                //Header fill color 
                IFill fill = new PatternFill(PatternType.Solid, System.Windows.Media.Colors.LightGray, System.Windows.Media.Colors.LightGray);
                excelStyle.Fill = fill;

                //Header Font style
                excelStyle.HorizontalAlignment = RadHorizontalAlignment.Center;
                excelStyle.VerticalAlignment = RadVerticalAlignment.Center;
                excelStyle.IsBold = true;
                excelStyle.IsWrapped = true;

                // The font size changes only when the request gives one; otherwise the style keeps
                // the workbook default. A malformed value throws FormatException.
                if (!string.IsNullOrEmpty(request.FontSize))
                {
                    excelStyle.FontSize = double.Parse(request.FontSize);
                }

                excelStyle.EndUpdate();
                return excelStyleName;
            }

            /// <summary>
            /// Create row style through workbook
            /// </summary>
            /// <returns></returns>
            private string CreateRowStyle(ref Workbook workbook, ExportQuery request)
            {
                // This row style differs from the header style in its left and bottom alignment,
                // no fill, no bold and no wrapping.
                var excelStyleName = "fxcrowstyle";
                var excelStyle = workbook.Styles.Add(excelStyleName, CellStyleCategory.Custom, true);
                excelStyle.BeginUpdate();

                //Row border
                var fontBorder = new CellBorder(CellBorderStyle.Thin, new ThemableColor(System.Windows.Media.Colors.Black));
                excelStyle.LeftBorder = fontBorder;
                excelStyle.TopBorder = fontBorder;
                excelStyle.RightBorder = fontBorder;
                excelStyle.BottomBorder = fontBorder;

                //Row Font style
                excelStyle.HorizontalAlignment = RadHorizontalAlignment.Left;
                excelStyle.VerticalAlignment = RadVerticalAlignment.Bottom;
                excelStyle.IsBold = false;

                if (!string.IsNullOrEmpty(request.FontSize))
                {
                    excelStyle.FontSize = double.Parse(request.FontSize);
                }

                excelStyle.EndUpdate();
                return excelStyleName;
            }
        }
    }
}
