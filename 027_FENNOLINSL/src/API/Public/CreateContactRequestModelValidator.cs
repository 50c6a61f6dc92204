/*
 * Checks a create-contact request with FluentValidation before it is used. Plain rules cover
 * presence and maximum lengths of the text fields. Custom rules turn the PreferAddressType and
 * Visibility strings into enum values through Helper and reject them when empty, not parseable or
 * not supported. A last rule counts the AddressList entries of each address type against the
 * preferred type. Each custom rule reads the whole model from ParentContext and builds its message
 * from a localized template with "{PropertyName}" replaced by the property name.
 */
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using System.Linq;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public class CreateContactRequestModelValidator : AbstractValidator<CreateContactRequestModel>
    {
        /// <summary>
        /// All rules are registered here, once per validator instance, and each rule adds its own
        /// failures, so one request can produce several messages.
        /// </summary>
        public CreateContactRequestModelValidator()
        {
            RuleFor(x => x.AddressBookID)
                .NotNull();

            RuleFor(x => x.DisplayName)
                .NotEmpty();

            // The When guard skips the length check for a null or empty DisplayName, which the
            // NotEmpty rule above already reports; a 51-character name fails here.
            RuleFor(x => x.DisplayName)
                .MaximumLength(50).When(x => !string.IsNullOrEmpty(x.DisplayName));

            // FirstName, LastName, CompName and Description are optional: null or empty passes,
            // and only non-empty values are held to their limits of 50, 50, 200 and 100
            // characters.
            RuleFor(x => x.FirstName)
                .MaximumLength(50).When(x => !string.IsNullOrEmpty(x.FirstName));

            RuleFor(x => x.LastName)
                .MaximumLength(50).When(x => !string.IsNullOrEmpty(x.LastName));

            RuleFor(x => x.CompName)
                .MaximumLength(200).When(x => !string.IsNullOrEmpty(x.CompName));

            RuleFor(x => x.Description)
                .MaximumLength(100).When(x => !string.IsNullOrEmpty(x.Description));

            RuleFor(x => x.PreferAddressType)
                .Custom((list, context) =>
                {
                    // The lambda's own value argument is not used; the rule reads the property
                    // from the model instance instead.
                    var instance = (CreateContactRequestModel)context.ParentContext.InstanceToValidate;

                    AddressType? addrType = Helper.GetAddressType(instance.PreferAddressType);

                    // The emptiness check runs before the parse result is examined, so a blank
                    // value reports NotEmpty rather than Invalid.
                    if (string.IsNullOrWhiteSpace(instance.PreferAddressType))
                    {
                        // The template's "{PropertyName}" placeholder is filled in here by hand
                        // with the name of the property being validated.
                        context.AddFailure(Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }

                    // A non-blank string that Helper cannot map to an AddressType has no value and
                    // is reported as invalid.
                    if (!addrType.HasValue)
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }

                    // IP and Unknown parse as address types but cannot be the preferred type;
                    // every other parsed type passes this rule.
                    if (addrType == AddressType.IP || addrType == AddressType.Unknown)
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }
                });

            RuleFor(x => x.Visibility)
                .Custom((list, context) =>
                {
                    var instance = (CreateContactRequestModel)context.ParentContext.InstanceToValidate;

                    var visibility = Helper.GetVisibility(instance.Visibility);

                    // Same order as the address type rule: blank first, then unparseable, then
                    // unsupported, each ending the rule after one failure.
                    if (string.IsNullOrWhiteSpace(instance.Visibility))
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }

                    if (!visibility.HasValue)
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }

                    // ReadOnly and Hidden are valid Visibility values but are rejected for a new
                    // contact; any other parsed value passes.
                    if (visibility == Visibility.ReadOnly || visibility == Visibility.Hidden)
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }
                });

            // NotEmpty reports a null or empty list, and the custom step below checks for null and
            // a zero count itself before it reads the list.
            RuleFor(x => x.AddressList)
                .NotEmpty()
                .Custom((list, context) =>
                {
                    var instance = (CreateContactRequestModel)context.ParentContext.InstanceToValidate;

                    // The preferred type is parsed again here; when it does not parse, all
                    // per-type checks are skipped and only the PreferAddressType rule reports a
                    // problem.
                    AddressType? addrType = Helper.GetAddressType(instance.PreferAddressType);

                    if (addrType.HasValue && instance.AddressList != null && instance.AddressList.Count > 0)
                    {
                        // Each address type is checked in the same way: a type is required when it
                        // is the preferred type and no entry has it, and any type is rejected when
                        // more than one entry has it. For example, with Email preferred and
                        // entries [Fax, Fax], this rule adds both RequiredEmail and DuplicatedFax.
                        // Entries whose AddrType matches none of the checked types are not
                        // counted.
                        var emailList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Email).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        // Because of the else-if, each type yields at most one failure: a count of
                        // zero cannot also exceed one.
                        if (emailList.Count() == 0 && addrType == AddressType.Email)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredEmailAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (emailList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedEmailAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Fax entries are counted separately from RawFax entries, so one of each
                        // is allowed.
                        var faxList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Fax).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        if (faxList.Count() == 0 && addrType == AddressType.Fax)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (faxList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        var mobileList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Mobile).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        if (mobileList.Count() == 0 && addrType == AddressType.Mobile)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredMobileAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (mobileList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedMobileAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        var rawFaxList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.RawFax).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        if (rawFaxList.Count() == 0 && addrType == AddressType.RawFax)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredRawFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (rawFaxList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedRawFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        // Entries of type Phone are collected here under this list name and
                        // checked with the same required and duplicate rule.
                        var pServiceList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Phone).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        if (pServiceList.Count() == 0 && addrType == AddressType.Phone)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredPhoneAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (pServiceList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedPhoneAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        var httpList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Http).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        // An IP entry is never counted by any of these checks, so any number of IP
                        // entries is accepted, while IP itself is rejected as the preferred type.
                        if (httpList.Count() == 0 && addrType == AddressType.Http)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredHttpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (httpList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedHttpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        var ftpList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Ftp).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        if (ftpList.Count() == 0 && addrType == AddressType.Ftp)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredFtpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                        else if (ftpList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedFtpAddressType.Replace("{PropertyName}", context.PropertyName));
                        }

                        var fileList = instance.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.File).ToList() ?? new System.Collections.Generic.List<CreateContactRequestModel.CreateAddressDetail>();

                        // File is the last type checked; returning after a missing File entry ends
                        // the rule without skipping any other check.
                        if (fileList.Count() == 0 && addrType == AddressType.File)
                        {
                            context.AddFailure(Global.ErrorMessage.RequiredFileAddressType.Replace("{PropertyName}", context.PropertyName));
                            return;
                        }

                        // This duplicate check is a separate if rather than an else-if, and it can
                        // only fire when two or more entries have type File.
                        if (fileList.Count() > 1)
                        {
                            context.AddFailure(Global.ErrorMessage.DuplicatedFileAddressType.Replace("{PropertyName}", context.PropertyName));
                        }
                    }
                });
        }
    }
}
