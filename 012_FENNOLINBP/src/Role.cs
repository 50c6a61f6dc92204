namespace FENNOLIN.BP
{
    /// <summary>
    /// Role levels as the managers and retrievals name them. The values are the role IDs of
    /// FENNOLIN.Entity.Types.Role (1 system admin, 2 domain admin, 4 standard user); a lower value
    /// has the wider rights.
    /// </summary>
    internal enum Role
    {
        SuperAdmin = 1,
        Admin = 1,
        TenantAdmin = 2,
        Postmaster = 2,
        RegUser = 4
    }
}
