#region NAMESPACES


#endregion

namespace FENNOLIN.EA.LDAP
{
    /// <summary>
    /// Numbers are explicit and skip 2; keep existing values unchanged.
    /// </summary>
    public enum DirectoryHeader
    {
        AD = 1, //Active Directory
        LN = 3, //Lotus Notes
        OPEN = 4 //Open Directory
    }

    public enum ADProvider
    {
        LDAP = 1
    }
}
