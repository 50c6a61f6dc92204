/*
 * Holds the SQL text for reading fax agents, their channels, channel groups, dialing rules, port
 * licenses and preset agents, each exposed as a read-only static string property. Callers run a
 * statement and bind its placeholders: @xParam carries the agent, channel, group or transaction
 * ID, and @xParam1 and @xParam2 are used only where a second or third value is needed. No state is
 * shared, so the properties can be read in any order. Most reads use WITH (NOLOCK), so they can
 * return rows that are not yet committed.
 */
using System.Linq;

namespace FENNOLIN.DL.Lib.Query
{
	public static class Sql_Fax_Agent
	{
		#region ------------- Get Query ---------------
		//=========== Get Query SQL Statement ==========
		public static string Sql_Get_FaxAgentList
		{
			// Builds a display label from the server name and agent ID, for example server
			// "FAXSRV" with ID 3 gives "FAXSRV (3)". GROUP BY folds repeated name/ID pairs into
			// one row.
			get { return @"SELECT xServerName + ' (' + CONVERT(nvarchar(10),xAgentID) + ')' xServerName,xAgentID FROM dbo.fxtb_Agents WITH (NOLOCK) GROUP BY  xServerName,xAgentID ;"; }
		}

		public static string Sql_Get_FaxAgent_ByID
		{
			get
			{
				return @"select xServerName
										,xServerIP
										,xServerLabel
										,xFaxDriverType
										,xServicePath
										,xConfigurationPath
										,xCountryCode
										,xAreaCode
										,xisFaxPoolingOn
										,xIsActive
										,xNumPorts
										,xUtilization
                    ,xEFDR 
									FROM fxtb_Agents 
									WHERE xAgentID = @xParam;";
			}
		}

		public static string Sql_Get_DialingRule_ByAgent
		{
			get
			{
				// The agent's dialing rule is read from its channel row with port 0, so an agent
				// without a port-0 channel row returns no rows.
				return @"select xIntlDialPrefix, xDomsDialPrefix, xCustomDialPrefix, xRawDialPrefix, 
									xIntlDialSuffix, xDomsDialSuffix, xCustomDialSuffix, xRawDialSuffix from fxtb_Agents_Channels where 
									xPortNo = 0 and xAgentID = @xParam;";
			}
		}

		public static string Sql_Get_DialingRule
		{
			get
			{
				// The three placeholders are passed to the table-valued function by position, so
				// their bound values must follow its argument order.
				return @"SELECT xCountryCode, xAreaCode, xIntlDialPrefix, xDomsDialPrefix, xCustomDialPrefix, xRawDialPrefix, 
                                    xIntlDialSuffix, xDomsDialSuffix, xCustomDialSuffix, xRawDialSuffix 
                                    FROM dbo.fxfn_Dialing_Rules_get(@xParam, @xParam1, @xParam2);";
			}
		}

		public static string Sql_Get_FaxAgentList_Status
		{
			get
			{
				// A null xLastUpdateDate falls back to xCrDate. The LEFT JOIN keeps port licenses
				// whose source ID matches no agent, and those rows get an empty xServerName.
				return @"SELECT l.xCrDate 
              ,CASE WHEN l.xLastUpdateDate IS NULL THEN l.xCrDate ELSE l.xLastUpdateDate END xLastUpdateDate 
              ,l.xLicType 
              ,l.xLicSourceID 
              ,ISNULL(a.xServerName,'') xServerName 
              ,xLicCode 
              ,xLicStatus 
              ,xLicEvalInfo 
              ,ISNULL(xLicModuleInfo,'') xLicModuleInfo 
              FROM dbo.fxtb_System_Lic l WITH (NOLOCK) 
              LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (l.xLicSourceID = a.xAgentID) 
              WHERE l.xLicType = 'LIC.PORT' 
              ORDER BY l.xCrDate ASC;";
			}
		}

