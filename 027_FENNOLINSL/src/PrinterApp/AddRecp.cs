/*
 * Adds one fax recipient to a recipient grid that the client sends back as JSON. A MediatR Model
 * carries the entered recipient fields and the current grid rows, serialized as a string. The
 * validator checks that the fax number is present and can be parsed. The handler then rebuilds the
 * list: it copies the existing rows unchanged and appends one new row built from the form. Nothing
 * is stored, so the caller must send the returned list on the next request to keep the additions.
 */
using FluentValidation;
using FENNOLIN.BL.UT;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.PrinterApp
{
    public sealed class AddRecp
    {
        public AddRecp()
        {
        }
        public class Response : IRequest
        {
            public List<OBRecipientVM> RecpList { get; set; }
        }
        public class Model : IRequest<Response>
        {
            public RecepientModel RecepientModel { get; set; }
            public string RecpGridData { get; set; }
        }
        public class RecepientModel
        {
            public string RecipientName { get; set; }
            public string RecipientCompany { get; set; }
            public string RecipientDelivery { get; set; }
            public string RecipientFaxNumber { get; set; }
            public string RecipientAddress { get; set; }
            public string RecipientAddAddressBook { get; set; }
            public string RecipientDDLAddAdrressBook { get; set; }
            public bool RecipientIsRRFOn { get; set; }
            public bool RecipientIsRRSOn { get; set; }
        }
        /// <summary>
        /// Only the fax number is checked, and every failure is reported under the key "Address".
        /// The other recipient fields can be empty.
        /// </summary>
        public class RecepientModelValidator : AbstractValidator<Model>
        {
            public RecepientModelValidator(FENNOLIN.BP.Identity.IIdentityCollaborator collaborator)
            {
                RuleFor(m => m.RecepientModel.RecipientFaxNumber)
                    .Custom((list, context) =>
                    {
                        // A null or empty fax number stops here, so the parser only ever sees a
                        // non-empty value.
                        if (string.IsNullOrEmpty(list))
                        {
                            context.AddFailure("Address", "This field is required.");
                        }
                        else
                        {
                            // The number is trimmed before parsing, so leading or trailing spaces
                            // do not cause a failure. Any parse error is passed through as the
                            // parser's ErrorInfo text.
                            TelcoParser parser = new TelcoParser(list.Trim());
                            if (!parser.IsValid)
                            {
                                context.AddFailure("Address", parser.ErrorInfo);
                            }
                        }
                    });
            }
        }
        public sealed class AdHocUserCommandHandler : IRequestHandler<Model, Response>
        {
            public AdHocUserCommandHandler()
            {

            }
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                var returnvalue = new Response();
                // RecpGridData must hold a JSON array of OBRecipientVM rows. An empty grid should
                // arrive as "[]".
                var currentList = JsonConvert.DeserializeObject< List<OBRecipientVM>>(model.RecpGridData);
                returnvalue.RecpList = new List<OBRecipientVM>();
                // The new row's number follows the count of rows received. For example, three rows
                // give Seq 4. Existing rows are not renumbered, so gaps or duplicates already in
                // the grid remain.
                var sequence = currentList.Count + 1;
                var address = new TelcoParser(model.RecepientModel.RecipientFaxNumber.ConvertToString());
                var addressDisplay = address.DisplayAddr;
                var addressCanonical = address.CanonicalAddr;
                var oBRecipientVM = new OBRecipientVM{
                    Name = model.RecepientModel.RecipientName.ConvertToString(),
                    CompanyName = model.RecepientModel.RecipientCompany.ConvertToString(),
                    CanonicalAddr = addressCanonical,
                    DisplayAddr = addressDisplay,
                    AddressType = (int)FENNOLIN.Entity.Types.AddressType.Fax,
                    IsRRFOn = model.RecepientModel.RecipientIsRRFOn,
                    IsRRSOn = model.RecepientModel.RecipientIsRRSOn,
                    Seq = sequence
                };
                // The existing rows are added first, so their order is kept and the new recipient
                // always comes last.
                returnvalue.RecpList.AddRange(currentList);
                returnvalue.RecpList.Add(oBRecipientVM);
                return returnvalue;
            }
        }
    }
}
