/*
 * Declares read-only queries for fax routing. These cover inbound and outbound routes, outbound
 * route attempts, agents, their channels and channel groups, and dialing rules. They also cover
 * custom dialing rules by domain or agent, and load-balance lookups returned as RouteResult.
 * Several listings have a Filter twin that takes one filter string.
 */
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FENNOLIN.BL.IF.Data {
    public interface IFaxRetrieval {
		IBRoute GetInboundRouteByID(int routeID);
		IEnumerable<object> GetInboundRouteList();
		/// <summary>
		/// Returns a Tuple whose Item1 is an int and whose Item2 holds typed IBRoute rows for the
		/// query and filter.
		/// </summary>
		Tuple<int, IEnumerable<IBRoute>> GetInboundRouteListPage(string query, string filter);
		IEnumerable<object> FilterInboundRouteList(string filter);
		IBRoute GetInboundRouteBySyncObj(string syncObjID);
		/// <summary>
		/// Overload that adds allowLoopback. GetInboundRouteObjList takes the same flag but returns
		/// typed IBRoute objects.
		/// </summary>
		IEnumerable<object> GetInboundRouteList(bool allowLoopback);
		List<IBRoute> GetInboundRouteObjList(bool allowLoopback);
		List<IBRoute> GetIBRouteRuleList();
		List<IBRoute> FilterIBRouteRuleList(string filter);
		/// <summary>
		/// Returns the non-generic IDictionary, so its keys and values are object and need casts.
		/// </summary>
		IDictionary GetIBRouteTypeList();
		IEnumerable<object> GetInboundRouteListByDomain(long domainID);
		IEnumerable<object> FilterInboundRouteListByDomain(long domainID, string filter);
		bool IsIBRouteDuplicate(IBRoute route);
		List<IBRoute> GetIBRouteByDIDPool(long didPoolID);
		OBRoute GetOutboundRouteByID(int routeID);
		IEnumerable<object> GetOutboundRouteList();
		IEnumerable<object> FilterOutboundRouteList(string filter);
		List<OBRoute> GetActiveOutboundRouteList();
		/// <summary>
		/// Takes a cleansed fax address and an xmitID and returns a RouteResult.
		/// </summary>
		RouteResult GetDuplicateFaxAddress(string faxCleansedAddr, long xmitID);
		IEnumerable<object> GetOutbountRouteAttemptList(int routeID);
		OBRouteAttempt GetOutboundRouteAttemptByID(int attemptID);
		OBRouteAttempt GetOutboundRouteAttemptByXsact(long xsactID, int routeID);
		bool HasOBRouteAttemptCount(int routeID);
		FaxAgent GetAgentByID(int agentID);
		DialingRule GetDialingRule(int agentID);
		IEnumerable<object> GetAgentStatusDt();
		FaxChannel GetChannelByID(int channelID);
		FaxChannel GetChannelConfig(int agentID, string module);
		List<FaxChannel> GetChannelListByAgent(int agentID);
		IEnumerable<object> GetChannelDtByAgent(int agentID);
		IEnumerable<object> GetChannelGrpDtByAgent(int agentID);
		RouteResult GetLoadBalanceByChannelGrp(int channelGrpID);
		RouteResult GetLoadBalanceByAgent(int agentID);
		RouteResult GetPresetAgentByXsact(long xsactID);
		string GetLicCodeByAgent(int agentID);
		List<FaxChannel> GetLicChannelList(int agentID);
		List<DomainCustomRule> GetCustomDRListByDomain(long domainID);
		IEnumerable<object> GetCustomDRDtByDomain(long domainID);
		List<AgentCustomRule> GetCustomDRListByAgent(int agentID);
		IEnumerable<object> GetCustomDRDtByAgent(int agentID);
		NameValueCollection GetInheritCustomDRByDomain(long domainID);
		IEnumerable<object> GetActiveCustomDRByDomain(long domainID);
		IEnumerable<object> GetActiveCustomDRDtByAgent(int agentID, string boardID, int portID);
		/// <summary>
		/// Overload of GetDialingRule that narrows the agent to a board ID and a port ID.
		/// GetActiveCustomDRDtByAgent takes the same three keys.
		/// </summary>
		DialingRule GetDialingRule(int agentID, string boardID, int portID);
        List<FaxAgentGroup> GetFaxAgentGroup(int agentID);
    }
}
