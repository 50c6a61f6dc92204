/*
 * Builds the license screen's model. The time-zone list is always filled from the XML file at
 * XmlDefaultFilePath; everything else comes from the stored SysSerial, the record type SaveLicense
 * writes. When a serial exists, its type and code, its install date in the user's culture, its
 * product name and its activation code are copied over. Each stored module license whose decrypted
 * code equals the serial's activation code is then listed under its display name.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using static FENNOLIN.SL.Admin.Support.SaveLicense.QueryHandler;

namespace FENNOLIN.SL.Admin.Support
{
    public sealed class InitLicense
    {
        public class Model : IRequest
        {
            public string UserId { get; set; }
            public string TxtSrlType { get; set; }
            public string TxtInstlDt { get; set; }
            public string TxtSrlCode { get; set; }
            public string TxtSrlNm { get; set; }
            public string ActivationCode { get; set; }

            public string ImgGartevioGW { get; set; }
            public string ImgGartevioBC { get; set; }
            public string ImgGartevioMFP { get; set; }

            public IList<Module> Modules { get; set; }
            public IEnumerable<SelectListItem> TimeZoneSelectItem { get; set; }
        }

        public class Module
        {
            public string Name { get; set; }
            public string ImgGartevio { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string Type { get; set; }
            public string TimeZoneId { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly string _control = "CONTROL-KEY-PLACEHOLDER";
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(
                IAuthUserContext authUserContext,
                IObjRetrieval objRetrieval,
                IGridRetrieval gridRetrieval)
            {
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {

                var res = new Model();
                res.TimeZoneSelectItem = request.XmlDefaultFilePath
                        .ConvertXmlToSelectItemByName("TimeZone");
                var sysSerial = _objRetrieval.GetSystemSerial();

                // When no serial is stored, only TimeZoneSelectItem is set and Modules stays null.
                if (sysSerial != null)
                {
                    // TxtSrlType and TxtSrlCode hold the same joined text; joining type and code
                    // with a hyphen reverses SaveLicense's split of the serial number, e.g. type
                    // "AB" and code "123" give "AB-123".
                    res.TxtSrlType = sysSerial.xSerialType + "-" + sysSerial.xSerialCode;
                    string formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " +
                                           _authUserContext["CULTURE.TIME.FORMAT"];
                    string timezone = _authUserContext["CULTURE.TIME.ZONE"];
                    // xInstallDate is nullable and read with .Value, so the serial must carry an
                    // install date; SaveLicense stores it in UTC, and it is shown here in the
                    // user's time zone and date-time pattern.
                    res.TxtInstlDt = sysSerial.xInstallDate.Value.FormatDateTimeToString(
                        timezone, formatDateTime);

                    res.TxtSrlCode = sysSerial.xSerialType + "-" + sysSerial.xSerialCode;
                    res.TxtSrlNm = sysSerial.xSerialName;

                    res.ActivationCode = sysSerial.xActivatedCode;

                    res.Modules = new List<Module>();
                    if (sysSerial.ModuleList.Any())
                    {
                        IList<ModuleEnum> moduleList = FileHelper.GetModuleJsonEnums();

                        foreach (License lic in sysSerial.ModuleList)
                        {

                            // Barcode, gateway and port license types are skipped by a
                            // case-insensitive substring match, the same filter SaveLicense
                            // applies before storing modules.
                            if (!lic.xLicType.ToLower().Contains("barcode") && !lic.xLicType.ToLower().Contains("gateway") && !lic.xLicType.ToLower().Contains("port"))
                            {
                                string activationCode = "";
                                // If decryption throws, the stored code is compared as it is, so a
                                // code kept unencrypted can still match.
                                try
                                {
                                    activationCode = FENNOLIN.Secure.InfoSecure.GARTEVIODecrypt(lic.xLicCode, _control);
                                }
                                catch (System.Exception)
                                {
                                    activationCode = lic.xLicCode;
                                }
                                // A module is listed only when its code is not blank and decodes
                                // to the serial's activation code; SaveLicense encrypts
                                // ActivationCode with its own _control, so the two keys must stay
                                // equal for any module to show.
                                if (!string.IsNullOrWhiteSpace(lic.xLicCode) && activationCode == sysSerial.xActivatedCode)
                                {
                                    // The license type is matched case-insensitively against each
                                    // entry's Value, the field SaveLicense writes into Type, and
                                    // that entry's Name becomes the display name.
                                    var mod = moduleList.FirstOrDefault(x => x.Value.Equals(lic.xLicType, StringComparison.InvariantCultureIgnoreCase));
                                    res.Modules.Add(new Module() { Name = mod.Name, ImgGartevio = "check3.png" });
                                }
                            }

                        }
                    }
                }


                return res;
            }
        }
    }
}
