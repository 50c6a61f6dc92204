namespace FENNOLIN.SL.Admin.GlobalSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Web.Mvc;

    using FluentValidation;

    using FENNOLIN.BL.Data;
    using FENNOLIN.BP.IF.Dir;
    using FENNOLIN.DL.XML;
    using FENNOLIN.Entity.Cfg;
    using FENNOLIN.Entity.ViewModels;
    using FENNOLIN.Entity.Xml;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;

    using MediatR;
    using WelsaRix.Web.Localization.Global;

    /// <summary>
    /// PrinterSetting
    /// </summary>
    public class PrinterSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterSetting"/> class.
        /// </summary>
        public PrinterSetting()
        {
        }

        #region Model

        /// <summary>
        /// PrinterSetting.Model
        /// </summary>
        public class Model : IRequest
        {
            /// <summary>
            /// Gets or sets VisibilityID.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> VisibilityID { get; set; }

            /// <summary>
            /// Gets or sets Page Size.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> PageSize { get; set; }

            /// <summary>
            /// Gets or sets Font Name.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FontName { get; set; }

            /// <summary>
            /// Gets or sets Font Size.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FontSize { get; set; }

            /// <summary>
            /// Gets or sets Font Weight.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FontWeight { get; set; }
        }

        /// <summary>
        /// PrinterSetting.Record
        /// </summary>
        public class Record : IRequest<string>
        {
            /// <summary>
            /// Gets or sets PrinterID
            /// </summary>
            public string PrinterID { get; set; }

            /// <summary>
            /// Gets or sets DomainID
            /// </summary>
            public string DomainID { get; set; }

            /// <summary>
            /// Gets or sets PrinterLabel
            /// </summary>
            public string PrinterLabel { get; set; }

            /// <summary>
            /// Gets or sets DomainName
            /// </summary>
            public string DomainName { get; set; }

            /// <summary>
            /// Gets or sets IsActive
            /// </summary>
            public bool IsActive { get; set; }

            /// <summary>
            /// Gets or sets VisibilityLabel
            /// </summary>
            public string VisibilityLabel { get; set; }

            /// <summary>
            /// Gets or sets VisibilityID
            /// </summary>
            public string VisibilityID { get; set; }

            /// <summary>
            /// Gets or sets ServerName
            /// </summary>
            public string ServerName { get; set; }

            /// <summary>
            /// Gets or sets PrinterName
            /// </summary>
            public string PrinterName { get; set; }

            /// <summary>
            /// Gets or sets PageSize
            /// </summary>
            public string PageSize { get; set; }

            /// <summary>
            /// Gets or sets FontName
            /// </summary>
            public string FontName { get; set; }

            /// <summary>
            /// Gets or sets FontSize
            /// </summary>
            public string FontSize { get; set; }

            /// <summary>
            /// Gets or sets FontWeight
            /// </summary>
            public string FontWeight { get; set; }

            /// <summary>
            /// Gets or sets HorizontalMargin
            /// </summary>
            public string HorizontalMargin { get; set; }

            /// <summary>
            /// Gets or sets VerticalMargin
            /// </summary>
            public string VerticalMargin { get; set; }

            /// <summary>
            /// Gets or sets PrintDuplex
            /// </summary>
            public string PrintDuplex { get; set; }

            /// <summary>
            /// Gets or sets NetDomainName
            /// </summary>
            public string NetDomainName { get; set; }

            /// <summary>
            /// Gets or sets NetUserName
            /// </summary>
            public string NetUserName { get; set; }

            /// <summary>
            /// Gets or sets CrDate
            /// </summary>
            public string CrDate { get; set; }

            /// <summary>
            /// Gets or sets Desc
            /// </summary>
            public string Desc { get; set; }

            /// <summary>
            /// Gets or sets NetUserPwdX
            /// </summary>
            public string NetUserPwdX { get; set; }

            /// <summary>
            /// Gets or sets AllowBannerPage
            /// </summary>
            public bool AllowBannerPage { get; set; }

            /// <summary>
            /// Gets or sets BannerPageValue
            /// </summary>
            public string BannerPageValue { get; set; }

            /// <summary>
            /// Gets or sets IsEncrypted
            /// </summary>
            public bool IsEncrypted { get; set; }
        }

        #endregion Model

        #region Command

        #region Record Validator

        /// <summary>
        /// PrinterSetting.RecorcValidator
        /// </summary>
        public class RecorcValidator : AbstractValidator<Record>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RecorcValidator"/> class.
            /// </summary>
            public RecorcValidator()
            {
                // Only the label and printer name are required; other fields are converted in the
                // command handler.
                RuleFor(m => m.PrinterLabel).NotEmpty().WithMessage(ErrorMessage.RequiredField);
                RuleFor(m => m.PrinterName).NotEmpty().WithMessage(ErrorMessage.RequiredField);
            }
        }

        #endregion Record Validator

        #endregion Command

        #region Query handler

        /// <summary>
        /// PrinterSetting.Query
        /// </summary>
        public class Query : IRequest<Model>
        {
            /// <summary>
            /// Gets or sets XML default file path
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// PrinterSetting.QueryHandler
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="QueryHandler"/> class.
            /// </summary>
            /// <param name="authUserContext">IAuthUserContext IoC injection</param>
            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            #endregion Constructor

            #region Methods

            /// <summary>
            /// Query Handle method
            /// </summary>
            /// <param name="request">PrinterSetting.Querys</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <returns>Other Setting Model data</returns>
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                // Visibility options come from the data sources the current user can use, covering
                // local, global and domain scope.
                XmlItems objVisibilityXml =
                 Localize.VisibilityList(
                     DataRetrieval.GetUserDataSources(_authUserContext["FxUserID"].ConvertToLong(),
                         RetrieveTypes.LocalAndGlobalAndDomain)).ConvertDataSourcesToXml(null, string.Empty);

                // Paper, font name, size and weight lists come from localized XML strings.
                XmlItems objPaperKindXml = XMLString.Load<XmlItems>(Localize.PaperKindXml());
                XmlItems objFontNameXml =
                    XMLString.Load<XmlItems>(Localize.FontNameXml());
                XmlItems objFontSizeXml = XMLString.Load<XmlItems>(Localize.FontSizeXml());
                XmlItems objFontWeightXml = XMLString.Load<XmlItems>(Localize.FontWeightXml());

                // FontSize defaults to "10"; the other lists have an empty default.
                return new Model
                {
                    VisibilityID = objVisibilityXml.BuildConfigType(string.Empty),
                    PageSize =
                        objPaperKindXml.BuildConfigType(string.Empty),
                    FontName = objFontNameXml.BuildConfigType(string.Empty),
                    FontSize = objFontSizeXml.BuildConfigType("10"),
                    FontWeight = objFontWeightXml.BuildConfigType(string.Empty)
                };
            }

            #endregion Methods
            #region Field

            #region private readonly field

            /// <summary>
            /// private read-only field _authUserContext
            /// </summary>
            private readonly IAuthUserContext _authUserContext;

            #endregion private readonly field

            #endregion Field
        }

        #endregion Query handler

        #region Command Handler

        /// <summary>
        /// PrinterSetting.CommandHandler
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Record, string>
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="CommandHandler"/> class.
            /// </summary>
            /// <param name="adminManager">adminManager injection</param>
            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            #endregion Constructor

            #region Methods

            /// <summary>
            /// Command Handle method
            /// </summary>
            /// <param name="model">PrinterSetting.Record</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <exception cref="ArgumentNullException">ArgumentNullException.</exception>
            /// <returns>Other Setting Command Result</returns>
            public async Task<string> Handle(Record model, System.Threading.CancellationToken cancellationToken)
            {
                string strResult;

                // These checks repeat the validator so that the handler also rejects requests sent
                // without validation.
                if (string.IsNullOrEmpty(model.PrinterLabel))
                {
                    throw new ArgumentNullException("Label", ErrorMessage.RequiredLabel);
                }

                if (string.IsNullOrEmpty(model.PrinterName))
                {
                    throw new ArgumentNullException("Name", ErrorMessage.RequiredName);
                }

                // DomainID, VisibilityID, FontSize and FontWeight use Convert, so non-numeric text
                // throws FormatException; a null DomainID, VisibilityID, FontSize or FontWeight becomes 0.
                Printer tmpPrinter = new Printer {
                    DomainID = Convert.ToInt64(model.DomainID),
                    Label = model.PrinterLabel.ConvertToString(),
                    IsActive = Convert.ToBoolean(Convert.ToInt16(model.IsActive)),
                    VisibilityID = Convert.ToInt32(model.VisibilityID),
                    ServerName = model.ServerName.ConvertToString(),
                    Name = model.PrinterName.ConvertToString(),
                    PageSize = model.PageSize.ConvertToString(),
                    FontName = model.FontName.ConvertToString(),
                    FontSize = Convert.ToInt32(model.FontSize),
                    FontWeight = Convert.ToInt32(model.FontWeight),
                    HorizontalMargin = model.HorizontalMargin ?? "",
                    VerticalMargin = model.VerticalMargin ?? "",
                    NetworkDomain = model.NetDomainName ?? "",
                    NetworkUserName = model.NetUserName ?? "",
                    NetworkUserPwdX = model.IsEncrypted ? model.NetUserPwdX.ConvertToString().Trim().DecryptPassword() : model.NetUserPwdX.ConvertToString(),
                    AllowBannerPage = Convert.ToBoolean(Convert.ToInt16(model.AllowBannerPage)),
                    BannerPageValue = model.BannerPageValue ?? "",
                    Description = model.Desc ?? "",
                };

                // A missing or blank PrinterID leaves the id unset, which SavePrinter receives for
                // a new printer; int.Parse throws on non-numeric text.
                if (!string.IsNullOrWhiteSpace(model.PrinterID))
                {
                    tmpPrinter.PrinterID = int.Parse(model.PrinterID);
                }

                // The save result is not checked; the handler always returns the saved message
                // when no exception is thrown.
                _adminManager.SavePrinter(tmpPrinter);

                strResult = Common.Saved;

                return strResult;
            }

            #endregion Methods

            #region Field

            #region private readonly field

            /// <summary>
            /// private read-only field _adminManager
            /// </summary>
            private readonly IAdminManager _adminManager;

            #endregion private readonly field

            #endregion Field
        }

        #endregion Command Handler



        /// <summary>
        /// DeleteRecords
        /// </summary>
        public class DeleteRecords : IRequest
        {
            /// <summary>
            /// Gets or sets Ids
            /// </summary>
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// PrinterSetting.DeleteCommandHandler
        /// </summary>
        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="DeleteCommandHandler"/> class.
            /// </summary>
            /// <param name="adminManager">adminManager injection</param>
            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            #endregion Constructor

            #region Methods

            /// <summary>
            /// Command Handle method
            /// </summary>
            /// <param name="model">PrinterSetting.DeleteRecords used for Delete</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <returns>Task</returns>
            public async Task Handle(DeleteRecords model, System.Threading.CancellationToken cancellationToken)
            {
                // All ids are parsed before any delete, so one invalid id aborts the whole request
                // with nothing deleted.
                List<int> listPrinterId = new List<int>();
                foreach (var temp in model.Ids)
                {
                    listPrinterId.Add(int.Parse(temp));
                }

                // An empty id list skips the delete call.
                if (model.Ids.Any())
                {
                    _adminManager.DeletePrinterList(listPrinterId);
                }
            }

            #endregion Methods

            #region Field

            #region private readonly field

            /// <summary>
            /// private read-only field _adminManager
            /// </summary>
            private readonly IAdminManager _adminManager;

            #endregion private readonly field
            #endregion Field
        }

    }
}