		public static string Sql_Get_Channel_ByID
		{
			get
			{
				// xPortTotalCount counts every channel of the channel's agent through the grouped
				// derived table. xServerIP is null when the agent row is missing.
				return @"SELECT c.xModuleNo, xPortNo
										,c.xDialTimeOut
										,c.xHeaderStyle
										,c.xAnswerRings
										,c.xToneDetectDigits
										,c.xLocalCSID 
										,a.xPortTotalCount 
										,at.xServerIP 
										,c.xToneWaitTimeOut
										,c.xGreetingType
										,c.xGreetingWavFile
										,c.xHeaderCustomStr 
								FROM dbo.fxtb_Agents_Channels c WITH (NOLOCK) 
								LEFT JOIN (SELECT xAgentID,COUNT(xChannelID) AS xPortTotalCount 
								FROM dbo.fxtb_Agents_Channels GROUP BY xAgentID) a ON (c.xAgentID = a.xAgentID)
								LEFT JOIN dbo.fxtb_Agents at WITH (NOLOCK) ON (c.xAgentID = at.xAgentID) 
								WHERE c.xChannelID = @xParam;";
			}
		}

		public static string Sql_Get_ChannelList_ByAgent
		{
			get
			{
				// xEnabled is not a stored column; it is the fxfn_Decrypt result of xChannelLic
				// converted to bit.
				return @"SELECT xAgentID 
										,xChannelID 
										,xModuleNo 
										,xPortNo 
										,CONVERT(bit,dbo.fxfn_Decrypt(xChannelLic)) xEnabled
										,xSendEnabled 
										,xReceiveEnabled 
										,xPortStatus 
										,xToneDetectEnabled 
										,xConnectSpeed
										,xConnectTime
										,xRemoteCSID
										,xCurrentPage 
										FROM dbo.fxtb_Agents_Channels WITH (NOLOCK) 
										WHERE xAgentID = @xParam 
										ORDER BY xPortNo;";
			}
		}

		public static string Sql_Get_LicChannelList_ByAgent
		{
			get
			{
				// Licensed means fxfn_Decrypt(xChannelLic) = 1. A row whose value is neither 1 nor
				// 0 appears in neither this list nor the unlicensed one.
				return @"SELECT xPortNo, xChannelID, xModuleNo 
									FROM dbo.fxtb_Agents_Channels WITH (NOLOCK) 
									WHERE xAgentID = @xParam AND dbo.fxfn_Decrypt(xChannelLic) = 1 
									ORDER BY xPortNo;";
			}
		}

		public static string Sql_Get_UnlicChannelList_ByAgent
		{
			get
			{
				return @"SELECT xPortNo , xChannelID 
									FROM dbo.fxtb_Agents_Channels WITH (NOLOCK) 
									WHERE xAgentID = @xParam AND dbo.fxfn_Decrypt(xChannelLic) = 0 
									ORDER BY xPortNo;";
			}
		}

		public static string Sql_Get_Unassigned_LicChannelList_ByAgent
		{
			get
			{
				// A channel counts as unassigned when its group ID is null, an empty string or -1.
				return @"SELECT xPortNo , xChannelID 
									FROM dbo.fxtb_Agents_Channels WITH (NOLOCK) 
									WHERE xAgentID = @xParam 
									AND (xChannelGrpID IS NULL OR xChannelGrpID = '' OR xChannelGrpID = -1) 
									AND dbo.fxfn_Decrypt(xChannelLic) = 1 
									ORDER BY xPortNo;";
			}
		}

		public static string Sql_Get_Assigned_LicChannelList_ByGroup
		{
			get
			{
				// Unlike the per-agent lists, this query has no ORDER BY, so row order is not
				// fixed.
				return @"SELECT xPortNo, xChannelID 
									FROM dbo.fxtb_Agents_Channels WITH (NOLOCK) 
									WHERE xChannelGrpID = @xParam AND dbo.fxfn_Decrypt(xChannelLic) = 1;";
			}
		}

		public static string Sql_Get_ChannelGrp_LoadBalance
		{
			get
			{
				// The columns come from the database function through SELECT *, so readers must
				// match its output by column name.
				return @"SELECT * FROM dbo.fxfn_ChannelGrp_LoadBalc_get(@xParam);";
			}
		}

		public static string Sql_Get_Channel_LoadBalance
		{
			get
			{
				return @"SELECT * FROM dbo.fxfn_Channel_LoadBalc_get(@xParam);";
			}
		}

