/*
 * Exposes HTTP POST endpoints that export report files sent as Base64 inside a FileData body. The
 * client export decodes the bytes and returns them straight back as a download. Both server export
 * routes start ProcessData on a background task and report success right away, before any file
 * work is done. ProcessData always saves the bytes as an .xlsx in an "excel" temp folder. When a
 * PDF is requested, it also renders that file, converts the rendered buffer to PDF and saves the
 * result in a "pdf" temp folder, logging each step.
 */
using WelsaRix.Report.Api;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Api;
using FENNOLIN.Img.Img2PDF;
using FENNOLIN.Network.IO;
using FENNOLIN.SL;
using FENNOLIN.SL.Common;
using log4net;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;

namespace WelsaRix.Reporting.Api.Controllers
{
    public class ExportController : ApiController
    {
        ILog log = LogManager.GetLogger(typeof(LoggerManager));

        [HttpPost]
        [Route("api/export/clientexport")]
        public HttpResponseMessage Export([FromBody] FileData file)
        {
            // FromBase64String throws FormatException on malformed input, and this action does not
            // catch it.
            var byteinfo = System.Convert.FromBase64String(file.Base64);

            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content = new StreamContent(new MemoryStream(byteinfo));
            result.Content.Headers.ContentType = new MediaTypeHeaderValue(file.ContentType);
            result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = file.FileName };

            return result;
        }

        [HttpPost]
        [Route("api/export/serverexport")]
        public ResponseModel<FileData> TestReportData2Export([FromBody]FileData data)
        {
            ResponseModel<FileData> response = new ResponseModel<FileData>();

            // Once started, the task runs on the thread pool, and the response reports Success
            // whatever happens to it later. Failures show up only in the log.
            Task process = new Task(() => 
            {
                ProcessData(data);
            });
            process.Start();
            response.Status = Status.Success.ToString();
            return response;
        }

        [HttpPost]
        [Route("api/export/serverexport2")]
        public ResponseModel<FileData> TestReportData2Export2([FromBody]FileData data)
        {
            // Behaves the same as serverexport, and both routes share ProcessData.
            ResponseModel<FileData> response = new ResponseModel<FileData>();

            Task process = new Task(() => {
                ProcessData(data);
            });
            process.Start();
            response.Status = Status.Success.ToString();
            return response;
        }

        private async void ProcessData(FileData fileData)
        {
            try
            {
                byte[] byteinfo = System.Convert.FromBase64String(fileData.Base64);
                string fileName = fileData.FileName;
                // The Excel copy is written before the extension is checked, so it is kept even
                // when a PDF is also produced.
                string fullname = SaveToTemp(fileName + ".xlsx", byteinfo, "excel");
                log.Info("ProcessData: " + fileData.FileName);
                // Equals is case-sensitive, so ".PDF" skips conversion. A null FileExt throws, and
                // the catch below logs it.
                if (fileData.FileExt.Equals(".pdf"))
                {
                    RenderAdhoc renderAdhoc = new RenderAdhoc();
                    renderAdhoc.Render(fullname, out byte[] buffer);
                    using (Stream tifStream = new MemoryStream(buffer))
                    {
                        log.Info("Converted to Tif: " + fileData.FileName);
                        // ConvertIntoPdf disposes tifStream itself before this using block ends.
                        byteinfo = ConvertIntoPdf(tifStream);
                        fullname = SaveToTemp(fileName + ".pdf", byteinfo, "pdf");
                        log.Info("Converted to Pdf: " + fileData.FileName);
                    }
                }
                log.Info("Finish: " + fileData.FileName);
                log.Info("Download Path: " + fullname);
            }
            catch (Exception ex)
            {
                // ProcessData returns nothing, so this log entry is the only record of a failure.
                log.Error(fileData.FileName, ex);
            }
        }

        private static byte[] ConvertIntoPdf(Stream stream)
        {
            Converter converter = new Converter();
            byte[] result = null;
            using (Stream pdfStream = converter.ConverTiffToPDF(stream))
            {
                if (pdfStream != null)
                {
                    // If the converter returns null, result stays null and that null is returned.
                    result = (pdfStream as MemoryStream).ToArray();
                }
            }
            stream.Dispose();
            return result;
        }

        private string SaveToTemp(string fileName, byte[] fileBytes, string path = "")
        {
            AppServer appServer = new AppServer();
            // Any directory part of the name is dropped, so "a\\rep.xlsx" becomes "rep.xlsx".
            fileName = Path.GetFileName(fileName);
            // For example, "excel" and "rep.xlsx" give "excel\\rep.xlsx". An empty path uses the
            // bare file name.
            string subPath = (path != "" ? string.Format("{0}\\{1}", path, fileName) : fileName);
            string fullpTemp = appServer.MapTempPath(subPath);
            // Deleting an existing file means a repeat export with the same name replaces the
            // earlier one.
            if (File.Exists(fullpTemp))
            {
                File.Delete(fullpTemp);
            }
            using (FileManager fileMgr = new FileManager())
            {
                // A false result from DropFile becomes an exception, which reaches ProcessData's
                // catch.
                if (!fileMgr.DropFile(fullpTemp, fileBytes))
                    throw new Exception("Error dropping import file!");
            }
            return fullpTemp;
        }
    }
}
