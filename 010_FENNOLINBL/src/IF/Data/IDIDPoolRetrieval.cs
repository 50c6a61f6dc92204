/*
 * Declares DID pool reads. GetDIDPoolSettings takes a settings object and returns a string. A fax
 * number is found by pool ID and assignee together.
 */
using FENNOLIN.Entity.Cfg;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data {
    public interface IDIDPoolRetrieval {
		DIDPool GetDIDPoolByID(long didNumberID);
		string GetDIDPoolSettings(DIDPoolSettings obj);
		IEnumerable<object> GetAssigneesByDIDPool(long didPoolId);
		FaxNumber GetFaxNumberByDIDPoolID_AndAssignee(long didPoolId, long assignee);
	}
}
