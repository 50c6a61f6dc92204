/*
 * Reads every row of one table in an Access database file through OLE DB. The constructor stores
 * the path and a SELECT * query on the table name; ReadDataSource sends that query with no
 * parameters, and TestConnection returns false when the probe throws.
 */
using System;
using System.Data;
using System.IO;

using FENNOLIN.DL.DC;
using FENNOLIN.DL.IF;

namespace FENNOLIN.EA.ES

{
    /// <summary>
    /// Microsoft Access file as a DataSource
    /// </summary>
    public class Access : ExtSource
    {
        #region Properties

        public DbConnectionString ConnectionString
        {
            get
            {
                // A new connection string is built from _FilePath on each access, so a path set
                // later through FilePath is used by the next read or test.
                return new FileConnectionString(DataProvider.OLEDB, ConnectionType.ACCESS, _FilePath);
            }
        }

        #endregion Properties

        #region Local Vars

        private readonly string _TableName = string.Empty;

        #endregion Local Vars

        public Access(string filePath, string tableName)
        {
            _FilePath = filePath;
            _TableName = tableName;
            // Doubling each ] keeps the name inside one bracketed identifier, so a]b gives [a]]b];
            // a null name gives [].
            _Query = String.Format("SELECT * FROM [{0}]", (_TableName ?? string.Empty).Replace("]", "]]"));
        }

        public override System.Data.DataTable ReadDataSource(System.Data.DataTable dtStructure)
        {
            DataTable rptDataSource = new DataTable();

            try
            {
                rptDataSource = DbUtil.ReadData(ConnectionString, _Query, new DataParameterCollection());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rptDataSource;
        }

        public override bool TestConnection()
        {
            bool result = true;
            try
            {
                FENNOLIN.DL.DC.DbUtil.TestConnection(this.ConnectionString);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
