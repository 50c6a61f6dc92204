/*
 * MediatR handler for the public message search: it turns the request's optional filters into
 * trimmed strings and culture-formatted dates, runs one paged grid query, and maps each returned
 * row to a response record. Pagination totals come from the retrieval object's ItemCount after the
 * query. A failed request becomes an error status plus an error code string in the response, so
 * Handle never throws. The error codes returned to the caller come from GARTEVIOException codes;
 * any other exception maps to INTERNAL_ERROR.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class SearchMessage : IRequestHandler<SearchMessageRequestModel, ResponseModel<PubSearchMessageResponseModel>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(SearchMessage));
        private readonly IAuthUserContext _authUserContext;
        private readonly IGridRetrieval _gridRetrieval;
        private readonly IMessageIdTransformer _transformer;
        public SearchMessage(IAuthUserContext authUserContext, IGridRetrieval gridRetrieval, IMessageIdTransformer transformer)
        {
            _authUserContext = authUserContext;
            _gridRetrieval = gridRetrieval;
            _transformer = transformer;
        }

        public async Task<ResponseModel<PubSearchMessageResponseModel>> Handle(SearchMessageRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<PubSearchMessageResponseModel>();
            var errorCode = "";

            // A missing pagination block is replaced with defaults, because pageNum, pageSize and
            // the HasMorePage calculation all read request.Pagination later.
            if (request.Pagination == null) request.Pagination = new PubPaginationRequest();
            var pageSize = request.Pagination.MaxResult;
            var pageNum = request.Pagination.Page;

            var dateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
            // The time zone and current culture shape how the from and to dates are turned back
            // into strings for the query.
            var timezone = _authUserContext["CULTURE.TIME.ZONE"];

            // NullToString and Trim turn absent or whitespace-padded filters into plain strings
            // before they reach the query.
            var userName = request.UserName.NullToString().Trim();
            var faxAddr = request.FaxAddr.NullToString().Trim();
            var msgNo = request.MsgNo.NullToString().Trim();
            // The message ID text is converted by the transformer before searching, and its result
            // is passed to the query as a string.
            var msgId = await _transformer.Transform(request.MsgId.NullToString().Trim());
            var trkVlu = request.TrackValue.NullToString().Trim();
            var subject = request.Subject.NullToString().Trim();

            // The from date always has a value: an empty or unparseable FromDate falls back to the
            // fixed default passed here. The to date below stays an empty string when ToDate is
            // not given.
            var fromDate = ExtractDate(request.FromDate, new DateTime(1990, 1, 1)).DateTimeToString(timezone, _authUserContext.CurrentCulture);
            string toDate = "";
            if (!string.IsNullOrEmpty(request.ToDate))
            {
                toDate = ExtractDate(request.ToDate, new DateTime(1990, 1, 1)).DateTimeToString(timezone, _authUserContext.CurrentCulture);
            }
            var recpNam = request.RecpName.NullToString().Trim();
            var emailID = request.Email.NullToString().Trim();
            var localCSID = request.LocalCSID.NullToString().Trim();
            var routInfo = request.RoutingInfo.NullToString().Trim();

            // Only an explicit Yes includes sub-domains; None and No both give false.
            var subDom = request.IncludeSubDomain == YesNoOption.Yes;




            try
            {
                // Results are sorted by xMsgNo, descending. Status is passed as its numeric enum
                // value in text form.
                var data = _gridRetrieval.SearchUsrMsgDt(pageNum, pageSize, 
                    "xMsgNo", OrderBy.DESC, subDom, 
                    userName, false, fromDate, toDate, msgNo, false, 
                    trkVlu, false, recpNam, false, faxAddr, false, 
                    emailID, false, localCSID, false, subject, false,
                    ((int)request.Status).ToString(), request.MsgType, request.IsFailed, request.IsHeld, routInfo,
                    false, request.IsPrinted, request.IsSave, "", msgId.ToString(),false);
                // ItemCount is read from the same retrieval object right after the search and
                // becomes the pagination total.
                var itemCount = _gridRetrieval.ItemCount;

                // Each row is read as a column-name dictionary. A null column gives 0 or an empty
                // string.
                var LS = data.Select(x =>
                {
                    try
                    {
                        var d = (IDictionary<string, object>)x;

                        long msgID = d["xMessageID"] != null ? long.Parse(d["xMessageID"].ToString()) : 0;
                        var uMsgID = d["xUserMsgID"] != null ? long.Parse(d["xUserMsgID"].ToString()) : 0;
                        long msgNO = d["xMsgNo"] != null ? long.Parse(d["xMsgNo"].ToString()) : 0;

                        return new SearchMessageResponseModel
                        {
                            MID = d["xMID"] != null ? d["xMID"].ToString() : string.Empty,
                            MsgId = msgID,
                            MsgNo = msgNO,
                            MsgType = Localize.MessageType(d["xMsgTypeID"].ConvertToInt()),
                            Subject = d["xSubject"] != null ? d["xSubject"].ToString() : string.Empty,
                            CreateDate = Convert.ToDateTime(d["xCrDate"]).ToString("yyyy-MM-ddTHH:mm:ss"),
                            Domain = d["xDomainName"] != null ? d["xDomainName"].ToString() : string.Empty,
                            Owner = d["xUserName"] != null ? d["xUserName"].ToString() : string.Empty,
                            Sender = d["xSenderName"] != null ? d["xSenderName"].ToString() : string.Empty,
                            Status = Localize.MessageStatus(d["xMsgStatusID"].ConvertToInt()),
                            Page = d["xMsgPageCount"] != null ? int.Parse(d["xMsgPageCount"].ToString()) : 0,
                            Tracking = d["xMsgTrackingValue"] != null ? d["xMsgTrackingValue"].ToString() : string.Empty,
                            Recipients = BuildRecipient(d["xRecipientList"].ToString(), d["xAddress"].ToString())
                        };
                    }
                    catch
                    {
                        // Any failure while mapping one row, such as a number that will not parse,
                        // gives an empty record for that row, not an error for the whole response.
                        return new SearchMessageResponseModel();
                    }
                    
                });

                // HasMorePage compares the total with the rows covered so far: 45 items, page 2
                // and 20 per page give 45 > 40, so true; on page 3 it is 45 > 60, so false.
                response.Data = new PubSearchMessageResponseModel()
                {
                    Records = LS.AsEnumerable(),
                    Pagination = new PubPagination()
                    {
                        Total = itemCount,
                        HasMorePage = itemCount > (request.Pagination.Page * request.Pagination.MaxResult),
                        Page = request.Pagination.Page,
                        PerPage = request.Pagination.MaxResult
                    }
                };
                response.Status = "success";
                response.Message = "";

            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.APIPublic, ErrorLevel.Error);
                var errCode = ex.ErrorCode;

                // Only some business error codes get their own name; a schedule-date error passes
                // its description through, and every other code becomes INTERNAL_ERROR.
                switch (errCode)
                {
                    case ErrorCodes.AUTHUSER_NOT_MSG_OWNER:
                        errorCode = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.MESSAGE_NOT_FOUND:
                        errorCode = "MESSAGE_NOT_FOUND";
                        break;
                    case ErrorCodes.TRANSACTION_NOT_FOUND:
                        errorCode = "TRANSACTION_NOT_FOUND";
                        break;
                    case ErrorCodes.AUTHUSER_INVALID_SCHEDULE_DATE:
                        errorCode = ex.Description;
                        break;
                    default:
                        errorCode = "INTERNAL_ERROR";
                        break;
                }
                response.Status = "error";
                response.Message = errorCode;
            }
            catch (System.Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.APIPublic, ErrorLevel.Error); 
                errorCode = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = errorCode;
            }


            return response;
        }

        /// <summary>
        /// Both strings use the same separator marker, which is first replaced with '~' and then
        /// split on. Names are paired with addresses by position, with one recipient per address.
        /// If there are fewer names, the extra recipients keep no name: "a~b" with "x" gives two
        /// recipients, and the second has no Name. Results are yielded lazily.
        /// </summary>
        IEnumerable<SearchRecipient> BuildRecipient(string name, string address)
        {
            var addresses = address.Replace("&#124","~").Split('~');
            var names = name.Replace("&#124", "~").Split('~');
            for (int i = 0; i < addresses.Length; i++)
            {
                var recipient = new SearchRecipient();
                try
                {
                    recipient.Address = addresses[i];
                    recipient.Name = names[i];
                }
                catch { }
                yield return recipient;
            }
        }

        /// <summary>
        /// Tries four fixed formats using exact matching. An empty input or one that fails to parse
        /// returns defaultValue, so the result is never null despite the nullable return type.
        /// </summary>
        private DateTime? ExtractDate(String request, DateTime defaultValue = new DateTime())
        {
            var date1 = defaultValue;
            if (!string.IsNullOrEmpty(request))
            {
                try
                {
                    string[] formats = { "yyyyMMdd.HHmmss", "yyyyMMdd.HHmm" , "yyyyMMdd", "yyyy-MM-ddTHH:mm:ss" };
                    date1 = DateTime.ParseExact(request, formats, null, System.Globalization.DateTimeStyles.None);
                }
                catch (System.Exception)
                {
                    date1 = defaultValue;
                }
            }
            return date1;
        }
    }
}
