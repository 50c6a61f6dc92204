/*
 * Supplies the migration text that redefines the SQL Server table-valued function
 * fxfn_UserMsg_MsgList_get. A static method returns it as a list with one element, because ALTER
 * FUNCTION must stand alone in its batch. The function lists one user's messages for a folder. It
 * filters them by read state, a creation-date window and download state, and caps them at a
 * maximum row count. Inputs are first normalised into local variables. Folder-specific branches
 * then insert matching rows into the returned table, each reusing the same inner projection of
 * subject, status, path, recipients and page count.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds migration scripts for database functions, one static method per script. Each method
    /// returns the statements as a list of strings for the migration step to execute in turn, and
    /// nothing here touches the database itself.
    /// </summary>
    public partial class SqlHelper_FN
    {
        /// /// ///
        /// TB: UserMsg ///
        /// /// ///

        public static List<string> UserMsg_MsgList_get_Alter01()
        {
            // The read flag is inverted before the filter j.xIsRead <> @xIsRead: passing 0 keeps
            // rows whose derived xIsRead is 0, passing 1 keeps rows at 1, and another value such
            // as 2 keeps both. Download option 0 gives range 0..1000, 1 gives 1..1000 and 2 gives
            // 0..0. A null or negative maximum becomes the owners-table row count. Folder 1004
            // gathers folders 1001 and 1003 with listed transaction statuses, 1008 reads its user
            // from configuration, and 1011 uses the approval list. The else branch runs for every
            // folder except 1008, and only 1005 and 1006 set its status and folder.
            return new List<string>
                {
                    @"ALTER FUNCTION [dbo].[fxfn_UserMsg_MsgList_get] (@xUserID bigint
                    , @xFolderID int
                    , @xMaxResult int
                    , @xIsRead int
                    , @xStartDate datetime
                    , @xEndDate datetime
                    , @xDownloadOption int -- 0=everything, 1=downloded only, 2=not downloaded only 
                    )
                    RETURNS @xResultTB TABLE (
                        xUserMsgID bigint,
                        xMessageID bigint,
                        xMsgNo bigint,
                        xCrDate datetime,
                        xTrackValue nvarchar(500),
                        xSenderName nvarchar(100),
                        xRecpList nvarchar(4000),
                        xSubject nvarchar(50),
                        xFullPath nvarchar(1000),
                        xMsgStatus nvarchar(1000),
                        xProcessSignID int,
                        xIsRead bit,
                        xPageCount int,
                        xExtDownloadCount int
                    )
                    AS
                    BEGIN
                        DECLARE @xTransactStatus int;
                        DECLARE @xSysUnroutedID bigint;
                        DECLARE @xSysFolderID int;
                        DECLARE @xProcessSignID int;
                        DECLARE @xExtDownloadCountStart int;
                        DECLARE @xExtDownloadCountEnd int;

                        IF (@xIsRead = 0)
                        BEGIN
                            SET @xIsRead = 1;
                        END
                        ELSE
                        IF (@xIsRead = 1)
                        BEGIN
                            SET @xIsRead = 0;
                        END

                        -- everything
                        IF (@xDownloadOption = 0)
                        BEGIN
                            SET @xExtDownloadCountStart = 0;
                            SET @xExtDownloadCountEnd = 1000;
                        END

                        -- downloaded only
                        ELSE
                        IF (@xDownloadOption = 1)
                        BEGIN
                            SET @xExtDownloadCountStart = 1;
                            SET @xExtDownloadCountEnd = 1000;
                        END

                        -- none-downloaded only
                        ELSE
                        IF (@xDownloadOption = 2)
                        BEGIN
                            SET @xExtDownloadCountStart = 0;
                            SET @xExtDownloadCountEnd = 0;
                        END

                        IF (ISNULL(@xMaxResult, '') = ''
                            OR @xMaxResult < 0)
                        BEGIN
                            SELECT
                                @xMaxResult = COUNT(*)
                            FROM dbo.fxtb_Messages_Owners WITH (NOLOCK);
                        END

                        IF (@xFolderID = 1001
                            OR @xFolderID = 1002
                            OR @xFolderID = 1003
                            OR @xFolderID = 1007
                            OR @xFolderID > 1999)
                        BEGIN
                            INSERT INTO @xResultTB (xUserMsgID
                            , xMessageID
                            , xMsgNo
                            , xCrDate
                            , xTrackValue
                            , xSenderName
                            , xRecpList
                            , xSubject
                            , xFullPath
                            , xMsgStatus
                            , xProcessSignID
                            , xIsRead
                            , xPageCount)
                                SELECT TOP (@xMaxResult)
                                    j.xUserMsgID,
                                    j.xMessageID,
                                    j.xMsgNo,
                                    j.xCrDate,
                                    j.xTrackValue,
                                    j.xSenderName,
                                    j.xRecpList,
                                    j.xSubject,
                                    j.xFullPath,
                                    j.xMsgStatus,
                                    j.xProcessSignID,
                                    j.xIsRead,
                                    j.xPageCount
                                FROM (SELECT
                                    a.xUserMsgID,
                                    a.xMessageID,
                                    b.xMsgNo
                                    --,b.xCrDate 
                                    ,
                                    ISNULL(b.xCompleteDate, b.xScheduleDate) xCrDate,
                                    dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) xTrackValue,
                                    b.xSenderName,
                                    dbo.fxfn_Msg_Recipient_Concat(a.xMessageID) xRecpList,
                                    CASE
                                        WHEN b.xSubject IS NULL OR
                                            b.xSubject = '' THEN N'No subject'
                                        WHEN LEN(b.xSubject) > 45 THEN SUBSTRING(b.xSubject, 1, 45) + '.....'
                                        ELSE b.xSubject
                                    END AS N'xSubject'
                                    --,CASE WHEN b.xNote IS NULL OR b.xNote = '' THEN N'Empty Note' WHEN LEN(b.xNote) > 45 THEN SUBSTRING(b.xNote,1,45) + '.....' ELSE b.xNote END AS N'xNote' 
                                    ,
                                    ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(a.xMessageID), '') xFullPath
                                    --,dbo.fxfn_Msg_StatusDef_get(CASE WHEN b.xIsPurge = 1 THEN 26 ELSE dbo.fxfn_Msg_LastStanding_Status_get(a.xMessageID) END) AS xMsgStatus 
                                    ,
                                    dbo.fxfn_Msg_LSS_Info_get(a.xMessageID, a.xUserMsgID) xMsgStatus,
                                    a.xProcessSignID,
                                    CASE
                                        WHEN a.xProcessSignID IN (1) THEN 0
                                        WHEN a.xProcessSignID IN (2, 3, 4, 5, 6) THEN 1
                                    END AS xIsRead,
                                    dbo.fxfn_Msg_TopXsactPageCount_get(a.xMessageID) xPageCount,
                                    ISNULL(b.xExtDownloadCount, 0) xExtDownloadCount
                                FROM dbo.fxtb_Messages_Owners a WITH (NOLOCK)
                                LEFT JOIN dbo.fxtb_Messages b WITH (NOLOCK)
                                    ON (a.xMessageID = b.xMessageID)
                                WHERE a.xUserID = @xUserID
                                AND a.xFolderID = @xFolderID
                                AND a.xIsDeleted = 0
                                AND b.xCrDate >= @xStartDate
                                AND b.xCrDate < DATEADD(DAY, 1, @xEndDate)
                                AND dbo.fxfn_Msg_LastStanding_Status_get(a.xMessageID) NOT IN (19)) j
                                WHERE j.xIsRead <> @xIsRead
                                AND (j.xExtDownloadCount BETWEEN @xExtDownloadCountStart AND @xExtDownloadCountEnd);
                        END

                        IF (@xFolderID = 1004)
                        BEGIN
                            -- Failed -- 
                            INSERT INTO @xResultTB (xUserMsgID
                            , xMessageID
                            , xMsgNo
                            , xCrDate
                            , xTrackValue
                            , xSenderName
                            , xRecpList
                            , xSubject
                            , xFullPath
                            , xMsgStatus
                            , xProcessSignID
                            , xIsRead
                            , xPageCount)
                                SELECT TOP (@xMaxResult)
                                    j.xUserMsgID,
                                    j.xMessageID,
                                    j.xMsgNo,
                                    j.xCrDate,
                                    j.xTrackValue,
                                    j.xSenderName,
                                    j.xRecpList,
                                    j.xSubject,
                                    j.xFullPath,
                                    j.xMsgStatus,
                                    j.xProcessSignID,
                                    j.xIsRead,
                                    j.xPageCount
                                FROM (SELECT
                                    o.xUserMsgID,
                                    o.xMessageID,
                                    m.xMsgNo
                                    --,m.xCrDate 
                                    ,
                                    ISNULL(m.xCompleteDate, m.xScheduleDate) xCrDate,
                                    dbo.fxfn_Msg_Tracking_Concat(o.xMessageID) xTrackValue,
                                    m.xSenderName,
                                    dbo.fxfn_Msg_Recipient_Concat(o.xMessageID) xRecpList,
                                    CASE
                                        WHEN m.xSubject IS NULL OR
                                            m.xSubject = '' THEN N'No subject'
                                        WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject, 1, 45) + '.....'
                                        ELSE m.xSubject
                                    END AS N'xSubject',
                                    ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(o.xMessageID), '') xFullPath
                                    --,dbo.fxfn_Msg_StatusDef_get(CASE WHEN m.xIsPurge = 1 THEN 26 ELSE dbo.fxfn_Msg_LastStanding_Status_get(o.xMessageID) END) AS xMsgStatus 
                                    ,
                                    dbo.fxfn_Msg_LSS_Info_get(o.xMessageID, o.xUserMsgID) xMsgStatus,
                                    o.xProcessSignID,
                                    CASE
                                        WHEN o.xProcessSignID IN (1) THEN 0
                                        WHEN o.xProcessSignID IN (2, 3, 4, 5, 6) THEN 1
                                    END AS xIsRead,
                                    dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID) xPageCount,
                                    ISNULL(m.xExtDownloadCount, 0) xExtDownloadCount
                                FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)
                                RIGHT JOIN (SELECT
                                    xMessageID
                                FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK)
                                WHERE xTransactStatus IN (1, 2, 12, 16, 20, 21, 26)
                                AND xIsNotifyTransaction = 0
                                GROUP BY xMessageID) t
                                    ON (o.xMessageID = t.xMessageID)
                                LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK)
                                    ON (o.xMessageID = m.xMessageID)
                                WHERE o.xUserID = @xUserID
                                AND o.xFolderID IN (1001, 1003)
                                AND o.xIsDeleted = 0
                                AND m.xCrDate >= @xStartDate
                                AND m.xCrDate < DATEADD(DAY, 1, @xEndDate)) j
                                WHERE j.xIsRead <> @xIsRead
                                AND (j.xExtDownloadCount BETWEEN @xExtDownloadCountStart AND @xExtDownloadCountEnd);
                        END

                        IF (@xFolderID = 1008)
                        BEGIN
                            --SELECT @xSysUnroutedID = xUserID 
                            --FROM dbo.fxtb_Users WITH (NOLOCK) 
                            --WHERE xUserName = N'SYS-UNROUTED'; 
                            SELECT
                                @xSysUnroutedID = CONVERT(bigint, dbo.fxfn_CfgValue_get(@xUserID, N'FAX.RECV.UNASSIGNED.USER'));

                            INSERT INTO @xResultTB (xUserMsgID
                            , xMessageID
                            , xMsgNo
                            , xCrDate
                            , xTrackValue
                            , xSenderName
                            , xRecpList
                            , xSubject
                            , xFullPath
                            , xMsgStatus
                            , xProcessSignID
                            , xIsRead
                            , xPageCount)
                                SELECT TOP (@xMaxResult)
                                    j.xUserMsgID,
                                    j.xMessageID,
                                    j.xMsgNo,
                                    j.xCrDate,
                                    j.xTrackValue,
                                    j.xSenderName,
                                    j.xRecpList,
                                    j.xSubject,
                                    j.xFullPath,
                                    j.xMsgStatus,
                                    j.xProcessSignID,
                                    j.xIsRead,
                                    j.xPageCount
                                FROM (SELECT
                                    o.xUserMsgID,
                                    o.xMessageID,
                                    m.xMsgNo
                                    --,m.xCrDate 
                                    ,
                                    ISNULL(m.xCompleteDate, m.xScheduleDate) xCrDate,
                                    dbo.fxfn_Msg_Tracking_Concat(o.xMessageID) xTrackValue,
                                    m.xSenderName,
                                    dbo.fxfn_Msg_Recipient_Concat(o.xMessageID) xRecpList,
                                    CASE
                                        WHEN m.xSubject IS NULL OR
                                            m.xSubject = '' THEN N'No subject'
                                        WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject, 1, 45) + '.....'
                                        ELSE m.xSubject
                                    END AS N'xSubject',
                                    ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(o.xMessageID), '') xFullPath
                                    --		,dbo.fxfn_Msg_StatusDef_get(CASE WHEN m.xIsPurge = 1 THEN 26 ELSE dbo.fxfn_Msg_LastStanding_Status_get(o.xMessageID) END) AS xMsgStatus 
                                    ,
                                    dbo.fxfn_Msg_LSS_Info_get(o.xMessageID, o.xUserMsgID) xMsgStatus,
                                    o.xProcessSignID,
                                    CASE
                                        WHEN o.xProcessSignID IN (1) THEN 0
                                        WHEN o.xProcessSignID IN (2, 3, 4, 5, 6) THEN 1
                                    END AS xIsRead,
                                    dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID) xPageCount,
                                    ISNULL(m.xExtDownloadCount, 0) xExtDownloadCount
                                FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)
                                --				RIGHT JOIN (select xMessageID 
                                --							from dbo.fxtb_Messages_Transacts with (nolock) 
                                --							group by xMessageID) t ON (o.xMessageID = t.xMessageID) 
                                LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK)
                                    ON (o.xMessageID = m.xMessageID)
                                WHERE o.xUserID = @xSysUnroutedID
                                AND m.xMsgTypeID = 2
                                AND o.xFolderID = 1001
                                AND o.xGrantOwnerType = 1
                                AND o.xIsDeleted = 0
                                AND o.xFolderID <> 1007
                                AND m.xCrDate >= @xStartDate
                                AND m.xCrDate < DATEADD(DAY, 1, @xEndDate)) j
                                WHERE j.xIsRead <> @xIsRead
                                AND (j.xExtDownloadCount BETWEEN @xExtDownloadCountStart AND @xExtDownloadCountEnd);
                        END

                        ELSE
                        BEGIN
                            -- Cancelled --
                            IF (@xFolderID = 1005)
                            BEGIN
                                SET @xTransactStatus = 15;
                                SET @xSysFolderID = 1003;
                            END
                            -- Hold -- 
                            IF (@xFolderID = 1006)
                            BEGIN
                                SET @xTransactStatus = 19;
                                SET @xSysFolderID = 1002;
                            END

                            INSERT INTO @xResultTB (xUserMsgID
                            , xMessageID
                            , xMsgNo
                            , xCrDate
                            , xTrackValue
                            , xSenderName
                            , xRecpList
                            , xSubject
                            , xFullPath
                            , xMsgStatus
                            , xProcessSignID
                            , xIsRead
                            , xPageCount)
                                SELECT TOP (@xMaxResult)
                                    j.xUserMsgID,
                                    j.xMessageID,
                                    j.xMsgNo,
                                    j.xCrDate,
                                    j.xTrackValue,
                                    j.xSenderName,
                                    j.xRecpList,
                                    j.xSubject,
                                    j.xFullPath,
                                    j.xMsgStatus,
                                    j.xProcessSignID,
                                    j.xIsRead,
                                    j.xPageCount
                                FROM (SELECT
                                    o.xUserMsgID,
                                    o.xMessageID,
                                    m.xMsgNo
                                    --,m.xCrDate 
                                    ,
                                    ISNULL(m.xCompleteDate, m.xScheduleDate) xCrDate,
                                    dbo.fxfn_Msg_Tracking_Concat(o.xMessageID) xTrackValue,
                                    m.xSenderName,
                                    dbo.fxfn_Msg_Recipient_Concat(o.xMessageID) xRecpList,
                                    CASE
                                        WHEN m.xSubject IS NULL OR
                                            m.xSubject = '' THEN N'No subject'
                                        WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject, 1, 45) + '.....'
                                        ELSE m.xSubject
                                    END AS N'xSubject',
                                    ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(o.xMessageID), '') xFullPath
                                    --,dbo.fxfn_Msg_StatusDef_get(CASE WHEN m.xIsPurge = 1 THEN 26 ELSE dbo.fxfn_Msg_LastStanding_Status_get(o.xMessageID) END) AS xMsgStatus 
                                    ,
                                    dbo.fxfn_Msg_LSS_Info_get(o.xMessageID, o.xUserMsgID) xMsgStatus,
                                    o.xProcessSignID,
                                    CASE
                                        WHEN o.xProcessSignID IN (1) THEN 0
                                        WHEN o.xProcessSignID IN (2, 3, 4, 5, 6) THEN 1
                                    END AS xIsRead,
                                    dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID) xPageCount,
                                    ISNULL(m.xExtDownloadCount, 0) xExtDownloadCount
                                FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)
                                RIGHT JOIN (SELECT
                                    xMessageID
                                FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK)
                                WHERE xTransactStatus = @xTransactStatus
                                GROUP BY xMessageID) t
                                    ON (o.xMessageID = t.xMessageID)
                                LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK)
                                    ON (o.xMessageID = m.xMessageID)
                                WHERE o.xUserID = @xUserID
                                AND o.xFolderID = @xSysFolderID
                                AND o.xIsDeleted = 0
                                AND m.xCrDate >= @xStartDate
                                AND m.xCrDate < DATEADD(DAY, 1, @xEndDate)) j
                                WHERE j.xIsRead <> @xIsRead
                                AND (j.xExtDownloadCount BETWEEN @xExtDownloadCountStart AND @xExtDownloadCountEnd);
                        END

	                    IF (@xFolderID = 1011)
                        BEGIN
                            INSERT INTO @xResultTB (xUserMsgID
                            , xMessageID
                            , xMsgNo
                            , xCrDate
                            , xTrackValue
                            , xSenderName
                            , xRecpList
                            , xSubject
                            , xFullPath
                            , xMsgStatus
                            , xProcessSignID
                            , xIsRead
                            , xPageCount)
			                    SELECT TOP (@xMaxResult) 
					                    j.xUserMsgID,
					                    j.xMessageID,
					                    j.xMsgNo,
					                    j.xCrDate,
					                    j.xTrackValue,
					                    j.xSenderName,
					                    j.xRecpList,
					                    j.xSubject,
					                    j.xFullPath,
					                    j.xMsgStatus,
					                    j.xProcessSignID,
					                    j.xIsRead,
					                    j.xPageCount
				                    FROM (SELECT 
						                    o.xUserMsgID,
						                    o.xMessageID,
						                    m.xMsgNo
						                    --,m.xCrDate 
						                    ,
						                    ISNULL(m.xCompleteDate, m.xScheduleDate) xCrDate,
						                    dbo.fxfn_Msg_Tracking_Concat(o.xMessageID) xTrackValue,
						                    m.xSenderName,
						                    dbo.fxfn_Msg_Recipient_Concat(o.xMessageID) xRecpList,
						                    CASE
							                    WHEN m.xSubject IS NULL OR
								                    m.xSubject = '' THEN N'No subject'
							                    WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject, 1, 45) + '.....'
							                    ELSE m.xSubject
						                    END AS N'xSubject',
						                    ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(o.xMessageID), '') xFullPath
						                    --,dbo.fxfn_Msg_StatusDef_get(CASE WHEN m.xIsPurge = 1 THEN 26 ELSE dbo.fxfn_Msg_LastStanding_Status_get(o.xMessageID) END) AS xMsgStatus 
						                    ,
						                    dbo.fxfn_Msg_LSS_Info_get(o.xMessageID, o.xUserMsgID) xMsgStatus,
						                    o.xProcessSignID,
						                    CASE
							                    WHEN o.xProcessSignID IN (1) THEN 0
							                    WHEN o.xProcessSignID IN (2, 3, 4, 5, 6) THEN 1
						                    END AS xIsRead,
						                    dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID) xPageCount,
						                    ISNULL(m.xExtDownloadCount, 0) xExtDownloadCount
					                    FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK) 
						                    LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID)
						                    INNER JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (a.xMessageID = o.xMessageID AND o.xUserID = a.xFromUserID)
					                    WHERE xAssignToUserID = @xUserID
					                    AND m.xCrDate >= @xStartDate
					                    AND m.xCrDate < DATEADD(DAY, 1, @xEndDate)) j
				                    WHERE j.xIsRead <> @xIsRead
				                    AND (j.xExtDownloadCount BETWEEN @xExtDownloadCountStart AND @xExtDownloadCountEnd);
		                    END
                        RETURN;
                    END"
                };
        }

    }
}
