/*
 * Gateway kinds start at 1, so the default value 0 names no member.
 */
namespace FENNOLIN.BP {

    public enum GatewayType {
        Smtp = 1,
        FileGateway = 2
    }
}
