/*
 * Creates a printer record for a named domain. The validator requires the domain, printer label
 * and printer name, caps the description at 100 characters, and bounds the font size and margins.
 * The handler resolves the domain name to an id, rejects an unknown domain, copies the request
 * into a Printer entity and saves it through the admin manager. Data is set to true only after the
 * save returns. Every failure is logged with the printer, domain and user display name, then
 * rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public.Printers
{
    public class CreatePrinterModelValidator : AbstractValidator<CreatePrinterRequestModel>
    {
        public CreatePrinterModelValidator()
        {
            RuleFor(x => x.Domain).NotEmpty();
            RuleFor(x => x.Printer).NotEmpty();
            RuleFor(x => x.Description).MaximumLength(100);
            RuleFor(x => x.PrinterName).NotEmpty();
            // Both ends are inclusive: 8 and 72 pass, while 7 and 73 fail.
            RuleFor(x => x.FontSize).GreaterThanOrEqualTo(8).LessThanOrEqualTo(72);
            // A margin of 0.2 passes and 0.19 fails; no upper limit is set.
            RuleFor(x => x.HMargin).GreaterThanOrEqualTo((decimal)0.2);
            RuleFor(x => x.VMargin).GreaterThanOrEqualTo((decimal)0.2);
        }
    }

    public class CreatePrinterHandler : IRequestHandler<CreatePrinterRequestModel, ResponseModel<bool>>
    {
        private readonly IAuthUserContext _authUserContext;
        private readonly IAdminManager _adminManager;
        private readonly IDmnRetrieval _dmnRetrieval;
        private readonly ILog _log;

        public CreatePrinterHandler(IAdminManager adminManager,
            IDmnRetrieval dmnRetrieval,
            IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
            _adminManager = adminManager;
            _dmnRetrieval = dmnRetrieval;
            _log = LogManager.GetLogger(typeof(CreatePrinterHandler));
        }

        public async Task<ResponseModel<bool>> Handle(CreatePrinterRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();
            try
            {
                // The display name comes from the authenticated user context under the key
                // USER.DISPLAY.NAME.
                _log.Info("Create printer " + request.PrinterName + ", domain " + request.Domain +
                          ", access user name " + _authUserContext["USER.DISPLAY.NAME"]);

                // A negative id is the sign of an unknown domain. The saved printer gets the
                // id of the named domain.
                var domainId = _dmnRetrieval.GetDomainIDByName(request.Domain);
                if (domainId < 0)
                    throw new ArgumentNullException("Domain", "Unknown domain");

                // SetActive and AllowBannerPage become true only for Yes. Visibility and
                // FontWeight are stored as their integer values. Paper size, font name and both
                // margins are stored as ToString text; the decimal margins use the current
                // culture's format, so 0.5 may become "0,5". The optional connection, banner and
                // description fields are stored as empty strings when null.
                var printer = new Printer
                {
                    DomainID = domainId,
                    Label = request.Printer,
                    IsActive = request.SetActive == RequestYesNoOption.Yes,
                    VisibilityID = (int)request.Visibility,
                    ServerName = ConversionUtils.ConvertToString(request.ServerName),
                    Name = request.PrinterName,
                    PageSize = request.PaperSize.ToString(),
                    FontName = request.FontName.ToString(),
                    FontSize = request.FontSize,
                    FontWeight = (int)request.FontWeight,
                    HorizontalMargin = request.HMargin.ToString(),
                    VerticalMargin = request.VMargin.ToString(),
                    NetworkDomain = request.ConnectDomain ?? "",
                    NetworkUserName = request.ConnectUsername ?? "",
                    NetworkUserPwdX = request.ConnectPassword ?? "",
                    AllowBannerPage = request.AllowBannerPage == RequestYesNoOption.Yes,
                    BannerPageValue = request.BannerPage ?? "",
                    Description = request.Description ?? ""
                };

                _adminManager.SavePrinter(printer);
                // Any exception is rethrown, so a returned response always carries true.
                response.Data = true;
            }
            catch (Exception ex)
            {
                _log.Error("Error create printer " + request.PrinterName + ", domain " + request.Domain +
                           ", access user name " + _authUserContext["USER.DISPLAY.NAME"], ex);
                throw;
            }

            return response;
        }
    }
}