		public static string Sql_Get_ChannelGrpList_ByAgent
		{
			get
			{
				// Groups with no channels still appear because of the LEFT JOIN, but their
				// xTotalCount is null, not 0.
				return @"SELECT g.xChannelGrpName 
																,g.xChannelGrpID
                              ,g.xAgentID
                              ,g.xChannelGrpDesc 
                              ,c.xTotalCount
                  FROM dbo.fxtb_Agents_Channels_Groups g WITH (NOLOCK) 
                  LEFT JOIN (SELECT xChannelGrpID,COUNT(xChannelID) xTotalCount 
																			FROM dbo.fxtb_Agents_Channels GROUP BY xChannelGrpID) c 
									ON (c.xChannelGrpID = g.xChannelGrpID)
                  WHERE g.xAgentID = @xParam;";
			}
		}

		public static string Sql_Get_PresetAgent_ByXsact
		{
			get
			{
				// Let n be the number of transmit rows for the transaction. The inner query keeps
				// the message's preset agents with xSeq <= n + 1. Each of those rows joins to
				// every transmit row, so COUNT gives n, and TOP 1 with xSeq DESC picks the highest
				// allowed sequence. For example, with n = 2 and presets at sequences 1, 2 and 5,
				// the limit is 3, and the query returns sequence 2 with xCurrAttemptCount 2. With
				// no matching preset the ISNULL defaults apply (sequence 0, agent -1, type 0,
				// value -1, empty IP and module). With no transmit rows at all, the query returns
				// no row.
				return @"SELECT TOP 1 COUNT(t2.xMsgTransmitID) xCurrAttemptCount 
																,ISNULL(c.xSeq,0) xSeq
																,ISNULL(c.xPresetAgentID,-1) xPresetAgentID
																,ISNULL(c.xPresetType,0) xPresetType
																,ISNULL(c.xPresetValue,-1) xPresetValue
																,ISNULL(c.xServerIP,'') xServerIP
																,ISNULL(c.xModuleNo,'') xModuleNo
									FROM dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) 
																LEFT JOIN (
									SELECT t.xMsgTransactID 
									,fa.xSeq 
									,ISNULL(fa.xAgentID,-1) xPresetAgentID 
									,ISNULL(fa.xType,0) xPresetType 
									,ISNULL(fa.xValue,-1) xPresetValue 
									,ISNULL((SELECT a.xServerIP FROM dbo.fxtb_Agents a WITH (NOLOCK) WHERE a.xAgentID = fa.xAgentID),'') xServerIP 
									,ISNULL((SELECT c.xModuleNo FROM dbo.fxtb_Agents_Channels c WITH (NOLOCK) WHERE c.xAgentID = fa.xAgentID AND c.xPortNo = fa.xValue),'') xModuleNo 
									FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
									LEFT JOIN dbo.fxtb_Messages_Preset_FaxAgents fa WITH (NOLOCK) ON (t.xMessageID = fa.xMessageID) 
									WHERE t.xMsgTransactID = @xParam  
															AND fa.xSeq <= (SELECT COUNT(t2.xMsgTransmitID) + 1 xCurrAttemptCount FROM dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) WHERE t2.xMsgTransactID = @xParam)  
									) c ON (t2.xMsgTransactID = c.xMsgTransactID) 
									WHERE t2.xMsgTransactID = @xParam  
									GROUP BY c.xSeq,c.xPresetAgentID,c.xPresetType,c.xPresetValue,c.xServerIP,c.xModuleNo 
									ORDER BY c.xSeq DESC;";
			}
		}

		public static string Sql_Get_LicCode_ByAgent
		{
			get
			{
				// Uses xLicSourceID as the agent ID, the same link the status query joins on.
				return @"SELECT xLicCode 
									FROM dbo.fxtb_System_Lic WITH (NOLOCK) 
									WHERE xLicType = 'LIC.PORT' AND xLicSourceID = @xParam;";
			}
		}

		public static string Sql_Get_ChannelConfig
		{
			get
			{
				// Selects one channel by agent (@xParam) and module number (@xParam1), and
				// xEnabled is derived as in the channel list.
				return @"select CONVERT(bit,dbo.fxfn_Decrypt(xChannelLic)) xEnabled, xSendEnabled, 
									xReceiveEnabled, xDialTimeout, xHeaderStyle, xAnswerRings,
									xToneDetectDigits, xToneDetectEnabled, xLocalCSID, xToneWaitTimeOut, 
									xGreetingType, xGreetingWAVFile, xHeaderCustomStr 
								from fxtb_Agents_Channels where xAgentID = @xParam and xModuleNo = @xParam1;";
			}
		}

		#endregion
	}
}
