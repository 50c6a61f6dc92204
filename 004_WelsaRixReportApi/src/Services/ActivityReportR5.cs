/*
 * Totals the faxes sent and received in a date range per billing code for a domain. When
 * IncludeSubDomain is set, the received side looks at the domain's child domains instead.
 * InitializeData checks the request, converts its dates to UTC in place, binds start, end and
 * domain id, and chooses one of two SQL texts. Sent messages (type 1) are filtered on the
 * message's own domain, and received ones (type 2) are filtered through their owners' domains.
 * Each message counts once per billing code. Rows map into ReportModel.Record by column alias.
 */
using System;
using System.Data;
using WelsaRix.Report.Api.Model.Entity;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.Common;
using System.Collections.Generic;

namespace WelsaRix.Report.Api.Services
{
    public class ActivityReportR5 : ServiceBase<ActivityReportRequest, ActivityReportR5.ReportModel,ActivityReportR5.ReportModel.Record>
    {
        public ActivityReportR5(ActivityReportRequest request) : base(request)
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
            // IncludeSubDomain changes only the received half, whose owners must then be in child
            // domains of @xDomainID per fxtb_Domains_Joints; sent messages require m.xDomainID =
            // @xDomainID in both texts.
            if (Request.IncludeSubDomain)
            {
                // An empty billing code is shown as the label '* Billing code not present'; a NULL
                // code is not equal to N'' and stays NULL. Grouping by code and message first
                // means a received message counts once. For example, two qualifying transmit rows
                // and three owners make six joined rows but one count. UNION ALL gives up to two
                // rows per code, and the outer GROUP BY sums them. Ordering uses the raw code, so
                // the labelled empty code sorts as an empty string. It comes after NULL and ahead
                // of other codes.
                SqlQuery = @"SELECT CASE WHEN v.xBillingCode = N'' THEN N'* Billing code not present' ELSE v.xBillingCode END xBillingCode, SUM(v.xTotalFaxSent) xTotalFaxSent, SUM(v.xTotalFaxReceive) xTotalFaxReceive FROM (
	                        SELECT a.xBillingCode, ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent, 0 xTotalFaxReceive FROM (
		                        SELECT m.xBillingCode,m.xMessageID 
		                        FROM dbo.fxtb_Messages m WITH (NOLOCK) 
			                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
		                        WHERE m.xMsgTypeID = 1 
			                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
			                        AND m.xMessageID = a.xMessageID 
			                        AND a.xBaseAddrTypeID IN (2,11)  
                                    AND m.xDomainID = @xDomainID 
		                        GROUP BY m.xBillingCode,m.xMessageID) a 
	                        GROUP BY a.xBillingCode 
	                        UNION ALL
	                            SELECT a.xBillingCode, 0 xTotalFaxSent, ISNULL(COUNT(a.xMessageID),0) xTotalFaxReceive FROM (
		                            SELECT m.xBillingCode,m.xMessageID 
		                            FROM dbo.fxtb_Messages m WITH (NOLOCK) 
			                            ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
		                            WHERE m.xMsgTypeID = 2 
			                            AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
			                            AND m.xMessageID = a.xMessageID 
			                            AND a.xBaseAddrTypeID IN (2,11) 
                                        AND m.xMessageID = o.xMessageID 
                                        AND o.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)  
		                            GROUP BY m.xBillingCode,m.xMessageID) a 
	                            GROUP BY a.xBillingCode) v 
                            GROUP BY v.xBillingCode 
                            ORDER BY v.xBillingCode";
                // Bound once but referenced in both halves: as the message domain for sends and as
                // the parent domain for receives.
                Params.Add(new InputDataParameter("@xDomainID", Request.DmnID, DbType.Int64));
            }
            else
            {
                // Both halves filter on @xDomainID directly, on the message domain for sends and
                // on the owner domain for receives.
                SqlQuery = @"SELECT CASE WHEN v.xBillingCode = N'' THEN N'* Billing code not present' ELSE v.xBillingCode END xBillingCode, SUM(v.xTotalFaxSent) xTotalFaxSent, SUM(v.xTotalFaxReceive) xTotalFaxReceive FROM (
	                        SELECT a.xBillingCode, ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent, 0 xTotalFaxReceive FROM (
		                        SELECT m.xBillingCode,m.xMessageID 
		                        FROM dbo.fxtb_Messages m WITH (NOLOCK) 
			                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
		                        WHERE m.xMsgTypeID = 1 
			                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
			                        AND m.xMessageID = a.xMessageID 
			                        AND a.xBaseAddrTypeID IN (2,11)  
                                    AND m.xDomainID = @xDomainID 
		                        GROUP BY m.xBillingCode,m.xMessageID) a 
	                        GROUP BY a.xBillingCode 
	                        UNION ALL
	                            SELECT a.xBillingCode, 0 xTotalFaxSent, ISNULL(COUNT(a.xMessageID),0) xTotalFaxReceive FROM (
		                            SELECT m.xBillingCode,m.xMessageID 
		                            FROM dbo.fxtb_Messages m WITH (NOLOCK) 
			                            ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
		                            WHERE m.xMsgTypeID = 2 
			                            AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
			                            AND m.xMessageID = a.xMessageID 
			                            AND a.xBaseAddrTypeID IN (2,11) 
                                        AND m.xMessageID = o.xMessageID 
                                        AND o.xDomainID = @xDomainID  
		                            GROUP BY m.xBillingCode,m.xMessageID) a 
	                            GROUP BY a.xBillingCode) v 
                            GROUP BY v.xBillingCode 
                            ORDER BY v.xBillingCode ";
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
            /// The aliases xBillingCode, xTotalFaxSent and xTotalFaxReceive in both SQL texts must
            /// keep matching these DbField names. BillingCode carries the label text in place of an
            /// empty code.
            /// </summary>
            public class Record
            {
                [DbField("xBillingCode")]
                public string BillingCode { get; set; }
                [DbField("xTotalFaxSent")]
                public int TotalFaxSent { get; set; }
                [DbField("xTotalFaxReceive")]
                public int TotalFaxReceive { get; set; }
            }
        }
    }
}
