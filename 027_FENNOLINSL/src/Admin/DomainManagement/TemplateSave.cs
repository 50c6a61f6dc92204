/*
 * Creates or updates a template for a domain as a MediatR command whose Model carries the template
 * header fields plus one sub-model per tab (Fax, Email, Http, Ftp, File, Print). ModelValidator
 * requires a template name, and CommandHandler then copies the header fields into a Template
 * entity. For a new template only, the handler renames the entity until it no longer matches an
 * existing template name in the same domain. It then flattens every tab into a fixed list of keyed
 * RawComponent entries and hands the entity and the HTTP headers to the admin manager, returning
 * its result as text.
 */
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
    /// <summary>
    /// Groups the request, response, validator and handler of one command so that they share the
    /// TemplateSave prefix and can be resolved together by MediatR.
    /// </summary>
    public class TemplateSave
    {
        /// <summary>
        /// Carries back the template id that the admin manager's save call produced, converted to a
        /// string.
        /// </summary>
        public class Response : IRequest
        {
            public string TemplateID { get; set; }
        }

        /// <summary>
        /// Inherits the header fields such as TemplateID, TemplateName, Desc, DomainID and
        /// VisibilityID from Template.DetailRecord and adds one property per tab; as
        /// IRequest&lt;Response&gt;, sending it through MediatR reaches CommandHandler.
        /// </summary>
        public class Model : Template.DetailRecord, IRequest<Response>
        {
            /// <summary>
            /// Handle and GetCompList read members of every tab without null checks, so each tab
            /// model must be supplied or the handler throws NullReferenceException.
            /// </summary>
            public Fax.Model FaxTab { get; set; }
            public Email.Model EmailTab { get; set; }
            public Http.Model HttpTab { get; set; }
            public Ftp.Model FtpTab { get; set; }
            public File.Model FileTab { get; set; }
            public Print.Model PrintTab { get; set; }
        }

        public class ModelValidator : AbstractValidator<Model>
        {
            /// <summary>
            /// Only the template name is checked here; a name that passes this rule can still be
            /// changed by the handler when it collides with an existing name in the domain.
            /// </summary>
            public ModelValidator()
            {
                // NotEmpty rejects null, empty and whitespace-only names; the error text comes
                // from the RequiredField entry of the localized Global.ErrorMessage resource.
                RuleFor(x => x.TemplateName).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
            }
        }

        /// <summary>
        /// Builds the Template entity from the model and saves it in one pass; the
        /// name-deduplication helpers keep their suffix counter in instance state, so their result
        /// depends on that field as well as on the data.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model, Response>
        {
            /// <summary>
            /// Performs the actual save in Handle; its return value becomes the response's
            /// TemplateID.
            /// </summary>
            private readonly IAdminManager _adminManager;
            /// <summary>
            /// Supplies the existing templates of a domain, which are read only when a new
            /// template's name has to be checked for duplicates.
            /// </summary>
            private readonly IGridRetrieval _gridRetrieval;

            /// <summary>
            /// Suffix counter for CheckName: it starts at 1, is incremented on each collision, and
            /// is never reset, so its value carries over between calls made on the same handler
            /// instance.
            /// </summary>
            private int count = 1;

            public CommandHandler(IAdminManager adminManager, IGridRetrieval gridRetrieval)
            {
                _adminManager = adminManager;
                _gridRetrieval = gridRetrieval;
            }

            /// <summary>
            /// Steps must stay in this order: the entity's Name and DomainID are filled first
            /// because ValidateTemplateName reads both; the id branch then decides between edit and
            /// create; the component list is built last. All work runs synchronously and the
            /// cancellation token is not consulted, so the returned task is already complete.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                var response = new Response();
                // Each header field goes through a ConversionUtils helper; DomainID becomes a long
                // and VisibilityID an int to match the entity's types.
                FENNOLIN.Entity.Cfg.Template templ = new FENNOLIN.Entity.Cfg.Template()
                {
                    Name = model.TemplateName.ConvertToString(),
                    Desc = model.Desc.ConvertToString(),
                    DomainID = model.DomainID.ConvertToInt64(),
                    VisibilityID = model.VisibilityID.ConvertToInt()
                };

                // Non-blank TemplateID text marks an edit: the value is converted with
                // Convert.ToInt64, so a value that cannot be converted raises an exception rather
                // than being treated as a new template. Blank text marks a create.
                if (!string.IsNullOrWhiteSpace(model.TemplateID.ToString()))
                {
                    // Edit
                    templ.TemplateID = Convert.ToInt64(model.TemplateID);
                }
                else
                {
                    // Save
                    templ.TemplateID = default;
                    // Only new templates are deduplicated; an edit keeps the submitted name even
                    // if another template in the domain already uses it. For example, with Invoice
                    // already present, a new Invoice is saved as Invoice(1).
                    templ.Name = ValidateTemplateName(templ);
                }

                // Replaces the entity's component list with the fixed set built from the tab
                // models, so every save carries a full set of keys, not only the changed ones.
                templ.ComponentList = GetCompList(model);
                // The HTTP headers travel as a separate argument beside the entity rather than as
                // components. The manager's return value is converted to text for the response.
                response.TemplateID = _adminManager.SaveTemplate(templ, model.HttpTab.HttpHeaders).ConvertToString();

                // Task.FromResult wraps the already-computed response, so awaiting it completes
                // immediately.
                return await Task.FromResult(response);
            }

            /// <summary>
            /// Loads all templates of the entity's domain and returns a name that does not equal
            /// any of their names, starting from the entity's current name.
            /// </summary>
            private string ValidateTemplateName(FENNOLIN.Entity.Cfg.Template templt)
            {
                string name = templt.Name;
                // DomainID is already a long on the entity; Convert.ToInt64 matches the retrieval
                // call's parameter. Select is lazy, so the projection below runs again each time
                // CheckName evaluates its Any over this sequence.
                var query = _gridRetrieval.GetTemplateDt(Convert.ToInt64(templt.DomainID)).Select(x =>
                {
                    // Each row is expected to be usable as a string-keyed dictionary; a row that
                    // is not makes this cast throw InvalidCastException, and a missing key makes
                    // the indexer throw KeyNotFoundException.
                    IDictionary<string, object> dict = (IDictionary<string, object>)x;
                    // Only id, name and domain are projected, and of these only the name is
                    // compared by CheckName.
                    return new Template.Detail
                    {
                        TemplateID = dict["xTemplateID"].ConvertToString(),
                        TemplateName = dict["xTemplateName"].ConvertToString(),
                        DomainID = dict["xDomainID"].ConvertToString()
                    };
                }).AsQueryable();
                // AsQueryable over in-memory rows lets CheckName take an IQueryable, but the Where
                // and Any still run as LINQ to Objects over the projected rows.
                name = CheckName(query, name);

                return name;
            }

            /// <summary>
            /// Recursively appends a counter suffix until no existing template name equals the
            /// candidate, then returns that candidate unchanged.
            /// </summary>
            private string CheckName(IQueryable<Template.Detail> query, string name)
            {
                // string.Equals compares ordinally and case-sensitively, so Report and report are
                // not treated as duplicates. Calling Equals on a null TemplateName from a row
                // would throw NullReferenceException.
                if (query.Where(a => a.TemplateName.Equals(name)).Any())
                {
                    // Suffixes stack instead of replacing each other: with Report and Report(1)
                    // both present and count at 1, Report becomes Report(1) (count 2), which also
                    // matches, so it becomes Report(1)(2) (count 3), which matches nothing and is
                    // returned.
                    name = name + "(" + count++ + ")";
                    // The recursion ends at the first candidate with no match; each level re-runs
                    // the projection over the full row set, so the cost grows with both the number
                    // of rows and the number of collisions.
                    name = CheckName(query, name);
                }
                return name;
            }
            
            /// <summary>
            /// Flattens the tab models into an ordered list of RawComponent entries, keyed by the
            /// name of a ComptUsageRef member and carrying the tab field's value as text. Fields
            /// shared by all tabs repeat per channel: four border texts and four location choices
            /// each, then the channel-specific fields.
            /// </summary>
            private List<RawComponent> GetCompList(Model model)
            {
                // The first six entries (destination, sub-compartment and the four defaults) and
                // the HTTP report success text always get an empty Data value whatever the model
                // holds, so saving through this command stores them blank.
                List<RawComponent> compList = new List<RawComponent>()
                {
                    new RawComponent()
                    {
                        // UsageRef is the enum member's name from ToString, so renaming a
                        // ComptUsageRef member changes the stored key. Most values pass through
                        // NullToString; ddlFaxInclAtt instead uses the lower-cased text of its own
                        // ToString, and ddlFaxSendUsrPro uses BoolToString.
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
                        Data = model.FaxTab.TxtFaxBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt2.ToString(),
                        Data = model.FaxTab.TxtFaxBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt3.ToString(),
                        Data = model.FaxTab.TxtFaxBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxBorderTxt4.ToString(),
                        Data = model.FaxTab.TxtFaxBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation.ToString(),
                        Data = model.FaxTab.DdlFaxLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation2.ToString(),
                        Data = model.FaxTab.DdlFaxLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation3.ToString(),
                        Data = model.FaxTab.DdlFaxLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxLocation4.ToString(),
                        Data = model.FaxTab.DdlFaxLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxSubject.ToString(),
                        Data = model.FaxTab.TxtFaxSubject.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxNotes.ToString(),
                        Data = model.FaxTab.TxtFaxNotes.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxCP.ToString(),
                        Data = model.FaxTab.DdlFaxCP.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxInclAtt.ToString(),
                        Data = model.FaxTab.DdlFaxInclAtt.ToString().ToLower()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxPriority.ToString(),
                        Data = model.FaxTab.DdlFaxPriority.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxSendUsrPro.ToString(),
                        Data = model.FaxTab.DdlFaxSendUsrPro.BoolToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFaxAddr.ToString(),
                        Data = model.FaxTab.TxtFaxAddr.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFaxSendRaw.ToString(),
                        Data = model.FaxTab.DdlFaxSendRaw.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt.ToString(),
                        Data = model.EmailTab.TxtEmlBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt2.ToString(),
                        Data = model.EmailTab.TxtEmlBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt3.ToString(),
                        Data = model.EmailTab.TxtEmlBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlBorderTxt4.ToString(),
                        Data = model.EmailTab.TxtEmlBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation.ToString(),
                        Data = model.EmailTab.DdlEmlLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation2.ToString(),
                        Data = model.EmailTab.DdlEmlLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation3.ToString(),
                        Data = model.EmailTab.DdlEmlLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlLocation4.ToString(),
                        Data = model.EmailTab.DdlEmlLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlFrom.ToString(),
                        Data = model.EmailTab.TxtEmlFrom.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlSubject.ToString(),
                        Data = model.EmailTab.TxtEmlSubject.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtEmlImgFN.ToString(),
                        Data = model.EmailTab.TxtEmlImgFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.edEmlBody.ToString(),
                        Data = model.EmailTab.EdEmlBody.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlEmlBodyFormat.ToString(),
                        Data = model.EmailTab.DdlEmlBodyFormat.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt.ToString(),
                        Data = model.HttpTab.TxtHttpBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt2.ToString(),
                        Data = model.HttpTab.TxtHttpBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt3.ToString(),
                        Data = model.HttpTab.TxtHttpBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpBorderTxt4.ToString(),
                        Data = model.HttpTab.TxtHttpBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation.ToString(),
                        Data = model.HttpTab.DdlHttpLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation2.ToString(),
                        Data = model.HttpTab.DdlHttpLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation3.ToString(),
                        Data = model.HttpTab.DdlHttpLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpLocation4.ToString(),
                        Data = model.HttpTab.DdlHttpLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlHttpMethod.ToString(),
                        Data = model.HttpTab.DdlHttpMethod.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpImgFN.ToString(),
                        Data = model.HttpTab.TxtHttpImgFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportQS.ToString(),
                        Data = model.HttpTab.TxtHttpReportQS.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportBody.ToString(),
                        Data = model.HttpTab.TxtHttpReportBody.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtHttpReportSuccessText.ToString(),
                        Data = ""
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt.ToString(),
                        Data = model.FtpTab.TxtFtpBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt2.ToString(),
                        Data = model.FtpTab.TxtFtpBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt3.ToString(),
                        Data = model.FtpTab.TxtFtpBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpBorderTxt4.ToString(),
                        Data = model.FtpTab.TxtFtpBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation.ToString(),
                        Data = model.FtpTab.DdlFtpLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation2.ToString(),
                        Data = model.FtpTab.DdlFtpLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation3.ToString(),
                        Data = model.FtpTab.DdlFtpLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFtpLocation4.ToString(),
                        Data = model.FtpTab.DdlFtpLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpImgFN.ToString(),
                        Data = model.FtpTab.TxtFtpImgFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpReportFN.ToString(),
                        Data = model.FtpTab.TxtFtpReportFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFtpReportBody.ToString(),
                        Data = model.FtpTab.TxtFtpReportBody.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt.ToString(),
                        Data = model.FileTab.TxtFileBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt2.ToString(),
                        Data = model.FileTab.TxtFileBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt3.ToString(),
                        Data = model.FileTab.TxtFileBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileBorderTxt4.ToString(),
                        Data = model.FileTab.TxtFileBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation.ToString(),
                        Data = model.FileTab.DdlFileLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation2.ToString(),
                        Data = model.FileTab.DdlFileLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation3.ToString(),
                        Data = model.FileTab.DdlFileLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlFileLocation4.ToString(),
                        Data = model.FileTab.DdlFileLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileImgFN.ToString(),
                        Data = model.FileTab.TxtFileImgFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileReportFN.ToString(),
                        Data = model.FileTab.TxtFileReportFN.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtFileReportBody.ToString(),
                        Data = model.FileTab.TxtFileReportBody.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt.ToString(),
                        Data = model.PrintTab.TxtPrintBorderTxt.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt2.ToString(),
                        Data = model.PrintTab.TxtPrintBorderTxt2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt3.ToString(),
                        Data = model.PrintTab.TxtPrintBorderTxt3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBorderTxt4.ToString(),
                        Data = model.PrintTab.TxtPrintBorderTxt4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation.ToString(),
                        Data = model.PrintTab.DdlPrintLocation.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation2.ToString(),
                        Data = model.PrintTab.DdlPrintLocation2.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation3.ToString(),
                        Data = model.PrintTab.DdlPrintLocation3.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintLocation4.ToString(),
                        Data = model.PrintTab.DdlPrintLocation4.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.ddlPrintWith.ToString(),
                        Data = model.PrintTab.DdlPrintWith.NullToString()
                    },
                    new RawComponent()
                    {
                        UsageRef = ComptUsageRef.txtPrintBPBody.ToString(),
                        Data = model.PrintTab.TxtPrintBPBody.NullToString()
                    }
                };

                // The list is newly built on each call and has a fixed length and order that do
                // not depend on the model's values.
                return compList;
            }
        }
    }
}
