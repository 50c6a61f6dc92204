/*
 * Supplies SQL texts for message tracking: the configured tracking fields of a domain, one field
 * by ID, the active fields for a user's domain, and tracking dictionaries with their values, for
 * one domain, one ID, or as the active list a domain may pick from its own, parent and other
 * domains. Field rows point to dictionaries through xSetDictID and dictionaries to their value
 * rows through xDictID.
 */
using System.Linq;
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Track
    {
        /// <summary>
        /// -- xParam	: @xDomainID query
        /// </summary>
        public static string Sql_Get_TrackCfgList_ByDomain
        {
            get
            {
                // ROW_NUMBER renumbers the stored xTrackSeq into 1..n and the result reuses the
                // name xTrackSeq, so stored values 10, 20 and 30 come back as 1, 2 and 3; the rows
                // themselves are ordered by xTrackCfgID, which need not match that sequence.
                return @"SELECT ROW_NUMBER() OVER (ORDER BY a.xTrackSeq ASC) AS xTrackSeq, 
										a.xTrackCfgID, a.xCrDate, 
										a.xEditDate, a.xDisplayLabel, a.xDataFormat, a.xValueMinLen, 
										a.xValueMaxLen, a.xMinLenSet, a.xMaxLenSet, 
										a.xIsRequired, a.xIsActive, a.xSetDictID, b.xDictName, a.xDomainID, a.xCustomFormat 
										FROM dbo.fxtb_Msg_Track_Cfg a WITH(NOLOCK)
												LEFT JOIN dbo.fxtb_Msg_Track_Dictionaries b WITH(NOLOCK) ON (a.xSetDictID = b.xDictID)
										WHERE a.xDomainID = @xParam 
										ORDER BY a.xTrackCfgID;";
            }
        }

        /// <summary>
        /// -- xParam	: @xTrackCfgID
        /// </summary>
        public static string Sql_Get_TrackCfg_ByID
        {
            get
            {
                return @"SELECT xTrackCfgID, xDomainID, xCrDate, xCustomFormat, 
                        xEditDate, xDisplayLabel, xDataFormat, xValueMinLen, 
                        xValueMaxLen, xMinLenSet, xMaxLenSet, xIsRequired, 
                        xIsActive, xSetDictID FROM dbo.fxtb_Msg_Track_Cfg WITH(NOLOCK)
                        WHERE xTrackCfgID = @xParam;";
            }
        }

        /// <summary>
        /// -- xParam	: @xTypeUser query
        /// </summary>
        public static string Sql_Get_TrackCfgList_ByUser
        {
            get
            {
                // The user value is turned into a domain by dbo.fxfn_DomainID_get and only active
                // fields are kept, ordered by the stored xTrackSeq. xSetDictID becomes -1 when the
                // linked dictionary has no value rows, which is also the result for a NULL
                // xSetDictID since the count then finds nothing; otherwise the ID itself is
                // returned.
                return @"SELECT xTrackCfgID,xDisplayLabel,
										CASE WHEN 
											(SELECT COUNT (*) from fxtb_Msg_Track_Dict_Values WITH (NOLOCK) WHERE xDictID = xSetDictID) = 0 
										THEN -1 ELSE ISNULL(xSetDictID, '0') END AS xSetDictID, 
									xIsRequired, xCustomFormat, xDataFormat, xValueMinLen, xValueMaxLen, xMinLenSet, xMaxLenSet 
									FROM dbo.fxtb_Msg_Track_Cfg WITH (NOLOCK) 
									WHERE xDomainID = dbo.fxfn_DomainID_get(@xParam) 
									AND xIsActive = 1 
									ORDER BY xTrackSeq;";
            }
        }

        /// <summary>
        /// -- xParam	: @xDomainID query
        /// </summary>
        public static string Sql_Get_ActiveTrackDictList_ByDomainAndSub
        {
            get
            {
                // The first branch RIGHT JOINs every domain to active dictionaries it owns or to
                // visibility-3 dictionaries owned elsewhere; the second joins each domain to
                // active visibility-2 or 3 dictionaries of its parents in dbo.fxtb_Domains_Joints,
                // skipping self-links. Domains with no dictionary yield NULL names, which the
                // outer filter drops along with names whose domain lookup is NULL; UNION removes
                // repeats, and labels read like 'Codes (Sales)'.
                return @"SELECT a.xDictName,a.xDictID FROM 
                    (
	                    SELECT td.xDictName + N' (' + dbo.fxfn_Domain_DomainName_get(td.xDomainID) + N')' xDictName, td.xDictID, d.xDomainID
	                    FROM dbo.fxtb_Msg_Track_Dictionaries td WITH (NOLOCK) 
		                    RIGHT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (((td.xDomainID = d.xDomainID) OR (td.xDomainID <> d.xDomainID AND td.xVisibilityID IN (3))) AND td.xIsActive = 1)
	                    UNION
	                    SELECT td.xDictName + N' (' + dbo.fxfn_Domain_DomainName_get(td.xDomainID) + N')' xDictName, td.xDictID, d.xDomainID 
	                    FROM dbo.fxtb_Domains d WITH (NOLOCK)  
		                    LEFT JOIN dbo.fxtb_Domains_Joints dj WITH (NOLOCK) ON (dj.xJntChildDomainID = d.xDomainID AND dj.xJntParentDomainID <> dj.xJntChildDomainID)	
		                    LEFT JOIN dbo.fxtb_Msg_Track_Dictionaries td WITH (NOLOCK) ON (td.xDomainID = dj.xJntParentDomainID AND td.xIsActive = 1 AND td.xVisibilityID IN (2,3)) 
                    ) a 
                    WHERE a.xDomainID = @xParam AND xDictName IS NOT NULL 
                    ORDER BY a.xDictName;";
            }
        }

        /// <summary>
        /// -- xParam	: @xDomainID query
        /// </summary>
        public static string Sql_Get_TrackDictList_ByDomain
        {
            get
            {
                // Returns every dictionary of the domain, inactive ones included, with the
                // visibility type name and domain name resolved through the two lookup functions.
                return @"SELECT xDictID, xDictName, xCrDate, xDomainID, xUserID, dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName, xVisibilityID, 
                      xIsActive, dbo.fxfn_Domain_DomainName_get(xDomainID) AS 'xDomainName'
                 FROM fxtb_Msg_Track_Dictionaries WHERE xDomainID = @xParam ORDER BY xDictID;";
            }
        }

        /// <summary>
        /// -- xParam	: @xDictID query
        /// </summary>
        public static string Sql_Get_TrackDict_ByID
        {
            get
            {
                return @"SELECT a.xDictID, a.xDictName, a.xDomainID, a.xUserID, 
                                a.xVisibilityID, a.xIsActive 
                        FROM dbo.fxtb_Msg_Track_Dictionaries a WITH(NOLOCK)
                        WHERE a.xDictID = @xParam;";
            }
        }

        /// <summary>
        /// -- xParam	: @xDictID query
        /// </summary>
        public static string Sql_Get_TrackDictValueList_ByTrackDict
        {
            get
            {
                // Value rows of one dictionary come back in xDictValueID order.
                return @"SELECT a.xEntryName, a.xDictValueID, a.xDictID, a.xEntryTypeID,
                                a.xEntryValue, a.xEntryAutoNumber, a.xIncrementBy
                        FROM dbo.fxtb_Msg_Track_Dict_Values a WITH (NOLOCK)
                        WHERE a.xDictID = @xParam ORDER BY a.xDictValueID;";
            }
        }

        /// <summary>
        /// -- xParam	: @xDictValueID query
        /// </summary>
        public static string Sql_Get_TrackDictValue_ByID
        {
            get
            {
                return @"SELECT a.xDictValueID, a.xDictID, a.xEntryName, a.xEntryTypeID,
                                a.xEntryValue, a.xEntryAutoNumber, a.xIncrementBy
                        FROM dbo.fxtb_Msg_Track_Dict_Values a WITH (NOLOCK)
                        WHERE a.xDictValueID = @xParam;";
            }
        }
    }
}
