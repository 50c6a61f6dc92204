/*
 * Declares a data access contract that runs a command, given by type and text and optionally
 * parameters, and returns the results as sequences of reference-type objects, synchronously or
 * asynchronously.
 */
using FENNOLIN.DL.DC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace WelsaRix.Report.Api.Model.Context
{
    public interface IDataConnector
    {
        IEnumerable<T> Query<T>(CommandType cmdType, String cmdText)
            where T : class;
        IEnumerable<T> Query<T>(CommandType cmdType, String cmdText, DataParameterCollection dataParams, bool allowEntry = false)
            where T : class;
        /// <summary>
        /// Unlike the synchronous overload with parameters, this one has no allowEntry flag.
        /// </summary>
        Task<IEnumerable<T>> QueryAsync<T>(CommandType cmdType, String cmdText, DataParameterCollection dataParams)
            where T : class;
    }
}
