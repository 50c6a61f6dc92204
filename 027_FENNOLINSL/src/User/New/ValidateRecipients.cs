/*
 * Finds group-type recipients in a JSON recipient list whose groups have no members, and reports
 * them as warnings. The MediatR handler deserializes the grid data and walks each recipient with
 * contact type 2. Internal users are checked through their group entries, and other addresses
 * through a contact group lookup by ID. Any lookup that returns a present but empty result adds
 * the recipient to the response and sets HasWarnings.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.User.Messages;
using MediatR;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.User.New
{
    public sealed class ValidateRecipients
    {
        /// <summary>
        /// The handler sets HasWarnings and adds to InvalidRecipients together, so HasWarnings is
        /// true exactly when the list is non-empty.
        /// </summary>
        public class Response : IRequest
        {
            public bool HasWarnings { get; set; }

            public List<InvalidRecipient> InvalidRecipients { get; set; }
        }

        public class Model: IRequest<Response>
        {
            public string RecpGridData { get; set; }
        }

        /// <summary>
        /// Each entry fills only one of ContactID or UserID, depending on which branch of the
        /// handler reported it.
        /// </summary>
        public class InvalidRecipient
        {
            public string RecipientName { get; set; }

            public string ContactID { get; set; }
            public string UserID { get; set; }
        }

        public sealed class ValidateRecipientsCommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public ValidateRecipientsCommandHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext) 
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                // The list starts out empty, so callers get an empty list rather than null when
                // nothing is reported.
                Response response = new Response() { HasWarnings = false, InvalidRecipients = new List<InvalidRecipient>() };

                var recpData = JsonConvert.DeserializeObject<List<OBRecipientVM>>(model.RecpGridData);

                // A null or empty recipient list has nothing to check, so the warning-free
                // response is returned.
                if (recpData == null || !recpData.Any())
                {
                    return response;
                }

                foreach (OBRecipientVM recp in recpData)
                {
                    // Only recipients with ContactTypeID 2 are examined, and all others are
                    // skipped without a warning.
                    if (recp.ContactTypeID == 2)
                    {
                        if (recp.AddressType == (int)FENNOLIN.Entity.Types.AddressType.InternalUser)
                        {
                            var usr = _objRetrieval.GetUserGroup(recp.UserID);
                            // A null user is not reported. Only a user that is found but has a
                            // null or empty GroupEntryList produces a warning.
                            if (usr != null && (usr.GroupEntryList == null || !usr.GroupEntryList.Any()))
                            {
                                response.HasWarnings = true;
                                response.InvalidRecipients.Add(new InvalidRecipient
                                {
                                    RecipientName = recp.Name,
                                    UserID = recp.UserID.ToString()
                                });
                            }
                        }
                        else
                        {
                            var ctId = recp.ContactID.ConvertToInt();
                            var lst = _objRetrieval.GetContactGrpByID(ctId);
                            // A null result is ignored. A group found with zero entries is
                            // reported under the converted ID.
                            if (lst != null && !lst.Any())
                            {
                                response.HasWarnings = true;
                                response.InvalidRecipients.Add(new InvalidRecipient
                                {
                                    RecipientName = recp.Name,
                                    ContactID = ctId.ToString()
                                });
                            }
                            
                        }
                    }
                }               

                return response;
            }
        }

    }
}
