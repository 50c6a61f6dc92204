/*
 * Validates a contact update request with FluentValidation and collects every failure instead of
 * stopping at the first one. Simple rules require the address book ID, contact ID and display
 * name, and cap the length of the name, company and description fields. Three custom rules read
 * the whole model from the validation context. The preferred address type and the visibility
 * strings must be present, recognised by Helper and not an excluded kind. The address list may
 * hold at most one entry of each checked type, and must include an entry of the preferred type.
 * Error texts come from localized templates with the property name substituted in.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using System.Collections.Generic;
using System.Linq;
using System;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    /// <summary>
    /// All rules are registered once in the constructor, and FluentValidation evaluates every one
    /// of them on each Validate call against the request instance.
    /// </summary>
    public class UpdateContactRequestModelValidator : AbstractValidator<UpdateContactRequestModel>
    {
        public UpdateContactRequestModelValidator()
        {
            RuleFor(x => x.AddressBookID).NotNull();
            // NotEmpty rejects null, empty strings, empty collections and the type's default
            // value, so it is stricter than the NotNull check applied to AddressBookID.
            RuleFor(x => x.ContactID).NotEmpty();
            RuleFor(x => x.DisplayName).NotEmpty();
            // The When guard runs the length check only on a non-empty name. A 51-character name
            // fails here, while a missing name is reported once by the NotEmpty rule above.
            RuleFor(x => x.DisplayName).MaximumLength(50).When(x => !string.IsNullOrEmpty(x.DisplayName));
            // These fields are optional: null or empty passes. Only values longer than the limit
            // fail: 50 characters for the names, 200 for the company and 100 for the description.
            RuleFor(x => x.FirstName).MaximumLength(50).When(x => !string.IsNullOrEmpty(x.FirstName));
            RuleFor(x => x.LastName).MaximumLength(50).When(x => !string.IsNullOrEmpty(x.LastName));
            RuleFor(x => x.CompName).MaximumLength(200).When(x => !string.IsNullOrEmpty(x.CompName));
            RuleFor(x => x.Description).MaximumLength(100).When(x => !string.IsNullOrEmpty(x.Description));
            // The lambda's first argument is ignored. The raw string is read again from the whole
            // model, taken from the parent context, so the blank check and the Helper lookup both
            // see the same value.
            RuleFor(x => x.PreferAddressType).Custom((list, context) =>
            {
                UpdateContactRequestModel model = (UpdateContactRequestModel)context.ParentContext.InstanceToValidate;
                // The lookup runs before the blank test. A null result counts as invalid only when
                // the string has content, because the blank branch is checked first and wins.
                AddressType? preferAddressType = Helper.GetAddressType(model.PreferAddressType);

                if (string.IsNullOrWhiteSpace(model.PreferAddressType))
                {
                    // The template's {PropertyName} placeholder is replaced with the name of the
                    // property being validated, so the message names the offending field.
                    context.AddFailure(Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                }
                else if (preferAddressType == null)
                {
                    context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                }
                else if (preferAddressType == AddressType.ChatAccount || preferAddressType == AddressType.SocialMedia)
                {
                    context.AddFailure(Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
                }
            });

            // Visibility uses the same ordered three-way check: blank, then unrecognised by
            // Helper, then the unsupported Domain or Workgroup values. Because the branches are
            // exclusive, at most one failure is added.
            RuleFor(x => x.Visibility).Custom((list, context) =>
            {
                UpdateContactRequestModel model = (UpdateContactRequestModel)context.ParentContext.InstanceToValidate;
                Visibility? visibility = Helper.GetVisibility(model.Visibility);
                if (string.IsNullOrWhiteSpace(model.Visibility))
                {
                    context.AddFailure(Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                }
                else if (visibility == null)
                {
                    context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                }
                else if (visibility == Visibility.Domain || visibility == Visibility.Workgroup)
                {
                    context.AddFailure(Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
                }
            });

            // NotEmpty reports a missing or empty list. Custom still runs afterwards under the
            // default cascade behaviour, which is why the body repeats the null and count guard.
            RuleFor(x => x.AddressList).NotEmpty().Custom((list, context) =>
            {
                UpdateContactRequestModel model = (UpdateContactRequestModel)context.ParentContext.InstanceToValidate;
                AddressType? preferAddressType = Helper.GetAddressType(model.PreferAddressType);
                // When the preference is unrecognised, the address checks are skipped entirely.
                // That request has already failed the PreferAddressType rule, so it gets no
                // duplicate or required-type failures here.
                if (preferAddressType != null && model.AddressList != null && model.AddressList.Count > 0)
                {
                    // Each block counts the entries whose AddrType maps to one type. A type with
                    // no entries fails only when it is the preferred one, and a type with more
                    // than one entry fails as a duplicate. Example: two Email entries with a Phone
                    // preference and no Phone entry gives both a duplicated-email failure and a
                    // required-phone failure.
                    List<UpdateContactRequestModel.UpdateAddressDetail> emailList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Email).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (emailList.Count() == 0 && preferAddressType == AddressType.Email)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredEmailAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (emailList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedEmailAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    // An entry whose type maps to none of the eight checked kinds, or does not map
                    // at all, is never counted. It cannot satisfy a preference or trigger a
                    // duplicate.
                    List<UpdateContactRequestModel.UpdateAddressDetail> faxList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Fax).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (faxList.Count() == 0 && preferAddressType == AddressType.Fax)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (faxList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    List<UpdateContactRequestModel.UpdateAddressDetail> mobilesList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Mobile).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (mobilesList.Count() == 0 && preferAddressType == AddressType.Mobile)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredMobileAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (mobilesList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedMobileAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    // RawFax is counted separately from Fax, so one Fax entry and one RawFax entry
                    // together are not duplicates.
                    List<UpdateContactRequestModel.UpdateAddressDetail> rFaxList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.RawFax).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (rFaxList.Count() == 0 && preferAddressType == AddressType.RawFax)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredRawFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (rFaxList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedRawFaxAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    List<UpdateContactRequestModel.UpdateAddressDetail> phoneList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Phone).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (phoneList.Count() == 0 && preferAddressType == AddressType.Phone)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredPhoneAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (phoneList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedPhoneAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    List<UpdateContactRequestModel.UpdateAddressDetail> httpList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Http).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (httpList.Count() == 0 && preferAddressType == AddressType.Http)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredHttpAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (httpList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedHttpAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    List<UpdateContactRequestModel.UpdateAddressDetail> ftpList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Ftp).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (ftpList.Count() == 0 && preferAddressType == AddressType.Ftp)
                    {
                        context.AddFailure(Global.ErrorMessage.RequiredFtpAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                    else if (ftpList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedFtpAddressType.Replace("{PropertyName}", context.PropertyName));
                    }

                    // Group entries are checked like the others, but their failures use the File
                    // message templates.
                    List<UpdateContactRequestModel.UpdateAddressDetail> grpList = model.AddressList.Where(x => Helper.GetAddressType(x.AddrType) == AddressType.Group).ToList() ?? new List<UpdateContactRequestModel.UpdateAddressDetail>();
                    if (grpList.Count() == 0 && preferAddressType == AddressType.Group)
                    {
                        // Each failure is added independently, so one request can collect failures
                        // from several blocks in a single validation pass.
                        context.AddFailure(Global.ErrorMessage.RequiredFileAddressType.Replace("{PropertyName}", context.PropertyName));
                        return;
                    }
                    else if (grpList.Count() > 1)
                    {
                        context.AddFailure(Global.ErrorMessage.DuplicatedFileAddressType.Replace("{PropertyName}", context.PropertyName));
                    }
                }
            });
        }
    }
}
