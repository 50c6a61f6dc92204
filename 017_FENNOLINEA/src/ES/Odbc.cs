/*
 * Runs an ODBC query whose filter placeholders are turned into positional parameters. The
 * constructor takes a connection string, query text and a NameValueCollection mapping placeholder
 * text to values. ReadDataSource rewrites the query once, then passes it with the parameters and
 * the caller's structure table to DbUtil.ReadData, and TestConnection keeps the latest failure
 * message in ErrorInfo.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Text;

using FENNOLIN.DL.DC;
using FENNOLIN.DL.IF;

namespace FENNOLIN.EA.ES
{
    public class Odbc : ExtSource
    {
        #region Properties

        public string ErrorInfo
        {
            get { return _ErrorInfo; }
        }

        #endregion Properties

        #region Local Vars
        private readonly string _ConnectionString = string.Empty;
        private readonly NameValueCollection _Filters = new NameValueCollection();
        private string _ErrorInfo = string.Empty;
        #endregion Local Vars
        
        public Odbc(string connectionString, string query, NameValueCollection filters)
        {
            _ConnectionString = connectionString;
            _Query = query;
            _Filters = filters;
        }

        /// <summary>
        /// Each filter key found in the query text is replaced by a positional "?". Parameters are
        /// added in the order the keys occur in the query, which ODBC binds by position.
        /// </summary>
        public override DataTable ReadDataSource(DataTable dtStructure)
        {
            // dtStructure must not be null, because Clone is called before the try block.
            DataTable rptDataSource = dtStructure.Clone();

            try
            {
                var parameters = new DataParameterCollection();
                // With no filters the query is sent unchanged with an empty parameter collection.
                if (_Filters.Count > 0)
                {
                    var sb = new StringBuilder();
                    int pos = 0;
                    int count = 0;
                    // Scans left to right; at each position the longest key matching there wins,
                    // so with keys :id and :id2 the text :id2 becomes one ? bound to the :id2
                    // value. Matching is ordinal and case-sensitive, keys are trimmed, keys that
                    // are empty after trimming never match, and a key used twice yields two
                    // parameters.
                    while (pos < _Query.Length)
                    {
                        int best = -1;
                        int bestLen = 0;
                        for (int i = 0; i < _Filters.Count; i++)
                        {
                            string key = _Filters.GetKey(i).Trim();
                            if (key.Length > bestLen && string.CompareOrdinal(_Query, pos, key, 0, key.Length) == 0)
                            {
                                best = i;
                                bestLen = key.Length;
                            }
                        }
                        if (best < 0)
                        {
                            sb.Append(_Query[pos]);
                            pos++;
                            continue;
                        }
                        count++;
                        string parameterName = string.Format("@p{0}", count);
                        // Every value is bound as a string with size 255, whatever the column
                        // type.
                        parameters.Add(new InputDataParameter(parameterName, _Filters.Get(best), System.Data.DbType.String, 255));
                        sb.Append('?');
                        pos += bestLen;
                    }
                    // _Query is overwritten with the rewritten text, so a second call on the same
                    // object finds no keys left and sends no parameters.
                    _Query = sb.ToString();
                }
                rptDataSource = DbUtil.ReadData(DataProvider.ODBC, _ConnectionString, _Query, parameters, dtStructure);
            }
            catch (Exception e)
            {
                throw e;
            }
            return rptDataSource;

        }

        public override bool TestConnection()
        {
            bool result = true;
            try
            {
                FENNOLIN.DL.DC.DbUtil.TestConnection(DataProvider.ODBC, _ConnectionString);
            }
            catch (Exception e)
            {
                // ErrorInfo keeps the message of the latest failed probe; a later success does not
                // clear it.
                _ErrorInfo = e.Message;
                result = false;
            }

            return result;
        }
    }
}
