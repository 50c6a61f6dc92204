using System.Collections.Generic;

namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// The inbound route rules an SDK search found.
    /// </summary>
    public class Rules
    {
        public List<IBRouteRule> IBRouteRules { get; set; } = new List<IBRouteRule>();
    }

    /// <summary>
    /// One inbound route rule as the SDK reports it.
    /// </summary>
    public class IBRouteRule
    {
        public int RouteID { get; set; }
        public int Priority { get; set; }
        public bool IsActive { get; set; }
        public bool IsLoopBack { get; set; }
        public bool IsTimeBasedRouting { get; set; }
        public string RouteByString { get; set; } = string.Empty;
        public string ForwardAddress { get; set; } = string.Empty;
    }
}
