/*
 * Lists, per user, how many faxes were sent and received in a date range for a domain, or for the
 * domains registered as its children when IncludeSubDomain is set. InitializeData checks the
 * request, converts its dates to UTC in place, binds start, end and domain id, and chooses one of
 * two SQL texts that differ only in how the domain is matched. Sent messages (type 1) are credited
 * to the message's own user and filtered by the message's domain. Received ones (type 2) are
 * credited to each owner user and filtered by the owner's domain. Rows map into ReportModel.Record
 * by column alias.
 */
using System;
using System.Data;
using WelsaRix.Report.Api.Model.Entity;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.Common;
using System.Collections.Generic;

namespace WelsaRix.Report.Api.Services
{
    public class ActivityReportR4 : ServiceBase<ActivityReportRequest, ActivityReportR4.ReportModel,ActivityReportR4.ReportModel.Record>
    {
        public ActivityReportR4(ActivityReportRequest request) : base(request)
        {
        }

        /// <summary>
        /// Overwrites Request.StartDate and Request.EndDate with UTC values before binding them, so
        /// Request holds UTC dates after this call.
        /// </summary>
        protected override void InitializeData()
        {
            if (Request == null)
            {
                throw new ArgumentNullException("model", "request model is null");
            }
            Request.StartDate = Helper.ConvertToUTC(Request.StartDate, Request.TimeZone);
            Request.EndDate = Helper.ConvertToUTC(Request.EndDate, Request.TimeZone);
            var param = new DataParameterCollection
                                {
                                    new InputDataParameter("@xStartDate", Request.StartDate, DbType.DateTime),
                                    new InputDataParameter("@xEndDate", Request.EndDate, DbType.DateTime)
                                };
            
            Params = param;
            // With IncludeSubDomain, both halves match domains that fxtb_Domains_Joints lists as
            // children of @xDomainID; without it, both match @xDomainID exactly.
            if (Request.IncludeSubDomain)
            {
                // The inner GROUP BY on user and message stops a message with several transmit
                // rows from counting more than once for a user. UNION ALL gives up to two rows per
                // user, and the outer SUM merges them: 3 sends and 5 receives appear in v as (3,0)
                // and (0,5) and leave as one row 3,5. The name falls back in order. It is the user
                // id as text when neither a self-contact nor a user row is found, then the user
                // name when the contact name is null or empty, otherwise the contact's display
                // name. Users without a self-contact have a NULL c.xDisplayName, so they sort
                // first.
                SqlQuery = @"SELECT 
							CASE WHEN u.xUserID IS NULL AND c.xUserID IS NULL THEN CAST(v.xUserID as nvarchar(max))
								 WHEN c.xDisplayName IS NULL OR c.xDisplayName = N'' THEN u.xUserName
							ELSE c.xDisplayName END xDisplayName 
						, SUM(v.xTotalFaxSent) xTotalFaxSent
						, SUM(v.xTotalFaxReceive) xTotalFaxReceive 
						FROM (
							SELECT a.xUserID, ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent,0 xTotalFaxReceive FROM (
								SELECT m.xUserID,m.xMessageID 
								FROM dbo.fxtb_Messages m WITH (NOLOCK) 
									,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
								WHERE m.xMsgTypeID = 1 
									AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
									AND m.xMessageID = a.xMessageID
									AND a.xBaseAddrTypeID IN (2,11) 
									AND m.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) 
								GROUP BY m.xUserID,m.xMessageID) a 
							GROUP BY a.xUserID 
							UNION ALL
							SELECT a.xUserID, 0 xTotalFaxSent, ISNULL(COUNT(a.xMessageID),0) xTotalFaxReceive FROM (
								SELECT m.xMessageID,o.xUserID  
								FROM dbo.fxtb_Messages m WITH (NOLOCK) 
									,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
									,dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								WHERE m.xMsgTypeID = 2 
									AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
									AND m.xMessageID = a.xMessageID 
									AND a.xBaseAddrTypeID IN (2,11)  
									AND a.xMessageID = o.xMessageID 
									AND o.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) 
								GROUP BY m.xMessageID,o.xUserID) a 
							GROUP BY a.xUserID) v 
							LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (c.xUserID = v.xUserID AND c.xIsSelfContact = 1) 
							LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (v.xUserID = u.xUserID) 
						GROUP BY v.xUserId, c.xUserID, u.xUserID, c.xDisplayName, u.xUserName 
						ORDER BY c.xDisplayName";
                // One id is bound and used as the parent domain in both sub-domain lookups.
                Params.Add(new InputDataParameter("@xDomainID", Request.DmnID, DbType.Int64));
            }
            else
            {
                // Same shape as the sub-domain text, with both domain filters written as equality
                // on @xDomainID.
                SqlQuery = @"SELECT CASE WHEN u.xUserID IS NULL AND c.xUserID IS NULL THEN CAST(v.xUserID as nvarchar(max))
								WHEN c.xDisplayName IS NULL OR c.xDisplayName = N'' THEN u.xUserName
						ELSE c.xDisplayName END xDisplayName 
					, SUM(v.xTotalFaxSent) xTotalFaxSent
					, SUM(v.xTotalFaxReceive) xTotalFaxReceive 
					FROM (
					SELECT a.xUserID, ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent,0 xTotalFaxReceive FROM (
						SELECT m.xUserID,m.xMessageID 
						FROM dbo.fxtb_Messages m WITH (NOLOCK) 
							,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
						WHERE m.xMsgTypeID = 1 
							AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
							AND m.xMessageID = a.xMessageID
							AND a.xBaseAddrTypeID IN (2,11) 
							AND m.xDomainID = @xDomainID  
						GROUP BY m.xUserID,m.xMessageID) a 
					GROUP BY a.xUserID 
					UNION ALL
					SELECT a.xUserID, 0 xTotalFaxSent, ISNULL(COUNT(a.xMessageID),0) xTotalFaxReceive FROM (
						SELECT m.xMessageID,o.xUserID  
						FROM dbo.fxtb_Messages m WITH (NOLOCK) 
							,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
							,dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
						WHERE m.xMsgTypeID = 2 
							AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
							AND m.xMessageID = a.xMessageID 
							AND a.xBaseAddrTypeID IN (2,11)  
							AND a.xMessageID = o.xMessageID 
						    AND o.xDomainID = @xDomainID 
						GROUP BY m.xMessageID,o.xUserID) a 
					GROUP BY a.xUserID) v 
					LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (c.xUserID = v.xUserID AND c.xIsSelfContact = 1) 
					LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (v.xUserID = u.xUserID) 
					GROUP BY v.xUserId, c.xUserID, u.xUserID, c.xDisplayName, u.xUserName 
					ORDER BY c.xDisplayName";
                Params.Add(new InputDataParameter("@xDomainID", Request.DmnID, DbType.Int64));
            }
        }
        /// <summary>
        /// Records has a private setter and is assigned only by the constructor taking records; the
        /// parameterless constructor leaves it null.
        /// </summary>
        public class ReportModel : FENNOLIN.SL.Common.Pagination
        {
            public ReportModel()
            {
            }
            public ReportModel(IEnumerable<Record> records)
            {
                Records = records;
            }
            public IEnumerable<Record> Records { get; private set; }

            /// <summary>
            /// The aliases xDisplayName, xTotalFaxSent and xTotalFaxReceive in both SQL texts must
            /// keep matching these DbField names.
            /// </summary>
            public class Record
            {
                [DbField("xDisplayName")]
                public string DisplayName { get; set; }
                [DbField("xTotalFaxSent")]
                public int TotalFaxSent { get; set; }
                [DbField("xTotalFaxReceive")]
                public int TotalFaxReceive { get; set; }
            }
        }
    }
}
