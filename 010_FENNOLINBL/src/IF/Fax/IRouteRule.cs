/*
 * Declares writes for inbound routes, outbound routes and outbound route attempts. CreateInbound
 * returns an int ID, while CreateOutbound returns nothing.
 */
using FENNOLIN.Entity.Fax;

namespace FENNOLIN.BL.IF.Fax
{
    public interface IRouteRule
    {
        #region Inbound
        int CreateInbound(IBRoute obj);
        void UpdateInbound(IBRoute obj);
        void DeleteInbound(int routeID);

        /// <summary>
        /// Sets activation by destination expression and destination type, not by route ID.
        /// </summary>
        void UpdateInboundStatus(long destExpr, int destTypeID, bool isActive);
        #endregion
        #region Outbound
        void CreateOutbound(OBRoute obj);
        void UpdateOutbound(OBRoute obj);
        void DeleteOutbound(int routeID);
        #endregion
        #region Outbound Option
        void CreateOutboundAttempt(OBRouteAttempt obj);
        void DeleteOutboundAttempt(int attemptID);
        void UpdateOutboundAttempt(OBRouteAttempt obj);
        /// <summary>
        /// Attempts are reordered by swapping with a move command.
        /// </summary>
        void SwapOutboundAttempt(int attemptID, int moveCmd);
        #endregion
    }
}
