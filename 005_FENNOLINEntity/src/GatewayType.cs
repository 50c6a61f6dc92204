/*
 * Gateway kinds, with Smtp as 1 and FileGateway as 2. The number 0 has no name.
 */
namespace FENNOLIN.Entity
{
    public enum GatewayType
    {
        Smtp = 1,
        FileGateway = 2,
    }
}
