/*
 * Dial rule sources: agent or domain alone, or both in either order.
 */
namespace FENNOLIN.BP {

    internal enum DialRule {
        none,
        agent,
        domain,
        agentthendomain,
        domainthenagent
    }
}
