/*
 * Shapes an uploaded user or contact import into a table whose columns follow a default header,
 * and stores the upload. ReadImportData builds the target columns, maps each one to a source
 * column name or position, lets a custom header override that mapping, then copies every source
 * row. The save methods write the bytes to a temp file named from a UTC timestamp. SaveImportFile
 * then moves that file into the owner's document store under Import\<type>.
 */
namespace FENNOLIN.BP.Helper {
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Configuration;
    using System.Data;
    using FENNOLIN.Entity.Doc;
    using FENNOLIN.Entity.Uti;
    using FENNOLIN.Network.IO;
    using FENNOLIN.DL.DC;

    internal static class Importer {
        #region Import Utility

        public static DataTable ReadImportData(ImportInfo importInfo, DataTable dataSource) {
            DataTable dtReturn = new DataTable();
            // The key is DefaultHeaderUserImport or DefaultHeaderContactImport, and its value is a
            // header file path. A missing or blank value falls back to the bundled control file.
            string defHeaderKey = string.Format("DefaultHeader{0}Import", importInfo.ImportType == ImportTypes.User ? "User" : "Contact");
            string defHeader = string.Empty;
            AppServer app = new AppServer();
            if (ConfigurationManager.AppSettings[defHeaderKey] != null) {
                defHeader = ConfigurationManager.AppSettings[defHeaderKey].ToString().Trim();
            }
            if (string.IsNullOrWhiteSpace(defHeader)) {
                defHeader = importInfo.ImportType == ImportTypes.User ? 
                    app.MapPath("Common/ControlFile/DefaultImportUserHeader.txt", true) : 
                    app.MapPath("Common/ControlFile/DefaultImportContactHeader.txt", true);
            }
            string[] defaultHeader = ReadHeadersIntoList(defHeader);
            string[] customHeader = importInfo.UseDefaultHeader ? null : ReadHeadersIntoList(importInfo.CustomHeader);
            NameValueCollection defaultHeaderMapping = new NameValueCollection();
            for (int i = 0; i < defaultHeader.Length; i++) {
                // FileType 1 is CSV, as SaveImportToTemp shows. Without a header row, the mapping
                // value is the column's position, e.g. the third default column maps to "2".
                // Otherwise the value is the column's own lower-cased name.
                if (importInfo.FileType == 1 && !importInfo.HasHeader) {
                    defaultHeaderMapping.Add(defaultHeader[i].Trim().ToLower(), i.ToString());
                } else {
                    defaultHeaderMapping.Add(defaultHeader[i].Trim().ToLower(), defaultHeader[i].Trim().ToLower());
                }
                DataColumn dc = new DataColumn {
                    AllowDBNull = true,
                    ColumnName = defaultHeader[i].Trim(),
                };
                dtReturn.Columns.Add(dc);
            }
            // Bookkeeping columns come after the data columns, so those keep their positions.
            // RouteString exists only for user imports.
            dtReturn.Columns.Add("Imported", typeof(bool));
            dtReturn.Columns.Add("ErrorInfo");
            dtReturn.Columns.Add("PreferAddress");
            if (importInfo.ImportType == ImportTypes.User)
                dtReturn.Columns.Add("RouteString");
            if (!importInfo.UseDefaultHeader) {
                // A custom header replaces the defaults, so default columns it omits come out
                // empty. An entry is "target=source" or a bare name; e.g. "email=E-Mail,name" maps
                // email to "E-Mail" and name to "name", or to "0" and "1" for a headerless CSV.
                // Keys compare case-insensitively, and a name absent from the default header is
                // added as a new key.
                foreach (string key in defaultHeaderMapping.AllKeys) {
                    defaultHeaderMapping[key] = string.Empty;
                }
                for (int i = 0; i < customHeader.Length; i++) {
                    if (customHeader[i].Contains("=")) {
                        string[] leftRight = customHeader[i].Trim().Split('=');
                        defaultHeaderMapping[leftRight[0].Trim().ToLower()] = (importInfo.FileType == 1 && !importInfo.HasHeader) ? i.ToString() : leftRight[1].Trim();
                    } else {
                        defaultHeaderMapping[customHeader[i].Trim().ToLower()] = importInfo.FileType == 1 && !importInfo.HasHeader ? i.ToString() : customHeader[i].Trim().ToLower();
                    }
                }
            }
            foreach (DataRow row in dataSource.Rows) {
                DataRow newRow = dtReturn.NewRow();
                // A CSV with a header row or an Access table is read from the source column named by
                // each mapping value. A CSV without one is read by position, and source column i goes
                // to the column of its own name (the caller names its columns after the default
                // header). Empty mappings yield an empty string.
                for (int i = 0; i < defaultHeaderMapping.Count; i++) {
                    if (string.IsNullOrWhiteSpace(defaultHeaderMapping[i].Trim())) {
                        newRow[defaultHeaderMapping.GetKey(i).Trim()] = string.Empty;
                    } else {
                        // A missing source column, an unparsable position or an unknown target
                        // throws here. That field is left DBNull, and the row is still added.
                        try {
                            // In positional mode the target is the source table's i-th column
                            // name, so the caller's source columns must line up with the mapping
                            // order.
                            newRow[(importInfo.FileType == 1 && importInfo.HasHeader) || importInfo.FileType == 2 ? defaultHeaderMapping.GetKey(i).Trim() : dataSource.Columns[i].ColumnName] =
                            (importInfo.FileType == 1 && importInfo.HasHeader) || importInfo.FileType == 2 ?
                            row[defaultHeaderMapping[i].Trim()].ToString() :
                            row[int.Parse(defaultHeaderMapping[i].Trim())].ToString();
                        } catch (Exception) {
                            // Do nothing so continue to the next field
                        }
                    }
                }
                dtReturn.Rows.Add(newRow);
            }
            return dtReturn;
        }

