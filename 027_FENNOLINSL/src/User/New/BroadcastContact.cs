/*
 * Turns address-book selections into rows of the broadcast recipient grid. The handler maps each
 * selected AddressVM onto a Record, replacing null text with empty strings and copying the IDs and
 * the two flags as they are. Record is also the row type that the CSV import in the broadcast file
 * fills, so both sources give the grid the same shape.
 */
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Common;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.New
{
    /// <summary>
    /// The broadcast page's recipients: one Record per row of its recipient grid (RecpGridData),
    /// read by Send into OBRecipient values.
    /// </summary>
    public sealed class BroadcastContact
    {
        public class Record
        {
            /// <summary>
            /// Text fields start empty, so a Record that the CSV import fills only from the columns
            /// it finds never has null text; the three ID fields and TrackRecList have no default
            /// and can stay null.
            /// </summary>
            public string CompanyName { get; set; } = string.Empty;
            public string DisplayName { get; set; } = string.Empty;
            public string DisplayAddress { get; set; } = string.Empty;
            public string CanonicalAddress { get; set; } = string.Empty;
            public string NotifyAddr { get; set; } = string.Empty;
            public string AddressTypeID { get; set; }
            public string ContactTypeID { get; set; }
            public string AddressID { get; set; }
            public bool IsRRSOn { get; set; }
            public bool IsRRFOn { get; set; }
            public List<TrackRec> TrackRecList { get; set; }
        }

        /// <summary>
        /// Addresses picked in the address book, as rows of the broadcast grid.
        /// </summary>
        public class Query : IRequest<Response>
        {
            public AddressVM[] SelectedAddress { get; set; }
        }

        public class Response
        {
            public List<Record> Records { get; set; } = new List<Record>();
        }

        public sealed class QueryHandler : IRequestHandler<Query, Response>
        {
            /// <summary>
            /// Nothing is awaited, so the handler runs synchronously and returns an already
            /// completed task.
            /// </summary>
            public async Task<Response> Handle(Query request, CancellationToken cancellationToken)
            {
                // A null SelectedAddress gives an empty Records list instead of an exception. Each
                // address becomes one record in the same order, so three selected addresses give
                // three rows. The source's NotifyAddress lands in NotifyAddr.
                return new Response
                {
                    Records = (request.SelectedAddress ?? new AddressVM[0]).Select(a => new Record
                    {
                        CompanyName = a.CompanyName ?? string.Empty,
                        DisplayName = a.DisplayName ?? string.Empty,
                        DisplayAddress = a.DisplayAddress ?? string.Empty,
                        CanonicalAddress = a.CanonicalAddress ?? string.Empty,
                        NotifyAddr = a.NotifyAddress ?? string.Empty,
                        AddressTypeID = a.AddressTypeID,
                        ContactTypeID = a.ContactTypeID,
                        AddressID = a.AddressID,
                        IsRRSOn = a.IsRRSOn,
                        IsRRFOn = a.IsRRFOn
                    }).ToList()
                };
            }
        }
    }
}
