/*
 * Installs a product license. Handle takes the license text from an uploaded file or from Content,
 * requires it to verify online or offline, loads it into the injected ILicense, and saves a new
 * SysSerial row with the serial, activation code and UTC install time. It then stores one
 * SysLicense row with encrypted fields per module, updating the row when one with the same
 * SourceID and Type exists and creating one otherwise. InitLicense reads these records back for
 * display.
 */
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.Entity.Cfg;
using FENNOLIN;
using FENNOLIN.Licensing;
using FENNOLIN.Licensing.Interface;
using FENNOLIN.Migration;
using FENNOLIN.Secure;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.Admin.Support
{
    public class SaveLicense
    {
        public class Model
        {
            public string ProductCode { get; set; }
            public string ProductName { get; set; }
            public string InstallDate { get; set; }
            public string ActivationCode { get; set; }
        }

        public class QueryModel : IRequest<bool>
        {
            public HttpFileCollectionBase Files { get; set; }
            public string Content { get; set; }
        }

        public class QueryHandler : IRequestHandler<QueryModel, bool>
        {
            /// <summary>
            /// Encryption key for the module fields written below.
            /// </summary>
            private readonly string _control = "CONTROL-KEY-PLACEHOLDER";
            private readonly WelsaRixDbContext _dbContext;
            private readonly IAuthUserContext _authUserContext;
            private readonly ILicense _license;
            private readonly ISysLicenseBL _sysLicenseBL;

            /// <summary>
            /// A Name and Value pair as returned by FileHelper.GetModuleJsonEnums; InitLicense
            /// imports it through a using static directive.
            /// </summary>
            public class ModuleEnum
            {
                public string Name { get; set; }
                public string Value { get; set; }
            }

            public QueryHandler(
                ILicense license,
                IAuthUserContext authUserContext,
                WelsaRixDbContext dbContext,
                ISysLicenseBL sysLicenseBL)
            {
                _sysLicenseBL = sysLicenseBL;
                _authUserContext = authUserContext;
                _dbContext = dbContext;
                _license = license;
            }

            public async Task<bool> Handle(QueryModel request, CancellationToken cancellationToken)
            {
                // Files must not be null; when it holds any file, that file's text replaces
                // Content.
                if ((request.Files.Count == 0) && string.IsNullOrEmpty(request.Content))
                    throw new System.Exception("Supply a .lic file or add license content");
                if (request.Files.Count > 0)
                {
                    request.Content = ReadFile(request.Files);
                }

                if (string.IsNullOrEmpty(request.Content))
                {
                    throw new System.Exception("License is empty");
                }

                // Either check passing is enough, so the license is rejected only when both fail.
                if (!_license.VerifyLicense(request.Content) && !_license.VerifyLicenseOffline(request.Content))
                    throw new System.Exception("License content is invalid.");


                _license.LoadLicense(request.Content);
                // The injected ILicense must be an FXLicense, since the loaded fields are read
                // through this cast.
                var licObj = (FXLicense)_license;

                // SerialNo is split on '-': "AB-123" gives type AB and code 123, text after a
                // second hyphen is dropped, and a serial with no hyphen throws
                // IndexOutOfRangeException. RequestCode joins the contract number, hash and
                // signature with '|'.
                SysSerial serial = new SysSerial
                {
                    xActivatedCode = licObj.ActivationCode,
                    xInstallDate = DateTime.UtcNow,
                    xRequestCode = licObj.SupportContractNo + "|" + licObj.Hash + "|" + licObj.Signature,
                    xSerialType = licObj.SerialNo.Split('-')[0],
                    xSerialCode = licObj.SerialNo.Split('-')[1],
                    xSerialName = licObj.ProductName
                };

                _dbContext.SysSerials.Add(serial);
                // The serial is saved and awaited before any module row is written, so a failure
                // in the module loop leaves the serial already stored.
                await _dbContext.SaveChangesAsync();

                // save modules
                if (licObj.Modules != null)
                {
                    var json = FileHelper.GetModuleJsonEnums();
                    foreach (var item in licObj.Modules)
                    {
                        // Barcode, gateway and port modules are never stored; they are matched
                        // case-insensitively by substring.
                        if (item.ToLower().Contains("barcode") || item.ToLower().Contains("gateway") || item.ToLower().Contains("port")) continue;
                        // Type is the Value of the JSON entry whose Name equals the module name
                        // exactly, with case counted; EvalInfo, Status and Code are encrypted, and
                        // every row here uses SourceID -1, so IsExist in effect checks Type alone.
                        var sl = new SysLicense()
                        {
                            Type = json.Where(x => x.Name == item).FirstOrDefault().Value,
                            EvalInfo = InfoSecure.GARTEVIOEncrypt("Period: " + _license.GetTrialTime(), _control),
                            Status = InfoSecure.GARTEVIOEncrypt(_license.GetLicenseStatus(), _control),
                            Code = InfoSecure.GARTEVIOEncrypt(licObj.ActivationCode, _control),
                            SourceID = -1
                        };
                        if (_sysLicenseBL.IsExist(sl.SourceID, sl.Type))
                        {
                            _sysLicenseBL.Update(sl);
                        }
                        else
                        {
                            _sysLicenseBL.Create(sl);
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Get the file content
            /// </summary>
            private string ReadFile(HttpFileCollectionBase file)
            {
                string text = "";
                // Only the first uploaded file is read.
                var fileExt = Path.GetExtension(file[0].FileName).ToLower();

                // The extension test is a substring check after lower-casing, so ".LIC" passes; an
                // extension without "lic" throws error 9001003.
                if (!fileExt.Contains("lic")) throw new GARTEVIOException(9001003, "File not allowed", false);
                using (var reader = new BinaryReader(file[0].InputStream))
                {
                    // ContentLength bytes are read and then decoded as UTF-8.
                    var data = reader.ReadBytes(file[0].ContentLength);
                    text = Encoding.UTF8.GetString(data);
                }

                return text;
            }
        }
    }
}
