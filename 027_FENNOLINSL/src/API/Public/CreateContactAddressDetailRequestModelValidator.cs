/*
 * Validates one entry of a contact request's address list with FluentValidation. The first rule
 * works on the type: it rejects a blank type, then a type that Helper.GetAddressType cannot map,
 * then a blank address, stopping at the first failure. The second rule runs only when the type
 * maps and the address is not blank, so it never repeats those failures. It then checks the
 * trimmed address with a length limit or with a parser chosen by type. Failure keys start with
 * AddressList, so each error points into the list.
 */
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FluentValidation;
using FluentValidation.Validators;
using FENNOLIN.BL.UT.Parser;
using static FENNOLIN.Entity.Api.CreateContactRequestModel;
using FENNOLIN.Entity.Sdk;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public class CreateContactAddressDetailRequestModelValidator : AbstractValidator<CreateAddressDetail>
    {

        public CreateContactAddressDetailRequestModelValidator()
        {
            // Both rules read the whole CreateAddressDetail from the parent context instead of the
            // single property value, because each check needs both AddrType and Address.
            RuleFor(x => x.AddrType)
                .Custom((list, context) =>
                {
                    var instance = ((ValidationContext<CreateAddressDetail>)context.ParentContext).InstanceToValidate;
                    // GetAddressType runs before the blank check, but a blank type is reported as
                    // empty rather than invalid because that check comes first.
                    var addressType = Helper.GetAddressType(instance.AddrType);

                    if (string.IsNullOrWhiteSpace(instance.AddrType))
                    {
                        context.AddFailure("AddressList.AddrType", Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", "AddressList.AddrType"));
                        return;
                    }

                    if (!addressType.HasValue)
                    {
                        // An unmapped type is reported under its own text, so a type sent as xyz
                        // yields the key AddressList.xyz.
                        context.AddFailure("AddressList." + instance.AddrType, Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", "AddressList." + instance.AddrType));
                        return;
                    }

                    // A missing address is keyed by the type text rather than by Address, so the
                    // caller sees which kind of entry lacked its value.
                    if (string.IsNullOrWhiteSpace(instance.Address))
                        context.AddFailure("AddressList." + instance.AddrType, Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", "AddressList." + instance.AddrType));

                });

            RuleFor(x => x.Address)
                .Custom((list, context) =>
                {
                    AddrParser parser = null;
                    var instance = ((ValidationContext<CreateAddressDetail>)context.ParentContext).InstanceToValidate;
                    var addressType = Helper.GetAddressType(instance.AddrType);

                    // This guard leaves blank or unmapped entries to the first rule, so such an
                    // entry gets one failure and not two.
                    if (addressType.HasValue && !string.IsNullOrWhiteSpace(instance.Address))
                    {
                        switch (addressType)
                        {

                            case AddressType.Printer:
                                // The limit applies after trimming: 50 characters pass, 51 fail,
                                // and surrounding spaces do not count.
                                if (instance.Address.Trim().Length > 50)
                                {
                                    // Keys here format the mapped enum value, for example
                                    // AddressList.Printer, not the raw text that was sent.
                                    context.AddFailure(string.Format("AddressList.{0}", addressType), string.Format("'AddressList.{0}' must be less than 51 characters.", addressType));
                                    break;
                                }
                                break;
                            case AddressType.Email:
                                parser = new EmailParser(instance.Address.Trim());
                                if (!parser.IsValid)
                                {
                                    context.AddFailure(string.Format("AddressList.{0}", addressType), string.Format("'AddressList.{0}' {1}", addressType, parser.ErrorInfo));
                                    break;
                                }
                                break;
                            // Fax, Mobile and Phone share one telephone parser, and as in the
                            // other parser cases, the parser's ErrorInfo is appended after the
                            // quoted field name to form the message.
                            case AddressType.Fax:
                            case AddressType.Mobile:
                            case AddressType.Phone:
                                parser = new TelcoParser(instance.Address.Trim());
                                if (!parser.IsValid)
                                {
                                    context.AddFailure(string.Format("AddressList.{0}", addressType), string.Format("'AddressList.{0}' {1}", addressType, parser.ErrorInfo));
                                    break;
                                }
                                break;
                            case AddressType.File:
                                parser = new FileParser(instance.Address.Trim());
                                if (!parser.IsValid)
                                {
                                    context.AddFailure(string.Format("AddressList.{0}", addressType), string.Format("'AddressList.{0}' {1}", addressType, parser.ErrorInfo));
                                    break;
                                }
                                break;
                            case AddressType.Ftp:
                            case AddressType.Http:
                                parser = new UrlParser(instance.Address.Trim());
                                if (!parser.IsValid)
                                {
                                    context.AddFailure(string.Format("AddressList.{0}", addressType), string.Format("'AddressList.{0}' {1}", addressType, parser.ErrorInfo));
                                    break;
                                }
                                break;

                            // Any mapped type not listed above fails as not supported rather than
                            // passing unchecked.
                            default:
                                context.AddFailure(string.Format("AddressList.{0}", addressType), Global.ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", string.Format("AddressList.{0}", addressType)));
                                break;
                        }

                    }
                });


        }

    }
}
