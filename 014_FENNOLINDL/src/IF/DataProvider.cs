/*
 * Four data providers with explicit values 0 to 3.
 */
namespace FENNOLIN.DL.IF
{
	public enum DataProvider
	{
		SQLSERVER = 0,
		ORACLE = 1,
		OLEDB = 2,
		ODBC = 3
	};
}
