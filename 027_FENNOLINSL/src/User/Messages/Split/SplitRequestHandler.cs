/*
 * Handles a split request for a stored message. It refuses messages in certain statuses, turns the
 * page-range text into one page-index list per range, and passes those lists with the message and
 * delegation ids to the user manager. The count the manager returns is reported through localized
 * messages. A zero count or a refused status ends in an exception rather than a returned model.
 */
using WelsaRix.Web.Localization.User.MessageResx;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Msg;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.Messages.Split
{
    /// <summary>
    /// Request handler to split the messages
    /// </summary>
    public class SplitRequestHandler : IRequestHandler<SplitRequestModel, SplitModel>
    {
        private readonly IUserManager _manager;
        private readonly IObjRetrieval _objRetrieval;

        public SplitRequestHandler(
            IUserManager manager,
            IObjRetrieval objRetrieval)
        {
            _manager = manager;
            _objRetrieval = objRetrieval;
        }

        public async Task<SplitModel> Handle(SplitRequestModel request, CancellationToken cancellationToken)
        {
            // StatusID restrictions
            int[] boundStatus = { 3, 9, 19 };

            var model = new SplitModel();
            var message = _objRetrieval.GetMessage(request.MessageId, true);

            // The message is loaded only for this status check; a blocked status throws before the
            // manager is called.
            if (boundStatus.Contains(message.StatusID))
            {
                throw new System.Exception("Unable to split status: " + message.StatusID);
            }

            // The page lists are produced lazily, so parsing runs only when the manager enumerates
            // SplitPages, and parse errors surface there.
            var split = this.SplitDocument(request.Split, request.Pages);
            var splitRequest = new SplitMessageRequest
            {
                MessgeId = request.MessageId,
                SplitPages = split,
                UserMessageId = request.UserMsgId,
                DelegatorId = request.DelegatorId,
                DelegatorProfileId = request.DelegatorProfileId
            };

            var result = _manager.SplitDocument(splitRequest);

            // A zero result from the manager is treated as failure; any other value is passed as
            // the argument of the success message.
            if (result == 0)
            {
                model.Message = MessageResource.SplitFailMsg;
                throw new System.Exception(model.Message);
            }

            model.Message = string.Format(MessageResource.SplitSuccessMsg, result);
            return model;
        }

        /// <summary>
        /// For each comma-separated 1-based range, yields the zero-based indices of the pages
        /// outside it. For example, "2-3" with 5 pages gives [0,3,4], and "1,4-5" gives [1,2,3,4]
        /// then [0,1,2].
        /// </summary>
        private IEnumerable<int[]> SplitDocument(string split, int pages)
        {
            // Trailing commas and spaces are trimmed so "1-2, " does not yield an empty entry; a
            // leading space as in " 3" is accepted by int.Parse.
            foreach (var split1 in split.TrimEnd(new[] { ',', ' ' }).Split(',').ToArray())
            {
                var rangeSplit = split1.Split('-');
                var start = int.Parse(rangeSplit[0]);
                var end = rangeSplit.Length > 1 ? int.Parse(rangeSplit[1]) : start;

                var range = new List<int>();
                for (int i = start; i <= end; i++)
                {
                    range.Add(i - 1);
                }

                // pages outside the range
                var inverse = new List<int>();
                for (int i = 0; i < pages; i++)
                {
                    if (!range.Contains(i))
                    {
                        inverse.Add(i);
                    }
                }

                yield return inverse.ToArray();
            }
        }
    }
}
