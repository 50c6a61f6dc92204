/*
 * Loads and saves one e-mail domain mapping through MediatR requests. QueryHandler fetches an
 * EmailMap by ID and copies its values into a Model, whose IDX string properties hold IDs as text.
 * The Model is also the save request. RecordValidator states which of its fields are required.
 * CommandHandler turns the strings back into numbers and flags, builds a new EmailMap and hands it
 * to IAdminManager.SaveEmailMap.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static FENNOLIN.SL.Extension.ConversionUtils;

namespace FENNOLIN.SL.Admin.GlobalSettings
{
    public class EmailMappingSetting
    {
        public EmailMappingSetting()
        {
        }

        /// <summary>
        /// Extends EmailMap with string companions for the map, domain and anonymous-user IDs,
        /// which CommandHandler parses back into numbers.
        /// </summary>
        public class Model : EmailMap, IRequest
        {
            public string MapIDX { get; set; }

            public string DomainIDX { get; set; }

            public string AnonymousUserIDX { get; set; }
        }

        public class RecordValidator : AbstractValidator<Model>
        {
            public RecordValidator()
            {
                RuleFor(m => m.ExtDomain)
                    .NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");

                RuleFor(m => m.DomainIDX)
                    .NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");

                // A null IsAllowAnonymousUser counts as false; the profile is required
                // only when anonymous senders are allowed, and its error is reported under
                // ProfileAssigntoAnonymousUser.
                When(m => m.IsAllowAnonymousUser == true, () =>
                {
                    RuleFor(m => m.AnonymousUserIDX)
                        .NotEmpty()
                        .WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                        .OverridePropertyName("ProfileAssigntoAnonymousUser");
                });
            }
        }

        public class Query : IRequest<Model>
        {
            public string MapID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The string MapID is converted to int before lookup.
                var emailmap = _objRetrieval.GetEmailMap(request.MapID.ConvertToInt());

                var result = new Model();

                // Builds a name map from the Model using the "X" suffix, which CopyToByMap then
                // uses to copy the entity's values into the result.
                Dictionary<string, string> map = result.GenerateLongToStringMap("X");

                result = (Model)emailmap.CopyToByMap(result, map, true);

                return result;
            }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // Rejects an empty domain here, whatever the validator did, before any conversion
                // runs.
                if (string.IsNullOrEmpty(model.ExtDomain))
                {
                    throw new ArgumentNullException(nameof(model.ExtDomain), ErrorMessage.RequiredExtDomain);
                }

                // Each flag goes through ToInt16 and then ToBoolean, so null becomes 0 and thus
                // false, and true becomes 1. A null DomainIDX converts to 0, but an empty or
                // non-numeric one throws FormatException.
                var entity = new EmailMap
                {
                    ExtDomain = model.ExtDomain.Trim(),
                    IsActive = Convert.ToBoolean(Convert.ToInt16(model.IsActive)),
                    DomainID = Convert.ToInt64(model.DomainIDX),
                    IsAllowSubDomainSearch = Convert.ToBoolean(Convert.ToInt16(model.IsAllowSubDomainSearch)),
                    IsAllowAnonymousUser = Convert.ToBoolean(Convert.ToInt16(model.IsAllowAnonymousUser))
                };

                // The profile ID is parsed only when anonymous senders are allowed, and is stored
                // as 0 otherwise. In the allowed case, a null or non-numeric AnonymousUserIDX
                // throws.
                entity.AnonymousUserID = entity.IsAllowAnonymousUser == true ? long.Parse(model.AnonymousUserIDX.Trim()) : 0;

                // A blank MapIDX leaves MapID at its default. A non-blank one must parse as int,
                // or int.Parse throws.
                if (!string.IsNullOrWhiteSpace(model.MapIDX))
                {
                    entity.MapID = int.Parse(model.MapIDX);
                }

                _adminManager.SaveEmailMap(entity);
            }
        }
    }
}
