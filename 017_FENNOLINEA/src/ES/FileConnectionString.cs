using FENNOLIN.DL.DC;
using FENNOLIN.DL.IF;

namespace FENNOLIN.EA.ES
{
    /// <summary>
    /// The connection of a file data source, built from the provider, the kind of source and its
    /// path: a folder of text files read through the ODBC text driver (ExtendedProperties lists
    /// the file extensions it reads), or an Access file through OLE DB (Jet) or ODBC.
    /// </summary>
    public class FileConnectionString : DbConnectionString
    {
        private readonly ConnectionType _ConnectionType;
        private readonly string _Path;
        private string _ExtendedProperties = string.Empty;

        public FileConnectionString(DataProvider provider, ConnectionType connectionType, string path)
            : base(false)
        {
            ProviderType = provider;
            _ConnectionType = connectionType;
            _Path = path;
            ConnectionString = BuildConnectionString();
        }

        public string ExtendedProperties
        {
            get { return _ExtendedProperties; }
            set { _ExtendedProperties = value; ConnectionString = BuildConnectionString(); }
        }

        private string BuildConnectionString()
        {
            if (_ConnectionType == ConnectionType.TEXT)
                return string.Format("Driver={{Microsoft Text Driver (*.txt; *.csv)}};Dbq={0};Extensions={1};", _Path, _ExtendedProperties);
            if (ProviderType == DataProvider.OLEDB)
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", _Path);
            return string.Format("Driver={{Microsoft Access Driver (*.mdb)}};Dbq={0};", _Path);
        }
    }
}
