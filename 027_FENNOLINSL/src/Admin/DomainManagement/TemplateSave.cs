using Global = WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using WelsaRix.Web.Localization;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static FENNOLIN.SL.Extension.ConversionUtils;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public class TemplateSave
    {
        /// <summary>
        /// Result of the save, holding the id of the stored template as text.
        /// </summary>
        public class Response : IRequest
        {
            public string TemplateID { get; set; }
        }

        /// <summary>
        /// The save request: the template's detail fields plus one model per delivery tab.
        /// </summary>
        public class Model : Template.DetailRecord, IRequest<Response>
        {
            public Fax.Model FaxTab { get; set; }
            public Email.Model EmailTab { get; set; }
            public Http.Model HttpTab { get; set; }
            public Ftp.Model FtpTab { get; set; }
            public File.Model FileTab { get; set; }
            public Print.Model PrintTab { get; set; }
        }

        /// <summary>
        /// FluentValidation rules for the save request.
        /// </summary>
        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                // TemplateName is the only rule here. An empty or whitespace name is rejected with
                // the localized required-field message; other fields are not validated.
                RuleFor(x => x.TemplateName).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
            }
        }

        /// <summary>
        /// Handles a save request for both new and edited templates, then stores the template
        /// through the admin manager.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IAdminManager _adminManager;
            private readonly IGridRetrieval _gridRetrieval;

            /// <summary>
            /// Suffix counter for CheckName; starts at 1 and only ever increases for the life of
            /// this handler instance.
            /// </summary>
            private int count = 1;

            public CommandHandler(IAdminManager adminManager, IGridRetrieval gridRetrieval)
            {
                _adminManager = adminManager;
                _gridRetrieval = gridRetrieval;
            }

            /// <summary>
            /// Maps the request onto a Template entity, gives a new template a unique name,
            /// attaches the component list, and saves.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                var response = new Response();
                // Header fields go through the ConversionUtils helpers, so DomainID and
                // VisibilityID become numbers here.
                FENNOLIN.Entity.Cfg.Template templ = new FENNOLIN.Entity.Cfg.Template()
                {
                    Name = ConvertToString(model.TemplateName),
                    Desc = ConvertToString(model.Desc),
                    DomainID = ConvertToInt64(model.DomainID),
                    VisibilityID = ConvertToInt(model.VisibilityID)
                };

                // A blank or whitespace TemplateID means a new template; anything else is parsed
                // as the id of the template being edited. Convert.ToInt64 throws FormatException
                // if that text is not a whole number.
                if (!string.IsNullOrWhiteSpace(model.TemplateID.ToString()))
                {
                    // Edit
                    templ.TemplateID = Convert.ToInt64(model.TemplateID);
                }
                else
                {
                    // Save
                    templ.TemplateID = default;
                    // Only new templates are renamed. An edit keeps the submitted name even if
                    // another template in the domain already has it.
                    templ.Name = ValidateTemplateName(templ);
                }

                // GetCompList reads every tab, so FaxTab, EmailTab, HttpTab, FtpTab, FileTab and
                // PrintTab must all be non-null. A missing tab throws NullReferenceException.
                templ.ComponentList = GetCompList(model);
                // HTTP headers are passed beside the template rather than inside the component
                // list. The id SaveTemplate returns is converted to a string for the response.
                response.TemplateID = ConvertToString(_adminManager.SaveTemplate(templ, model.HttpTab.HttpHeaders));

                // All work above is synchronous; Task.FromResult only wraps the finished response
                // to meet the async handler signature.
                return await Task.FromResult(response);
            }

            /// <summary>
            /// Only new templates reach this method. It reads the domain's existing templates and
            /// returns a name that none of them use.
            /// </summary>
            private string ValidateTemplateName(FENNOLIN.Entity.Cfg.Template templt)
            {
                string name = templt.Name;
                // Each row is read as a dictionary keyed by column name. The columns xTemplateID,
                // xTemplateName and xDomainID must be present, or the indexers below throw
                // KeyNotFoundException.
                var query = _gridRetrieval.GetTemplateDt(Convert.ToInt64(templt.DomainID)).Select(x =>
                {
                    // The cast assumes every row from GetTemplateDt implements IDictionary<string,
                    // object>; any other row type throws InvalidCastException.
                    IDictionary<string, object> dict = (IDictionary<string, object>)x;
                    return new Template.Detail
                    {
                        TemplateID = ConvertToString(dict["xTemplateID"]),
                        TemplateName = ConvertToString(dict["xTemplateName"]),
                        DomainID = ConvertToString(dict["xDomainID"])
                    };
                }).AsQueryable();
                // The query is in-memory LINQ over the rows already read, so each recursive check
                // scans the list again without another call to GetTemplateDt.
                name = CheckName(query, name);

                return name;
            }

            /// <summary>
            /// Returns the name unchanged when no template in the query already has it; otherwise
            /// appends "(n)" until it is unique.
            /// </summary>
            private string CheckName(IQueryable<Template.Detail> query, string name)
            {
                // string.Equals is ordinal and case-sensitive, so "invoice" does not clash with an
                // existing "Invoice" and is kept as is.
                if (query.Where(a => a.TemplateName.Equals(name)).Any())
                {
                    // The counter is a handler field, so it keeps rising through the recursion and
                    // never resets inside one call. Each retry appends to the already-suffixed
                    // name instead of replacing the suffix. With "Invoice" and "Invoice(1)" taken,
                    // the result is "Invoice(1)(2)", not "Invoice(2)".
                    name = name + "(" + count++ + ")";
                    // Recurses until no stored name matches, so the returned name is unique among
                    // the domain's templates read at line 91.
                    name = CheckName(query, name);
                }
                return name;
            }
            
            /// <summary>
            /// Builds one RawComponent per template setting, in the order written here: fax, email,
            /// HTTP, FTP, file, then print.
            /// </summary>
            private List<RawComponent> GetCompList(Model model)
            {
                // Each entry pairs a ComptUsageRef name, taken from the enum member's ToString,
                // with that field's value as text. NullToString is applied to most fields so
                // missing input is stored as text rather than null. DdlFaxInclAtt is turned into
                // lower-case text, so true becomes "true", and DdlFaxSendUsrPro goes through
                // BoolToString.
                List<RawComponent> compList = new List<RawComponent>()
                {
                    new RawComponent()
                    {
                        // The destination, sub-compartment, send-now, archived, DS text and retry
                        // entries, plus the HTTP report success text, are always sent with empty
                        // Data whatever the form holds.
                        UsageRef = ComptUsageRef.txtDestination.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtSubCompartment.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtDefaultSendNow.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtDefaultArchived.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtDefaultDSText.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtDefaultRetryBp.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt2.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt3.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt4.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation2.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation3.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation4.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxSubject.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxSubject)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxNotes.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxNotes)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxCP.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxCP)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxInclAtt.ToString(),
                        Data = model.FaxTab.DdlFaxInclAtt.ToString().ToLower()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxPriority.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxPriority)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxSendUsrPro.ToString(),
                        Data = BoolToString(model.FaxTab.DdlFaxSendUsrPro)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxAddr.ToString(),
                        Data = NullToString(model.FaxTab.TxtFaxAddr)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxSendRaw.ToString(),
                        Data = NullToString(model.FaxTab.DdlFaxSendRaw)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt2.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt3.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt4.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation.ToString(),
                        Data = NullToString(model.EmailTab.DdlEmlLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation2.ToString(),
                        Data = NullToString(model.EmailTab.DdlEmlLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation3.ToString(),
                        Data = NullToString(model.EmailTab.DdlEmlLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation4.ToString(),
                        Data = NullToString(model.EmailTab.DdlEmlLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlFrom.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlFrom)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlSubject.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlSubject)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlImgFN.ToString(),
                        Data = NullToString(model.EmailTab.TxtEmlImgFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.edEmlBody.ToString(),
                        Data = NullToString(model.EmailTab.EdEmlBody)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlBodyFormat.ToString(),
                        Data = NullToString(model.EmailTab.DdlEmlBodyFormat)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt2.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt3.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt4.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation.ToString(),
                        Data = NullToString(model.HttpTab.DdlHttpLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation2.ToString(),
                        Data = NullToString(model.HttpTab.DdlHttpLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation3.ToString(),
                        Data = NullToString(model.HttpTab.DdlHttpLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation4.ToString(),
                        Data = NullToString(model.HttpTab.DdlHttpLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpMethod.ToString(),
                        Data = NullToString(model.HttpTab.DdlHttpMethod)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpImgFN.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpImgFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportQS.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpReportQS)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportBody.ToString(),
                        Data = NullToString(model.HttpTab.TxtHttpReportBody)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportSuccessText.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt2.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt3.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt4.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation.ToString(),
                        Data = NullToString(model.FtpTab.DdlFtpLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation2.ToString(),
                        Data = NullToString(model.FtpTab.DdlFtpLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation3.ToString(),
                        Data = NullToString(model.FtpTab.DdlFtpLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation4.ToString(),
                        Data = NullToString(model.FtpTab.DdlFtpLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpImgFN.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpImgFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpReportFN.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpReportFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpReportBody.ToString(),
                        Data = NullToString(model.FtpTab.TxtFtpReportBody)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt.ToString(),
                        Data = NullToString(model.FileTab.TxtFileBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt2.ToString(),
                        Data = NullToString(model.FileTab.TxtFileBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt3.ToString(),
                        Data = NullToString(model.FileTab.TxtFileBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt4.ToString(),
                        Data = NullToString(model.FileTab.TxtFileBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation.ToString(),
                        Data = NullToString(model.FileTab.DdlFileLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation2.ToString(),
                        Data = NullToString(model.FileTab.DdlFileLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation3.ToString(),
                        Data = NullToString(model.FileTab.DdlFileLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation4.ToString(),
                        Data = NullToString(model.FileTab.DdlFileLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileImgFN.ToString(),
                        Data = NullToString(model.FileTab.TxtFileImgFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileReportFN.ToString(),
                        Data = NullToString(model.FileTab.TxtFileReportFN)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileReportBody.ToString(),
                        Data = NullToString(model.FileTab.TxtFileReportBody)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt.ToString(),
                        Data = NullToString(model.PrintTab.TxtPrintBorderTxt)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt2.ToString(),
                        Data = NullToString(model.PrintTab.TxtPrintBorderTxt2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt3.ToString(),
                        Data = NullToString(model.PrintTab.TxtPrintBorderTxt3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt4.ToString(),
                        Data = NullToString(model.PrintTab.TxtPrintBorderTxt4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation.ToString(),
                        Data = NullToString(model.PrintTab.DdlPrintLocation)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation2.ToString(),
                        Data = NullToString(model.PrintTab.DdlPrintLocation2)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation3.ToString(),
                        Data = NullToString(model.PrintTab.DdlPrintLocation3)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation4.ToString(),
                        Data = NullToString(model.PrintTab.DdlPrintLocation4)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintWith.ToString(),
                        Data = NullToString(model.PrintTab.DdlPrintWith)
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBPBody.ToString(),
                        Data = NullToString(model.PrintTab.TxtPrintBPBody)
                    }
                };

                return compList;
            }
        }
    }
}
