/*
 * Request model for the public message search. Its string filters may be null or padded, since the
 * handler trims them and treats null as empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MediatR;
using FENNOLIN.Entity.Api;
using FENNOLIN.BP;

namespace FENNOLIN.SL.API.Public
{
    public class SearchMessageRequestModel : IRequest<ResponseModel<PubSearchMessageResponseModel>>
    {

        public String UserName { get; set; }
        public String FromDate { get; set; }
        public String ToDate { get; set; }
        public String MsgNo { get; set; }
        public String MsgId { get; set; }
        public String TrackValue { get; set; }
        public String RecpName { get; set; }
        public String FaxAddr { get; set; }
        public String Email { get; set; }
        public String LocalCSID { get; set; }
        public String Subject { get; set; }
        /// <summary>
        /// DefaultValue only describes a default and assigns nothing, so MsgType and Status start
        /// at their enum's zero value unless set.
        /// </summary>
        [DefaultValue(MsgType.None)] public MsgType MsgType { get; set; }
        public String RoutingInfo { get; set; }
        [DefaultValue(StatusType.All)] public StatusType Status { get; set; }
        /// <summary>
        /// May be null; the handler then uses a default pagination request.
        /// </summary>
        public PubPaginationRequest Pagination { get; set; }

        [DefaultValue(YesNoOption.None)] public YesNoOption IsFailed { get; set; } = YesNoOption.None;
        [DefaultValue(YesNoOption.None)] public YesNoOption IsHeld { get; set; } = YesNoOption.None;
        [DefaultValue(YesNoOption.None)] public YesNoOption IsPrinted { get; set; } = YesNoOption.None;
        [DefaultValue(YesNoOption.None)] public YesNoOption IsSave { get; set; } = YesNoOption.None;
        /// <summary>
        /// Sub-domain messages are included unless the caller asks otherwise; the handler treats
        /// only Yes as true.
        /// </summary>
        [DefaultValue(YesNoOption.Yes)] public YesNoOption IncludeSubDomain { get; set; } = YesNoOption.Yes;
    }
}
