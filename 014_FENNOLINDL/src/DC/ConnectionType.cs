/*
 * Enumerates four connection kinds: SQL Server, Oracle, Access and text.
 */
namespace FENNOLIN.DL.DC
{
    public enum ConnectionType
    {
        SQLSERVER,
        ORACLE,
        ACCESS,
        TEXT
    }
}
