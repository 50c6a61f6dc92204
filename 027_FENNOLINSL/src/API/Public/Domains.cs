using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// A new domain needs its name and the name of the domain it goes under.
    /// </summary>
    public class CreateNewDomainRequestModelValidator : AbstractValidator<CreateNewDomainRequestModel>
    {
        public CreateNewDomainRequestModelValidator()
        {
            RuleFor(x => x.DomainName).NotEmpty();
            RuleFor(x => x.ParentDomain).NotEmpty();
        }
    }

    /// <summary>
    /// The public API's domains (api/domain): a new active domain under a parent named by its
    /// domain name, as the admin site's domain tree adds one; and the names of the domains the API
    /// user sees.
    /// </summary>
    public sealed class Domains :
        IRequestHandler<CreateNewDomainRequestModel, ResponseModel<CreateNewDomainResponseModel>>,
        IRequestHandler<ListDomainRequestModel, ResponseModel<string[]>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Domains));
        private readonly ISDKManager _manager;
        private readonly IDmnRetrieval _dmnRetrieval;

        public Domains(ISDKManager manager, IDmnRetrieval dmnRetrieval)
        {
            _manager = manager;
            _dmnRetrieval = dmnRetrieval;
        }

        public Task<ResponseModel<CreateNewDomainResponseModel>> Handle(CreateNewDomainRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Create domain successful.", () =>
            {
                // An unknown parent name reads as -1.
                long parentID = _dmnRetrieval.GetDomainIDByName(request.ParentDomain);
                if (parentID < 0)
                {
                    throw new GARTEVIOException(ErrorCode.DomainNotExist, "Domain " + request.ParentDomain + " not found!");
                }
                var domain = new Domain
                {
                    DomainName = request.DomainName.Trim(),
                    Description = request.Description ?? string.Empty,
                    ParentDomainID = parentID,
                    SyncObjectID = string.Empty,
                    IsActive = true
                };
                return new CreateNewDomainResponseModel { DomainID = _manager.SaveDomain(domain), DomainName = domain.DomainName };
            });
        }

        public Task<ResponseModel<string[]>> Handle(ListDomainRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Get domains successful.", () => _manager.GetDomainList());
        }
    }
}
