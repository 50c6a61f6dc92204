/*
 * Holds one SQL text that reads the external authentication and synchronisation profile of the
 * domain bound to @xParam.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Ext_Profile
    {
        public static string Sql_Get_ExtProfile_ByID
        {
            get
            {
                // The stored xExtAuthPwd column is not returned as is: it passes through
                // dbo.fxfn_Decrypt and comes back only under the alias ExtAuthPwdX, so readers
                // must use that name. No TOP is applied, so every profile row of the domain is
                // returned.
                return @"SELECT dep.xDomainID 
                    ,dep.xIsExtAuthOn 
                    ,dep.xExtAuthServer
                    ,dep.xExtAuthDomain
                    ,dep.xExtAuthUserName
                    ,dbo.fxfn_Decrypt(dep.xExtAuthPwd) AS ExtAuthPwdX
                    ,dep.xExtAuthType
                    ,dep.xExtAuthProvider
                    ,dep.xExtAuthOrgUnit
                    ,dep.xExtAuthSecGroup 
                    ,dep.xExtAuthFilter 
                    ,dep.xSyncMode
                    ,dep.xSyncType
                    ,dep.xIsAutoSyncActive 
                    ,dep.xIsIncludeSubDomain 
                    ,dep.xDefaultUserPwd
                    ,dep.xDefaultPreferAddrTypeID
                    ,dep.xIntervalType 
                    ,dep.xIntervalValue 
                    ,dep.xAutoSyncLastDate 
                    ,dep.xAutoSyncNextDate 
                    ,dep.xCustomAttr
                    ,dep.xPriority
                    ,dep.xPrefixAppend
                    ,dep.xMaxLength
                    ,dep.xDelUserHandle
                    ,dep.xDelDomainHandle
                    ,dep.xExistUserIBRHandle
                    ,dep.xNewUserIBRHandle
                    ,dep.xUserNameFormat
										,dep.xExchangeServer
										,dep.xExchangeVersion
										,dep.xFbaEnable
                FROM dbo.fxtb_Domains_ExtAuth_Profiles dep WITH (NOLOCK) 
                WHERE dep.xDomainID = @xParam;";
            }
        }
    }
}
