/*
 * Serves the broadcast page in two parts. The first handler builds the page model, with its
 * earliest schedule time, and the new-message tracking form from the signed-in user's context. The
 * second namespace reads an uploaded CSV of recipients into BroadcastContact records. It copies
 * the first uploaded file to a temp file and maps header columns onto Record's string properties
 * by name, ignoring case. The temp file is deleted on every path out, including early returns and
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.User.Messages;
using MediatR;
using NotVisualBasic.FileIO;

namespace FENNOLIN.SL.User.New.NewBroadcast
{
    /// <summary>
    /// The broadcast page: the compose page's model (NewMessage.Model), for the signed-in user or
    /// the delegator the user sends for.
    /// </summary>
    public class Query : IRequest<NewMessage.Model>
    {
        /// <summary>
        /// Both IDs are copied into the model unchanged; nothing here checks them against the
        /// signed-in user.
        /// </summary>
        public string DelegatorID { get; set; }
        public string DelgProID { get; set; }
    }

    /// <summary>
    /// The tracking-key form of a new message (as Send reads it back).
    /// </summary>
    public class QueryTracking : IRequest<Tracking.Model>
    {
        public string DelegatorID { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, NewMessage.Model>, IRequestHandler<QueryTracking, Tracking.Model>
    {
        private readonly IAuthUserContext _authUserContext;
        private readonly IObjRetrieval _objRetrieval;

        public QueryHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
        {
            _authUserContext = authUserContext;
            _objRetrieval = objRetrieval;
        }

        /// <summary>
        /// The pattern is the culture's date format, one space, then its time format passed through
        /// TimeFormatForJs, applied to DateTime.UtcNow with the user's time-zone entry.
        /// </summary>
        public async Task<NewMessage.Model> Handle(Query request, CancellationToken cancellationToken)
        {
            // As the message page: the earliest schedule time is now, in the user's zone and format.
            return new NewMessage.Model
            {
                DelegatorID = request.DelegatorID,
                DelgProID = request.DelgProID,
                MinDate = ConversionUtils.FormatDateTimeToString(DateTime.UtcNow, _authUserContext["CULTURE.TIME.ZONE"],
                    _authUserContext["CULTURE.DATE.FORMAT"] + " " + ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]))
            };
        }

        public async Task<Tracking.Model> Handle(QueryTracking request, CancellationToken cancellationToken)
        {
            // DelegatorID and the signed-in FxUserID are turned into longs by
            // ConversionUtils.ConvertToLong; the last two arguments, false and an empty string,
            // are passed as they stand.
            var tracking = new TrackingKey(_objRetrieval, ConversionUtils.ConvertToLong(request.DelegatorID),
                ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]), false, "");
            // GetTrackRecs runs before CreateTracking, so the model carries the records read
            // first. TrackingType and TrackingInfoHtml are read only after both calls.
            var records = tracking.GetTrackRecs();
            tracking.CreateTracking();
            return new Tracking.Model
            {
                NewTracking = true,
                TrackingType = tracking.TrackingType,
                Records = records,
                HtmlFormat = tracking.TrackingInfoHtml
            };
        }
    }
}

namespace FENNOLIN.SL.User.New.BroadcastImportContact
{
    /// <summary>
    /// Recipients for the broadcast grid from an uploaded CSV file (comma separated, first row the
    /// column names): a column named like a BroadcastContact.Record property (any case) fills it.
    /// </summary>
    public class Query : IRequest<BroadcastContact.Response>
    {
        public HttpFileCollectionBase Files { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, BroadcastContact.Response>
    {
        public async Task<BroadcastContact.Response> Handle(Query request, CancellationToken cancellationToken)
        {
            var response = new BroadcastContact.Response();
            // No collection or zero files gives an empty Records list. When several files are
            // posted, only Files[0] is read.
            if (request.Files == null || request.Files.Count == 0)
            {
                return response;
            }

            // GetTempFileName already creates an empty file, and File.Create truncates it. The
            // finally block deletes it whether parsing ends normally, returns early on an empty
            // file, or throws.
            string path = Path.GetTempFileName();
            try
            {
                using (var file = File.Create(path))
                {
                    request.Files[0].InputStream.CopyTo(file);
                }

                // Only string properties can be mapped: CompanyName, DisplayName, DisplayAddress,
                // CanonicalAddress, NotifyAddr, AddressTypeID, ContactTypeID and AddressID. The
                // two bool flags and TrackRecList cannot be set from the file.
                var properties = typeof(BroadcastContact.Record).GetProperties().Where(p => p.PropertyType == typeof(string))
                    .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);

                using (var reader = new CsvTextFieldParser(path))
                {
                    reader.Delimiters = new[] { "," };
                    // An empty file returns before any header is read; the return still passes
                    // through the finally that deletes the temp file.
                    if (reader.EndOfData)
                    {
                        return response;
                    }
                    // Header names are trimmed before lookup, and an unknown name maps to null so
                    // its column is skipped. For example, a header of "displayname, Phone" gives
                    // [DisplayName, null]. If the same name appears twice, the later column's
                    // value wins, because columns are set left to right.
                    var columns = reader.ReadFields().Select(h => properties.TryGetValue(h.Trim(), out var p) ? p : null).ToArray();

                    while (!reader.EndOfData)
                    {
                        string[] fields = reader.ReadFields();
                        // Rows whose fields are all blank, such as a trailing ",,,", are skipped
                        // rather than added as empty recipients.
                        if (fields.All(string.IsNullOrWhiteSpace))
                        {
                            continue;
                        }
                        var record = new BroadcastContact.Record();
                        // The loop stops at the shorter of header and row. Extra fields are
                        // ignored, and fields missing from a short row leave their defaults: empty
                        // strings for text, null for the IDs.
                        for (int i = 0; i < columns.Length && i < fields.Length; i++)
                        {
                            columns[i]?.SetValue(record, fields[i].Trim());
                        }
                        // A number given only for display is also the one dialled.
                        if (string.IsNullOrEmpty(record.CanonicalAddress))
                        {
                            // For example, a row with DisplayAddress "5551234" and no
                            // CanonicalAddress column ends with CanonicalAddress "5551234".
                            record.CanonicalAddress = record.DisplayAddress;
                        }
                        response.Records.Add(record);
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }

            return response;
        }
    }
}