        public static string SaveImportToTemp(ImportInfo importInfo) {
            // The extension is .csv for FileType 1 and .mdb otherwise. Two uploads within the same
            // second get the same name.
            string tempPath = new AppServer().MapTempPath(string.Format("{0}.{1}", DateTime.UtcNow.ToString("yyyyMMddHHmmss"), importInfo.FileType == 1 ? "csv" : "mdb"));
            FileManager fm = new FileManager {};
            if (!fm.DropFile(tempPath, importInfo.ImportFileBytes))
                throw new Exception("Error dropping import file!");
            return tempPath;
        }

        public static string SaveCSVImportToTemp(byte[] bytes) {
            string tempPath = new AppServer().MapTempPath(string.Format("{0}.csv", DateTime.UtcNow.ToString("yyyyMMddHHmmss")));
            FileManager fm = new FileManager {};
            if (!fm.DropFile(tempPath, bytes))
                throw new Exception("Error dropping import file!");
            return tempPath;
        }

        public static void SaveImportFile(ImportInfo importInfo, string tempPath, DbConnectionString connStr) {
            // User imports go to the domain's document store and contact imports to the user's.
            // The cast requires the object's runtime type to match its ImportType.
            DocStore ds = UserHelper.GetUserDocStore(importInfo.ImportType == ImportTypes.User ? ((ImportUser)importInfo).DomainID : ((ImportContact)importInfo).UserID, StorageType.DOCUMENTS, connStr);
            // A backslash is inserted only when the folder path lacks one, giving e.g.
            // D:\Docs\Import\Contact.
            string destinationPath = string.Format("{0}{1}Import\\{2}", ds.FolderPath, ds.FolderPath.Trim().EndsWith("\\") ? "" : "\\", importInfo.ImportType.ToString());
            FileManager fileMgr = new FileManager(ds.LoginName, ds.LoginPwd) { };
            string destFile = string.Format("{0}\\{1}", destinationPath.Trim(), Path.GetFileName(tempPath));
            fileMgr.MoveFile(tempPath, destFile);
            // For CSV imports, the .ini file with the temp file's base name is moved along with
            // it.
            if (importInfo.FileType == 1) {
                string destIniFile = Path.ChangeExtension(destFile, ".ini");
                string srcIniFile = Path.ChangeExtension(tempPath, ".ini");
                fileMgr.MoveFile(srcIniFile, destIniFile);
            }
        }

        /// <summary>
        /// Reads only the first line and splits it on commas or semicolons, dropping empty entries,
        /// so "a,,b;c" yields a, b, c.
        /// </summary>
        private static string[] ReadHeadersIntoList(byte[] bytesArray) {
            string[] header = null;
            using (StreamReader sReader = new StreamReader(new MemoryStream(bytesArray))) {
                header = sReader.ReadLine().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return header;
        }

        private static string[] ReadHeadersIntoList(string path) {
            string[] header = null;
            using (StreamReader sReader = new StreamReader(path)) {
                header = sReader.ReadLine().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return header;
        }
        #endregion
    }
}
