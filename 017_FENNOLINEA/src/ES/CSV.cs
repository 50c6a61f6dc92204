/*
 * Loads a delimited text file into a DataTable by parsing it directly, with every column held as a
 * string. The constructor keeps the path, the header flag and a format string. ReadDataSource
 * calls ReadCsvFormat, which turns the format into one delimiter, takes the column count from the
 * first line and copies each later line into a row by position. ConnectionString and
 * TestConnection instead point the ODBC text driver at the file's folder, and WriteSchema writes a
 * schema.ini beside the file with the same format and header setting.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

using FENNOLIN.DL.DC;
using FENNOLIN.DL.IF;
using FENNOLIN.Network.IO;
using NotVisualBasic.FileIO;

namespace FENNOLIN.EA.ES
{
    /// <summary>
    /// Comma delimited flat-file as a DataSource
    /// </summary>
    public class CSV : ExtSource
    {
        #region Properties

        public DbConnectionString ConnectionString
        {
            get
            {
                // The driver connects to the folder, not the file; the file is picked only by the
                // name used as the table in _Query.
                FileConnectionString connStr = new FileConnectionString(DataProvider.ODBC, ConnectionType.TEXT, Path.GetDirectoryName(_FilePath));
                connStr.ExtendedProperties = string.Format("asc,csv,tab,txt");

                return connStr;
            }

        }

        #endregion Properties

        #region Local Vars

        /// <summary>
        /// Either a format name or a delimiter; ReadCsvFormat and WriteSchema each map it in their
        /// own way.
        /// </summary>
        private readonly string _Format = "Delimited";
        protected readonly bool _WithHeaders = false;

        #endregion Local Vars

        public CSV(string filePath, bool hasHeader, string format)
        {
            _FilePath = filePath;
            _Format = format;
            _WithHeaders = hasHeader;
            // The bare file name serves as the table name, so data\in.csv gives SELECT * FROM
            // [in.csv]; the query keeps this name even if FilePath is changed later.
            _Query = String.Format("SELECT * FROM [{0}]", Path.GetFileName(_FilePath));
        }

        #region Methods

        public override DataTable ReadDataSource(DataTable dtStructure)
        {
            DataTable rptDataSource = new DataTable();

            try
            {
                rptDataSource = ReadCsvFormat();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rptDataSource;
        }

        /// <summary>
        /// Reads the file directly with CsvTextFieldParser. Known format names map to tab or comma;
        /// Delimited(x) uses x, and any other format value is used as the delimiter itself.
        /// </summary>
        public DataTable ReadCsvFormat()
        {
            DataTable dt = new DataTable();
            string[] headers = new string[0];
            string delimiter = string.Empty;
            // Examples: TabDelimited gives a tab and CSVDelimited a comma (exact, case-sensitive
            // match); Delimited(;) or delimited(;) gives a semicolon; plain Delimited in any case
            // gives a comma; any other value, such as |, is used untrimmed as the delimiter.
            switch (_Format)
            {
                case "TabDelimited":
                    delimiter = "\t";
                    break;
                case "CSVDelimited":
                    delimiter = ",";
                    break;
                default:
                    string fmt = this._Format.Trim();
                    // The delimiter is everything between the first ( and the last ), so it can be
                    // longer than one character.
                    int open = fmt.IndexOf('(');
                    int close = fmt.LastIndexOf(')');
                    if (fmt.ToUpperInvariant().StartsWith("DELIMITED") && open >= 0 && close > open)
                        delimiter = fmt.Substring(open + 1, close - open - 1);
                    else if (fmt.Equals("Delimited", StringComparison.OrdinalIgnoreCase))
                        delimiter = ",";
                    else
                        delimiter = this._Format;
                    break;
            }
            using (CsvTextFieldParser parser = new CsvTextFieldParser(_FilePath))
            {
                parser.Delimiters = new string[] { delimiter };
                // An empty file gives a table with no columns and no rows.
                if (!parser.EndOfData)
                {
                    // The first line is kept as a data row unless _WithHeaders is true.
                    // Empty header cells, and cells that repeat a name, add an unnamed column.
                    headers = parser.ReadFields();
                    foreach (string colHeader in headers)
                    {
                        if (!string.IsNullOrEmpty(colHeader) && !dt.Columns.Contains(colHeader))
                        {
                            dt.Columns.Add(colHeader);
                        }
                        else
                        {
                            dt.Columns.Add();
                        }
                    }
                    // The first line fixes the column count; rows read later are filled only up to
                    // that count, so extra trailing fields are dropped.
                    if (!_WithHeaders)
                    {
                        DataRow dr = dt.NewRow();
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // Values are copied by position.
                            dr[i] = headers[i];
                        }
                        dt.Rows.Add(dr);
                    }
                }
                // Runs for every remaining line whether or not the first line was taken as
                // headers.
                while (!parser.EndOfData)
                {
                    DataRow dr = dt.NewRow();
                    string[] fields = parser.ReadFields();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        dr[i] = fields[i];
                    }
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        public override bool TestConnection()
        {
            bool result = true;
            try
            {
                FENNOLIN.DL.DC.DbUtil.TestConnection(this.ConnectionString);
            }
            catch (System.Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes schema.ini in the file's folder with a section named after the file, the format,
        /// ColNameHeader, MaxScanRows=0 and CharacterSet=ANSI, throws if the write fails, and
        /// returns the path written.
        /// </summary>
        private string WriteSchema()
        {
            StringBuilder schema = new StringBuilder();
            schema.AppendFormat("[{0}]", Path.GetFileName(_FilePath));
            schema.AppendLine();
            // A format that contains DELIMITED in any case after trimming is written as is;
            // anything else is wrapped, so | becomes Delimited(|) while TabDelimited stays
            // TabDelimited.
            schema.AppendFormat("Format={0}", _Format.Trim().ToUpperInvariant().Contains("DELIMITED") ? _Format : string.Format("Delimited({0})", _Format));
            schema.AppendLine();
            // bool.ToString writes True or False.
            schema.AppendFormat("ColNameHeader={0}", _WithHeaders.ToString());
            schema.AppendLine();
            schema.AppendLine("MaxScanRows=0");
            schema.Append("CharacterSet=ANSI");
            // The path is joined with a backslash, so it follows Windows path form.
            string schemaFile = string.Format("{0}\\schema.ini", Path.GetDirectoryName(_FilePath));
            using (FileManager file = new FileManager())
            {
                int bytes = 0;
                if (!file.WriteFile(schemaFile, schema.ToString(), out bytes))
                {
                    throw new Exception("Failed to write schema file!");
                }
            }
            return schemaFile;
        }
        #endregion Methods
    }
}
