/*
 * Validates a request to update the signed-in user's profile using FluentValidation rules that are
 * all registered in the constructor. Simple presence rules cover the names. An asynchronous rule
 * checks the login email through the identity collaborator, scoped to the authenticated UID that
 * the SDK manager supplies. Two custom rules then read the whole model from the parent context.
 * The first rule checks the preferred address type on its own. The second checks the address list
 * against that preference and the login email, adding localized failures with the property name
 * substituted into each message.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FluentValidation.Results;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public class UpdateUserProfileRequestModelValidator : AbstractValidator<UpdateUserProfileRequestModel>
    {

        /// <summary>
        /// Supplies AuthenticatedUID, which scopes the email lookup to the current user.
        /// </summary>
        private readonly ISDKManager _manager;

        /// <summary>
        /// Answers the email lookup used by both the inline Email rule and BeUniqueEmailAsync.
        /// </summary>
        private readonly IIdentityCollaborator _collaborator;

        /// <summary>
        /// Every rule is registered here, once per validator instance. Rule bodies run later, when
        /// a model is validated, and read the two fields through their lambdas.
        /// </summary>
        public UpdateUserProfileRequestModelValidator(ISDKManager manager, IIdentityCollaborator collaborator)
        {

            _manager = manager;
            _collaborator = collaborator;


            // NotEmpty fails on null, empty and whitespace-only strings. FirstName and LastName
            // use NotNull, so an empty string passes for them.
            RuleFor(_ => _.DisplayName).NotEmpty();
            RuleFor(_ => _.FirstName).NotNull();
            RuleFor(_ => _.LastName).NotNull();

            RuleFor(m => m.Email)
            // Deep validation    
                .MustAsync(async (entity, p, ct) =>
                {
                    // The rule passes only when this call returns true. A false result reports the
                    // EmailTaken message. The .When below skips the lookup entirely for a null or
                    // empty Email.
                    return await _collaborator.IsEmailExistAuthenticatedUidAsync(p, _manager.AuthenticatedUID.ToString());
                })
                .When(x => string.IsNullOrEmpty(x.Email) == false)
                .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.EmailTaken));

            RuleFor(x => x.PreferAddressType)
               .Custom((list, context) =>
               {
                   // The model is taken from the parent context rather than the list parameter, so
                   // the rule can test the raw string and its parsed type together.
                   UpdateUserProfileRequestModel instance = (UpdateUserProfileRequestModel)context.ParentContext.InstanceToValidate;
                   // The address type is parsed before the blank check, but its result is only
                   // consulted in the later branches, after a blank value has been ruled out.
                   AddressType? addrType = Helper.GetAddressType(instance.PreferAddressType);
                   // The branches form one chain, so at most one failure is added. The order is
                   // blank, then unrecognized (parse returned null), then recognized but in the
                   // unsupported set.
                   if (string.IsNullOrWhiteSpace(instance.PreferAddressType))
                   {
                       // The {PropertyName} placeholder is filled in by plain string replacement
                       // on the localized text before the failure is added.
                       context.AddFailure(ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                   }
                   else if (addrType == null)
                   {
                       context.AddFailure(ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                   }
                   else if (addrType == AddressType.WebSocket
                               || addrType == AddressType.File
                               || addrType == AddressType.Ftp
                               || addrType == AddressType.Http
                               || addrType == AddressType.Mobile
                               || addrType == AddressType.Phone
                               || addrType == AddressType.Other
                               )
                   {
                       // Types outside this list, such as Email and Fax, fall through with no
                       // failure.
                       context.AddFailure(ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
                   }
               });

            RuleFor(x => x.Addresses)
                .Custom((list, context) =>
                {
                    // This rule reads PreferAddressType from the whole model, so it depends on the
                    // same parsing as the rule above.
                    UpdateUserProfileRequestModel model = (UpdateUserProfileRequestModel)context.ParentContext.InstanceToValidate;
                    AddressType? prefer_addrType = Helper.GetAddressType(model.PreferAddressType);

                    // All address checks are skipped when the preference does not parse to a type,
                    // or when the list is null or empty. In those cases even addresses with
                    // unknown types go unreported.
                    if (prefer_addrType != null && model.Addresses != null && model.Addresses.Count > 0)
                    {
                        // Prefer address-Email
                        var query_addr_emails = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Email)?.ToList() ?? new List<UserAddressResponseModel>();

                        //1. Email Addr = 0
                        if (query_addr_emails.Count() == 0 && prefer_addrType == AddressType.Email)
                        {
                            // The five email checks form one else-if chain, so at most one email
                            // failure is reported, in this priority order.
                            context.AddFailure(ErrorMessage.RequiredEmailAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        // 2. Not has of any primary when Prefer = Email
                        else if (query_addr_emails.Where(key => key.IsPrimary)?.Any() == false && prefer_addrType == AddressType.Email)
                        {
                            // This check fires when emails exist but none is flagged IsPrimary
                            // while Email is the preferred type.
                            context.AddFailure(ErrorMessage.InvalidPrimaryEmailAddress.Replace("{PropertyName}", context.PropertyName));
                        }
                        // 3. Not has of LoginEmail
                        else if (string.IsNullOrEmpty(model.Email) == false && query_addr_emails.Where(key => key.Address == model.Email)?.Any() == false)
                        {
                            // This check applies whatever the preferred type is. If Email is "a@x"
                            // and no email entry has Address "a@x", this failure is added.
                            context.AddFailure(ErrorMessage.LoginEmailRequiredAddressList.Replace("{PropertyName}", context.PropertyName));
                        }
                        // 4. Not has of LoginEmail IsPriamry = true
                        else if (string.IsNullOrEmpty(model.Email) == false && query_addr_emails.Where(key => key.IsPrimary && key.Address == model.Email)?.Any() == false)
                        {
                            // Example: Email is "a@x", there is one email entry "a@x" with
                            // IsPrimary false, and the preference is Fax. Checks 1 and 2 are
                            // skipped because the preference is not Email. Check 3 finds the
                            // address. This check finds no primary match, so
                            // LoginEmailPrimaryAddressList is reported.
                            context.AddFailure(ErrorMessage.LoginEmailPrimaryAddressList.Replace("{PropertyName}", context.PropertyName));
                        }
                        // 5. Duplicated Address
                        else if ((from x in query_addr_emails
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // Grouping on an anonymous type compares Address with default string
                            // equality, which is ordinal and case-sensitive. "A@x" and "a@x"
                            // therefore count as different addresses.
                            context.AddFailure(ErrorMessage.DuplicatedEmailAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Prefer address-Fax
                        var query_addr_faxes = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Fax)?.ToList() ?? new List<UserAddressResponseModel>();
                        // Each address type gets its own independent block, so failures for
                        // different types can accumulate in one validation. Within a block, the
                        // missing-type check takes priority over the duplicate check.
                        if (query_addr_faxes.Count() == 0 && prefer_addrType == AddressType.Fax)
                        {
                            // Duplicate detection for faxes uses the same exact-string grouping on
                            // Address as for emails.
                            context.AddFailure(ErrorMessage.RequiredFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_faxes
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            context.AddFailure(ErrorMessage.DuplicatedFaxAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Prefer address-Mobile
                        var query_addr_mobiles = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Mobile)?.ToList() ?? new List<UserAddressResponseModel>();

                        // A Mobile preference is already rejected as unsupported by the
                        // PreferAddressType rule. When there are no mobile entries, both failures
                        // are reported.
                        if (query_addr_mobiles.Count() == 0 && prefer_addrType == AddressType.Mobile)
                        {
                            context.AddFailure(ErrorMessage.RequiredMobileAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_mobiles
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // The duplicate check runs whatever the preference is, so two
                            // identical mobile entries fail even when Email is preferred.
                            context.AddFailure(ErrorMessage.DuplicatedMobileAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Prefer address-Phone
                        var query_addr_phone = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Phone)?.ToList() ?? new List<UserAddressResponseModel>();

                        // As with Mobile, a Phone preference also triggers the unsupported failure
                        // on PreferAddressType.
                        if (query_addr_phone.Count() == 0 && prefer_addrType == AddressType.Phone)
                        {
                            context.AddFailure(ErrorMessage.RequiredPhoneAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_phone
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // Phone duplicates are reported independently of the email and fax
                            // results above.
                            context.AddFailure(ErrorMessage.DuplicatedPhoneAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Prefer address-Http
                        var query_addr_http = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Http)?.ToList() ?? new List<UserAddressResponseModel>();

                        // An Http preference with no Http entries produces this failure in
                        // addition to the unsupported-preference failure.
                        if (query_addr_http.Count() == 0 && prefer_addrType == AddressType.Http)
                        {
                            context.AddFailure(ErrorMessage.RequiredHttpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_http
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // Http duplicates are found by exact Address match.
                            context.AddFailure(ErrorMessage.DuplicatedHttpAddress.Replace("{PropertyName}", context.PropertyName));
                        }
                        // Prefer address-Ftp
                        var query_addr_ftp = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.Ftp)?.ToList() ?? new List<UserAddressResponseModel>();

                        // An Ftp preference with no Ftp entries is reported here and also by the
                        // preference rule.
                        if (query_addr_ftp.Count() == 0 && prefer_addrType == AddressType.Ftp)
                        {
                            context.AddFailure(ErrorMessage.RequiredFtpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_ftp
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // Ftp duplicates are found by exact Address match.
                            context.AddFailure(ErrorMessage.DuplicatedFtpAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Prefer address-File
                        var query_addr_file = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == AddressType.File)?.ToList() ?? new List<UserAddressResponseModel>();

                        // A File preference with no File entries is reported here and also by the
                        // preference rule.
                        if (query_addr_file.Count() == 0 && prefer_addrType == AddressType.File)
                        {
                            context.AddFailure(ErrorMessage.RequiredFileAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if ((from x in query_addr_file
                                  group x by new { x.Address } into g
                                  where g.Count() > 1
                                  select g.Key).Any())
                        {
                            // File duplicates are found by exact Address match.
                            context.AddFailure(ErrorMessage.DuplicatedFileAddress.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Addresses with an unrecognized address type
                        var query_addr_no_support = model.Addresses.Where(x => Helper.GetAddressType(x.AddressType) == null)?.ToList() ?? new List<UserAddressResponseModel>();

                        // Entries whose AddressType does not parse are reported with a single
                        // failure, however many such entries there are.
                        if (query_addr_no_support.Count() > 0)
                        {
                            context.AddFailure(ErrorMessage.InvalidAddrType.Replace("{PropertyName}", context.PropertyName));
                        }
                    }
                }
            );
        }

        /// <summary>
        /// This method performs the same collaborator lookup as the inline Email rule, for address
        /// p and the current authenticated UID. The entity and ct parameters are not read in its
        /// body.
        /// </summary>
        private async Task<bool> BeUniqueEmailAsync(UpdateUserProfileRequestModel entity, string p, CancellationToken ct)
        {
            return await _collaborator.IsEmailExistAuthenticatedUidAsync(p, _manager.AuthenticatedUID.ToString());
        }
    }
}
