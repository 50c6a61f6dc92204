/*
 * Declares read-only queries on action and error logs: single records by ID, next and previous
 * records, and paged grids.
 */
using FENNOLIN.Entity.Log;
using System.Collections.Generic;
using System.Globalization;

namespace FENNOLIN.BL.IF.Data {
    public interface ILogRetrieval {
		ActionLog GetActionByID(long logID);
		ActionLog GetNextAction(long logID);
		ActionLog GetPrevAction(long logID);
		/// <summary>
		/// Dates arrive as strings together with a CultureInfo, and isError is an int, not a bool.
		/// The error grid takes only paging and sort.
		/// </summary>
		IEnumerable<object> GetActionGrid(int pageNum, int pageSize,
			string orderByField, string orderByType, string startDate, string endDate,
			string actionGrp, string actionTitle, string searchPriUser, string searchSecUser,
			int isError, out int count, CultureInfo ci, long domainID);
		ErrorLog GetErrorByID(long logID);
		ErrorLog GetNextError(long logID);
		ErrorLog GetPrevError(long logID);
		IEnumerable<object> GetErrorGrid(int pageNum, int pageSize,
				string orderByField, string orderByType, out int count);
	}
}
