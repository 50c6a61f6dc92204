/*
 * Reads, saves and deletes one domain's SAML settings through MediatR requests. QueryHandler loads
 * the domain's config rows from IObjRetrieval, picks each setting by its ConfigID and wraps it in
 * a ConfigType, adding fixed option lists for the two mode settings. The resulting Model goes back
 * to CommandHandler, which refuses an FQDN that matches any stored FQDN row and otherwise flattens
 * the values into a DomainSamlConfig for IAdminManager. DeleteQueryHandler removes the domain's
 * rows. Every handler receives DomainId as a string and parses it to a long itself.
 */
using Global = WelsaRix.Web.Localization.Global;
using WelsaRix.Web.Localization;
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class DomainSaml
    {
        /// <summary>
        /// Model is both the form data returned by the query and the command handled by
        /// CommandHandler. Each setting is a ConfigType, and the two mode settings carry
        /// select-list items as the second type argument.
        /// </summary>
        public class Model : IRequest
        {
            public string DomainId { get; set; }
            public ConfigType<string, string> DomainFQDN { get; set; }
            public ConfigType<string, string> SAMLIssuer { get; set; }
            public ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> SAMLCertificateValidationMode { get; set; }
            public ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> SAMLRevocationMode { get; set; }
            public ConfigType<string, string> SAMLAllowedIssuer { get; set; }
            public ConfigType<string, string> SAMLSingleSignOnDestination { get; set; }
            public ConfigType<string, string> SAMLSingleLogoutDestination { get; set; }
            public ConfigType<string, string> SAMLSignatureValidationCertificates { get; set; }
            public ConfigType<string, string> SAMLSigningCertificate { get; set; }
            public ConfigType<string, string> SAMLSigningCertificatePassword { get; set; }
        }

        /// <summary>
        /// All settings except the signing certificate and its password must have a non-empty
        /// Value. Each failure uses the localized RequiredField message from Global.ErrorMessage.
        /// </summary>
        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                RuleFor(m => m.SAMLIssuer.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLCertificateValidationMode.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLRevocationMode.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLAllowedIssuer.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLSingleSignOnDestination.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLSingleLogoutDestination.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.SAMLSignatureValidationCertificates.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
                RuleFor(m => m.DomainFQDN.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), nameof(Global.ErrorMessage.RequiredField));
            }
        }

        /// <summary>
        /// Carries a domain id, a PDF-format flag and whether sub-domains are included, as MediatR
        /// requests with no response.
        /// </summary>
        public class ModelApplyAllContact : IRequest
        {
            public string DomainId { get; set; }
            public bool FormatFileIsPDF { get; set; }
            public bool InclSubDomain { get; set; }
        }

        /// <summary>
        /// Carries a domain id, a 2FA on/off flag, a provider string and whether sub-domains are
        /// included.
        /// </summary>
        public class ModelApplyAllUserEnforce2FA : IRequest
        {
            public string DomainId { get; set; }
            public bool Enable2FA { get; set; }
            public string Enable2FAProvider { get; set; }
            public bool InclSubDomain { get; set; }
        }

        /// <summary>
        /// Only DomainId is needed, because QueryHandler builds every other field from the stored
        /// config rows.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string DomainId { get; set; }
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
                // The TryParse result is ignored, so an empty or non-numeric DomainId leaves
                // domainId at 0 and the lookup runs for id 0.
                long.TryParse(request.DomainId, out long domainId);
                // Loads only this domain's SAML rows, unlike the all-domain load in
                // CommandHandler.
                List<DomainConfig> domainSamlConfig = _objRetrieval.GetDomainSamlConfig(domainId);
                // Both option lists are rebuilt on each call, and each Item uses the same string
                // for both arguments, for example ("PeerTrust", "PeerTrust").
                XmlItems xmlItemCertValidationMode = new XmlItems() { Items = new List<Item> { new Item("None", "None"), new Item("PeerTrust", "PeerTrust"), new Item("ChainTrust", "ChainTrust"), new Item("PeerOrChainTrust", "PeerOrChainTrust") } };
                XmlItems xmlItemCertRevocationMode = new XmlItems() { Items = new List<Item> { new Item("NoCheck", "NoCheck"), new Item("Online", "Online"), new Item("Offline", "Offline") } };
                // The FQDN row is stored under ConfigID "xDomainFQDN", while the other IDs match
                // the Model property names. List.Find returns null when no row has that ID, and
                // string.Equals here is ordinal and case-sensitive.
                DomainConfig endpointFQDN = domainSamlConfig.Find(c => c.ConfigID.Equals("xDomainFQDN"));
                DomainConfig samlIssuer = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLIssuer"));
                DomainConfig samlCertificateValidationMode = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLCertificateValidationMode"));
                DomainConfig samlRevocationMode = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLRevocationMode"));
                DomainConfig samlAllowedIssuer = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLAllowedIssuer"));
                DomainConfig samlSingleSignOnDestination = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLSingleSignOnDestination"));
                DomainConfig samlSingleLogoutDestination = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLSingleLogoutDestination"));
                DomainConfig samlSignatureValidationCertificates = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLSignatureValidationCertificates"));
                DomainConfig samlSigningCertificate = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLSigningCertificate"));
                DomainConfig samlSigningCertificatePassword = domainSamlConfig.Find(c => c.ConfigID.Equals("SAMLSigningCertificatePassword"));


                // Text settings go through BuildConfigTypeString on the row. The two mode settings
                // go through BuildConfigType on their option list, with the row passed in.
                Model model = new Model
                {
                    DomainId = request.DomainId,
                    DomainFQDN = endpointFQDN.BuildConfigTypeString(),
                    SAMLIssuer = samlIssuer.BuildConfigTypeString(),
                    SAMLCertificateValidationMode = xmlItemCertValidationMode.BuildConfigType(samlCertificateValidationMode),
                    SAMLRevocationMode = xmlItemCertRevocationMode.BuildConfigType(samlRevocationMode),
                    SAMLAllowedIssuer = samlAllowedIssuer.BuildConfigTypeString(),
                    SAMLSingleSignOnDestination = samlSingleSignOnDestination.BuildConfigTypeString(),
                    SAMLSingleLogoutDestination = samlSingleLogoutDestination.BuildConfigTypeString(),
                    SAMLSignatureValidationCertificates = samlSignatureValidationCertificates.BuildConfigTypeString(),
                    SAMLSigningCertificate = samlSigningCertificate.BuildConfigTypeString(),
                    SAMLSigningCertificatePassword = samlSigningCertificatePassword.BuildConfigTypeString()
                };
                return model;
            }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;
            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // Like the query, a DomainId that does not parse leaves domainId at 0.
                long.TryParse(model.DomainId, out long domainId);
                // Loads SAML rows across domains so that the FQDN check below sees values saved
                // for other domains.
                List<DomainConfig> configs = _objRetrieval.GetAllDomainSamlConfig(domainId);

                // A row matches only when its ConfigID is "xDomainFQDN" and its value equals the
                // submitted FQDN exactly, by ordinal case-sensitive comparison. Which domain owns
                // the row is not compared.
                DomainConfig config = configs.Find(c => c.ConfigID.Equals("xDomainFQDN") && c.ConfigValue.Equals(model.DomainFQDN.Value));
                if (config is not null)
                {
                    // Throwing here stops the handler before the save, so nothing is written when
                    // the FQDN matches.
                    throw new System.Exception("Domain FQDN is already used by another domain.");
                }

                // Each ConfigType is reduced to its Value, and model.DomainFQDN.Value is stored as
                // xDomainFQDN to match the row ID used when reading.
                DomainSamlConfig domainSamlConfig = new DomainSamlConfig
                {
                    xDomainID = domainId,
                    xDomainFQDN = model.DomainFQDN.Value,
                    SAMLIssuer = model.SAMLIssuer.Value,
                    SAMLCertificateValidationMode = model.SAMLCertificateValidationMode.Value,
                    SAMLRevocationMode = model.SAMLRevocationMode.Value,
                    SAMLAllowedIssuer = model.SAMLAllowedIssuer.Value,
                    SAMLSingleSignOnDestination= model.SAMLSingleSignOnDestination.Value,
                    SAMLSingleLogoutDestination = model.SAMLSingleLogoutDestination.Value,
                    SAMLSignatureValidationCertificates = model.SAMLSignatureValidationCertificates.Value,
                    SAMLSigningCertificate = model.SAMLSigningCertificate.Value,
                    SAMLSigningCertificatePassword = model.SAMLSigningCertificatePassword.Value
                };
                // The save is a single synchronous call. Handle has no await, so the returned task
                // is already complete when it finishes.
                _adminManager.SaveDomainSaml( domainSamlConfig);
            }
        }

        /// <summary>
        /// Declared as a request for a Model although its handler deletes. DomainFQDN is carried
        /// but not read by DeleteQueryHandler.
        /// </summary>
        public class DeleteQuery : IRequest<Model>
        {
            public string DomainId { get; set; }
            public string DomainFQDN { get; set; }
        }

        public sealed class DeleteQueryHandler : IRequestHandler<DeleteQuery, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            public DeleteQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(DeleteQuery request, CancellationToken cancellationToken)
            {
                // A DomainId that does not parse deletes for id 0.
                long.TryParse(request.DomainId, out long domainId);
                // Deletion is keyed only by the parsed domain id.
                _objRetrieval.DeleteDomainSamlConfig(domainId);
                // The returned Model is new and empty: DomainId and every ConfigType property are
                // left null.
                return new Model();
            }
        }
    }
}
