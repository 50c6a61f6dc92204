/*
 * Message direction: None is 0, Outbound 1 and Inbound 2.
 */
namespace FENNOLIN.BP {

    public enum MsgType {
        None,
        Outbound,
        Inbound
    }
}
