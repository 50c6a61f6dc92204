/*
 * Condition kinds with None as 0, so an unset field reads as None.
 */
namespace FENNOLIN.Entity.Types
{
    public enum ConditionType
    {
        None = 0,
        BarCode = 1,
        FaxPortNo = 2,
        RoutingDigits = 3,
        RemoteCallerID = 4,
        RemoteCSID = 5,
        ServerName = 6
    }
}
