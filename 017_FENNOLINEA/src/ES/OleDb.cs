/*
 * Runs an OLE DB query with every filter entry passed as a named string parameter. The constructor
 * stores the connection string, query and filters; ReadDataSource hands them unchanged to
 * DbUtil.ReadData with the caller's structure table, and TestConnection records the failure
 * message in ErrorInfo.
 */
using System;
using System.Collections.Specialized;
using System.Data;

using FENNOLIN.DL.DC;
using FENNOLIN.DL.IF;

namespace FENNOLIN.EA.ES
{
    public class OleDb : ExtSource
    {
        #region Properties

        public string ErrorInfo
        {
            get { return _ErrorInfo; }
        }

        #endregion Properties

        #region Local Vars
        private string _ConnectionString = string.Empty;
        private NameValueCollection _Filters = new NameValueCollection();
        private string _ErrorInfo = string.Empty;
        #endregion Local Vars
        
        public OleDb(string connectionString, string query, NameValueCollection filters)
        {
            this._ConnectionString = connectionString;
            this._Query = query;
            this._Filters = filters;
        }

        public override DataTable ReadDataSource(DataTable dtStructure)
        {
            DataTable rptDataSource = new DataTable();

            try
            {
                var parameters = new DataParameterCollection();
                if (this._Filters.Count > 0)
                {
                    // The query text is not rewritten here; one parameter per filter entry is
                    // added in the collection's order, named by its key and sent as a string of
                    // size 255.
                    for (int i = 0; i < this._Filters.Count; i++)
                    {
                        parameters.Add(new InputDataParameter(this._Filters.GetKey(i), this._Filters.Get(i), System.Data.DbType.String, 255));
                    }
                }
                rptDataSource = DbUtil.ReadData(DataProvider.OLEDB, _ConnectionString, _Query, parameters, dtStructure);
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
                FENNOLIN.DL.DC.DbUtil.TestConnection(DataProvider.OLEDB, this._ConnectionString);
            }
            catch (Exception e)
            {
                // The message stays until the next failure replaces it; a successful probe does
                // not clear it.
                _ErrorInfo = e.Message;
                result = false;
            }

            return result;
        }
    }
}
