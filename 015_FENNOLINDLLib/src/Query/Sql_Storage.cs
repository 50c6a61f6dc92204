/*
 * Static SQL text for storage locations. The list query omits login details, while both
 * single-storage queries return xLoginPwd already decrypted by dbo.fxfn_Decrypt.
 */
namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Storage
    {
        public static string Sql_Get_StorageList
        {
            get
            {
                return @"SELECT xStorageID
                          ,xCrDate 
                          ,xName 
                          ,xLabel 
                          ,xAddrRootPath 
                          ,xAddrMaskPath 
                          ,xDesc 
                          ,xIsEditable
                          ,xIsSystem 
						  ,xIsEncrypted 
                  FROM dbo.fxtb_Storage WITH (NOLOCK) 
                  ORDER BY xStorageID;";
            }
        }

        /// <summary>
        /// Adds login name, the decrypted password and the mask path from dbo.fxfn_Storage_Mask_get
        /// with -1 as its second argument.
        /// </summary>
        public static string Sql_Get_Storage_ByID
        {
            get
            {
				return @"SELECT xStorageID
										,xCrDate 
										,xName 
										,xLabel 
										,xAddrRootPath 
										,xAddrMaskPath 
										,xDesc 
										,xIsEditable 
										,xIsSystem 
										,xLoginName, xIsEncrypted
										,dbo.fxfn_Decrypt(xLoginPwd) AS xLoginPwd 
										,dbo.fxfn_Storage_Mask_get(xStorageID,-1) AS xMaskPath 
								FROM dbo.fxtb_Storage WITH (NOLOCK) 
								WHERE xStorageID = @xParam;";
            }
        }

        /// <summary>
        /// Reads from the table-valued dbo.fxfn_Storage_get, which needs all three parameters
        /// bound.
        /// </summary>
        public static string Sql_Get_Storage
        {
            get
            {
                return @"SELECT xStorageID, xFullPath, xMaskPath, xLoginName, xIsEncrypted, dbo.fxfn_Decrypt(xLoginPwd) AS xLoginPwd 
									FROM dbo.fxfn_Storage_get(@xParam, @xParam1, @xParam2);";
            }
        }
    }
}
