/*
 * Computes, for one domain and a date range, the average number of faxes and pages sent and
 * received per day, returned as a single row. InitializeData checks the request, rewrites its
 * start and end dates to UTC, binds them with the domain id, and picks one of two SQL texts by
 * Request.IncludeSubDomain. Both texts count outgoing messages (type 1) whose owners include the
 * requested domain. They differ only in which owner domains the incoming (type 2) half accepts.
 * ReportModel and its nested Record describe the shape that the result columns are mapped into by
 * their DbField names.
 */
using System;
using System.Data;
using WelsaRix.Report.Api.Model.Entity;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.Common;
using System.Collections.Generic;

namespace WelsaRix.Report.Api.Services
{
    /// <summary>
    /// Closes the generic ServiceBase over the shared request type, this report's model and its row
    /// type; the inherited Request, SqlQuery and Params are what InitializeData works on.
    /// </summary>
    public class ActivityReportR3 : ServiceBase<ActivityReportRequest, ActivityReportR3.ReportModel,ActivityReportR3.ReportModel.Record>
    {
        /// <summary>
        /// The request goes to the base unchanged; the null check for it is made in InitializeData.
        /// </summary>
        public ActivityReportR3(ActivityReportRequest request) : base(request)
        {
        }

        /// <summary>
        /// Sets SqlQuery and Params from the request. It overwrites Request.StartDate and
        /// Request.EndDate with their UTC values, so anything reading Request afterwards sees UTC
        /// rather than the caller's local times.
        /// </summary>
        protected override void InitializeData()
        {
            if (Request == null)
            {
                // The parameter name reported in the exception is "model", not "request".
                throw new ArgumentNullException("model", "request model is null");
            }
            // The caller's TimeZone drives the conversion, and the converted values are what the
            // SQL compares against xCrDate.
            Request.StartDate = Helper.ConvertToUTC(Request.StartDate, Request.TimeZone);
            Request.EndDate = Helper.ConvertToUTC(Request.EndDate, Request.TimeZone);
            // Both dates are bound as DbType.DateTime; @xDomainID is added through Params in each
            // branch below, after this assignment.
            var param = new DataParameterCollection
                                {
                                    new InputDataParameter("@xStartDate", Request.StartDate, DbType.DateTime),
                                    new InputDataParameter("@xEndDate", Request.EndDate, DbType.DateTime)
                                };
            
            Params = param;
            // In both branches outgoing messages are matched only through owners in @xDomainID
            // itself. With IncludeSubDomain, incoming messages are instead matched through owners
            // in domains that fxtb_Domains_Joints lists as children of @xDomainID.
            if (Request.IncludeSubDomain)
            {
                // Each half of the UNION ALL yields one row. It groups by message first, so a
                // message with several qualifying transmit rows counts once, and its pages from
                // the _2 and _11 tables are added, with missing rows counting as 0. The outer
                // query sums the two rows, divides by whole days from start to end plus one
                // second, and rounds to one decimal. Example: start at midnight and end at
                // 23:59:59 six days later gives 7 days, so 45 faxes sent yields 6.4. If start and
                // end plus one second fall on the same calendar day, the divisor is 0 and SQL
                // Server raises a divide-by-zero error.
                SqlQuery = @"SELECT CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalFaxSent))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgFaxSent
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalPageSent))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgPageSent
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalFaxReceive))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgFaxReceive
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalPageReceive))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgPageReceive
                            FROM (
                                SELECT ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent,ISNULL(SUM(a.xPageCountSent),0) xTotalPageSent,0 xTotalFaxReceive, 0 xTotalPageReceive FROM (
                                    SELECT m.xMessageID,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent  
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                        ,(SELECT DISTINCT xMessageID FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xDomainID = @xDomainID) o 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND m.xMessageID = o.xMessageID
                                        AND a.xBaseAddrTypeID IN (2,11)
                                    GROUP BY m.xMessageID) a 
                                UNION ALL 
                                SELECT 0 xTotalFaxSent, 0 xTotalPageSent, ISNULL(COUNT(a.xmessageID),0) xTotalFaxReceive,ISNULL(SUM(a.xPageCountSent),0) xTotalPageReceive FROM (
                                    SELECT m.xMessageID,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent  
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID)
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                        ,(SELECT DISTINCT xMessageID FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)) o 
                                    WHERE m.xMsgTypeID = 2 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND m.xMessageID = o.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11) 
                                    GROUP BY m.xMessageID) a) b ";
                // The same id serves as the owner domain for sent messages and as the parent
                // looked up in fxtb_Domains_Joints for received ones.
                Params.Add(new InputDataParameter("@xDomainID", Request.DmnID, DbType.Int64));
            }
            else
            {
                // Identical to the sub-domain text except that the incoming half also filters
                // owners by xDomainID = @xDomainID, so both halves cover the same single domain.
                SqlQuery = @"SELECT CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalFaxSent))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgFaxSent
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalPageSent))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgPageSent
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalFaxReceive))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgFaxReceive
                            ,CONVERT(numeric(10,1),CONVERT(numeric,SUM(b.xTotalPageReceive))/DATEDIFF(DAY,@xStartDate,DATEADD(SECOND,1,@xEndDate))) xAvgPageReceive 
                            FROM (
                                SELECT ISNULL(COUNT(a.xmessageID),0) xTotalFaxSent,ISNULL(SUM(a.xPageCountSent),0) xTotalPageSent,0 xTotalFaxReceive, 0 xTotalPageReceive FROM (
                                    SELECT m.xMessageID,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent  
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                        ,(SELECT DISTINCT xMessageID FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xDomainID = @xDomainID) o 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND m.xMessageID = o.xMessageID
                                        AND a.xBaseAddrTypeID IN (2,11)
                                    GROUP BY m.xMessageID) a 
                                UNION ALL 
                                SELECT 0 xTotalFaxSent, 0 xTotalPageSent, ISNULL(COUNT(a.xmessageID),0) xTotalFaxReceive,ISNULL(SUM(a.xPageCountSent),0) xTotalPageReceive FROM (
                                    SELECT m.xMessageID,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent  
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID)
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                        ,(SELECT DISTINCT xMessageID FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xDomainID = @xDomainID) o 
                                    WHERE m.xMsgTypeID = 2 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND m.xMessageID = o.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11) 
                                    GROUP BY m.xMessageID) a) b ";
                // This branch also binds Request.DmnID as the domain id.
                Params.Add(new InputDataParameter("@xDomainID", Request.DmnID, DbType.Int64));
            }
        }
        /// <summary>
        /// Result container that inherits paging members from Pagination. Records has a private
        /// setter and is assigned only by the second constructor, so it stays null after the
        /// parameterless one.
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
            /// One result row. Each DbField name ties a property to a column alias in both SQL
            /// texts, so renaming an alias there must be matched here. The properties are strings
            /// although the SQL yields numeric(10,1) values.
            /// </summary>
            public class Record
            {
                [DbField("xAvgFaxSent")]
                public string AvgFaxSent { get; set; }
                [DbField("xAvgPageSent")]
                public string AvgPageSent { get; set; }
                [DbField("xAvgFaxReceive")]
                public string AvgFaxReceive { get; set; }
                [DbField("xAvgPageReceive")]
                public string AvgPageReceive { get; set; }
            }
        }
    }
}
