/*
 * Supplies SQL texts for the newest row of dbo.fxtb_System_Ser by install date, the type, status
 * and code of every license row except type 'LIC.PORT', and the version number stored under one
 * fixed version name.
 */
using System.Linq;
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_System
    {
        public static string Sql_Get_System_Serial
        {
            get
            {
                return @"SELECT TOP(1)*FROM dbo.fxtb_System_Ser ss ORDER BY ss.xInstallDate DESC";
            }
        }

		public static string Sql_Get_ModuleStatus_List
		{
			get
			{
				return @"SELECT xLicType,xLicStatus,xLicCode
              FROM dbo.fxtb_System_Lic WITH (NOLOCK) 
              WHERE xLicType NOT IN ('LIC.PORT');";
			}
		}

		public static string Sql_Get_DbVersion
		{
			get
			{
				return "select xversionno from dbo.fxtb_system_ver where xversionname = N'FXCEV5_db_PATCH';";
			}
		}
	}
}
