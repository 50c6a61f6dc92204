namespace FENNOLIN.BP
{
    /// <summary>
    /// Error codes of the admin directory calls; the values are those of ErrorCodeRef.
    /// </summary>
    internal enum DirAPIError
    {
        InvalidAdminRole = Helper.ErrorCodeRef.InvalidAdmin,
        InvalidAdminPostmasterRole = Helper.ErrorCodeRef.InvalidAdmin,
        CreateDIDNumber = Helper.ErrorCodeRef.DIDNumCr,
        EditDIDNumber = Helper.ErrorCodeRef.DIDNumUp,
        DeleteDIDNumber = Helper.ErrorCodeRef.DIDNumDel,
        CreateDirSync = Helper.ErrorCodeRef.DirSyncCr,
        EditDirSync = Helper.ErrorCodeRef.DirSyncUp,
        DeleteDirSync = Helper.ErrorCodeRef.DirSyncDel,
        TestSyncAuthentication = Helper.ErrorCodeRef.DirSyncTest,
        ReadDirSync = Helper.ErrorCodeRef.DirSyncRead
    }
}
