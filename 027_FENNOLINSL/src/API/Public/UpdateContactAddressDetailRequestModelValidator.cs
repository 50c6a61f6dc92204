/*
 * Validates one address entry of an update-contact request with two FluentValidation custom rules.
 * The AddrType rule checks that a type is present and that it resolves through
 * Helper.GetAddressType; it also reports a blank Address. The Address rule runs only for a
 * resolved type with a non-blank value, and checks the trimmed text with the parser for that type.
 * Failure property names take the form AddressList.<type>, so errors name the address type rather
 * than the field.
 */
using FluentValidation;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public class UpdateContactAddressDetailRequestModelValidator : AbstractValidator<UpdateContactRequestModel.UpdateAddressDetail>
    {
        public UpdateContactAddressDetailRequestModelValidator()
        {
            RuleFor(x => x.AddrType).Custom((list, context) => {
                // Both rules read the whole entry from the parent context rather than only the
                // property they are attached to, because each needs AddrType and Address together.
                UpdateContactRequestModel.UpdateAddressDetail address = (UpdateContactRequestModel.UpdateAddressDetail)context.ParentContext.InstanceToValidate;
                AddressType? addressTypes = Helper.GetAddressType(address.AddrType);
                // The checks run in order, and only the first failure is added: a blank type, then
                // an unknown type, then a blank address.
                if (string.IsNullOrWhiteSpace(address.AddrType))
                {
                    // The localized message's {PropertyName} placeholder is replaced by hand with
                    // the reported property name.
                    context.AddFailure("AddressList.AddrType", Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", "AddressList.AddrType"));
                } else if (!addressTypes.HasValue) {
                    context.AddFailure("AddressList."+ address.AddrType, Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", "AddressList." + address.AddrType));
                } else if (string.IsNullOrWhiteSpace(address.Address))
                {
                    // A blank address is reported under the type string as the caller sent it, for
                    // example AddressList.Email, not under the Address property.
                    context.AddFailure("AddressList."+ address.AddrType, Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", "AddressList." + address.AddrType));
                }
            });
            RuleFor(x => x.Address).Custom((list, context) => {
                UpdateContactRequestModel.UpdateAddressDetail address = (UpdateContactRequestModel.UpdateAddressDetail)context.ParentContext.InstanceToValidate;
            AddressType? addressTypes = Helper.GetAddressType(address.AddrType);
            // Blank addresses and unknown types are skipped here because the AddrType rule already
            // reports them, so each problem is added only once.
            if (addressTypes.HasValue && !string.IsNullOrWhiteSpace(address.Address)) {
                switch (addressTypes)
                {
                    case AddressType.Printer:
                        // The length check uses the trimmed address, so 50 characters pass and 51
                        // fail.
                        if (address.Address.Trim().Length > 50)
                            {
                                context.AddFailure($"AddressList.{addressTypes}", $"'AddressList.{addressTypes}' must be less than 51 characters.");
                            }
                            break;
                        case AddressType.Email:
                            // Each parser receives the trimmed address. On failure, its own
                            // ErrorInfo text is appended after the quoted property name.
                            EmailParser emailParser = new EmailParser(address.Address.Trim());
                            if (!emailParser.IsValid)
                            {
                                context.AddFailure($"AddressList.{addressTypes}", $"'AddressList.{addressTypes}' {emailParser.ErrorInfo}");
                            }
                            break;
                        // Fax, Mobile and Phone share the telephone parser, and Http and Ftp share
                        // the URL parser.
                        case AddressType.Fax:
                        case AddressType.Mobile:
                        case AddressType.Phone:
                            TelcoParser telcoParser = new TelcoParser(address.Address.Trim());
                            if (!telcoParser.IsValid)
                            {
                                context.AddFailure($"AddressList.{addressTypes}", $"'AddressList.{addressTypes}' {telcoParser.ErrorInfo}");
                            }
                            break;
                        case AddressType.File:
                            FileParser fileParser = new FileParser(address.Address.Trim());
                            if (!fileParser.IsValid)
                            {
                                context.AddFailure($"AddressList.{addressTypes}", $"'AddressList.{addressTypes}' {fileParser.ErrorInfo}");
                            }
                            break;
                        case AddressType.Http:
                        case AddressType.Ftp:
                            UrlParser urlParser = new UrlParser(address.Address.Trim());
                            if (!urlParser.IsValid)
                            {
                                context.AddFailure($"AddressList.{addressTypes}", $"'AddressList.{addressTypes}' {urlParser.ErrorInfo}");
                            }
                            break;
                        // Any resolved type without a case above fails here as not supported, even
                        // though the AddrType rule accepted it.
                        default:
                            context.AddFailure($"AddressList.{addressTypes}", Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", $"AddressList.{addressTypes}"));
                            break;
                    }
                }
            });
        }
    }
}
