/*
 * Runs the admin bulk import of users as MediatR requests and handlers. UploadHandler saves an
 * uploaded CSV or Access file to a temp path and reads it through OLE DB. It returns the column
 * names, the whole table as JSON and a bracketed text copy of the rows. The client maps file
 * columns to user fields and sends ImportUserQuery back; its handler rebuilds a table in that
 * mapping's order and passes it, with the chosen defaults, to IAdminManager.ImportUser.
 * LoadQueryHandler and ImportUserDefaultHandler supply the form's starting values, and the shared
 * helpers are private instance methods of the stateless outer class.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Entity.Xml;
using FENNOLIN;
using FENNOLIN.Network.IO;
using FENNOLIN.SL.API.Common;
using FENNOLIN.SL.Context;
using Newtonsoft.Json;
using NotVisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

using static FENNOLIN.SL.Extension.ConversionUtils;
using static FENNOLIN.SL.Extension.Localize;


namespace FENNOLIN.SL.Admin.Utilities
{
    using Common = WelsaRix.Web.Localization.Global.Common;
    /// <summary>
    /// Holds no fields of its own, so nested handlers create a fresh instance only to reach its
    /// private helpers, which nested types may call.
    /// </summary>
    public class ImportUsers
    {
          #region Load


        public class LoadQuery : MediatR.IRequest<LoadModel>
        {
            public String DomainID { get; set; }
        }

        public class LoadModel
        {
            /// <summary>
            /// Starts as PDF so the model still carries a format when the domain has no matching
            /// setting.
            /// </summary>
            public FormatFile DomainPreferFileFormat { get; set; } = FormatFile.PDF;
        }

        public class LoadQueryHandler : MediatR.IRequestHandler<LoadQuery, LoadModel>
        {
            private readonly IObjRetrieval _objRetrieval;

            public LoadQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<LoadModel> Handle(LoadQuery request, CancellationToken cancellationToken)
            {
                // Convert.ToInt64 turns a null DomainID into 0 and throws FormatException on
                // non-numeric text.
                var _domainId = Convert.ToInt64(request.DomainID);
                // The ConfigID is upper-cased with the invariant culture before comparing, so
                // "user.prefer.file.format" also matches; Find returns null when no setting
                // exists, which the next step turns into PDF.
                var domConfig = _objRetrieval.GetDomainConfigList(DomainConfigType.DomainSetting, _domainId).Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));

                LoadModel model = new LoadModel
                {
                    DomainPreferFileFormat = domConfig == null ? FormatFile.PDF : domConfig.ConfigValue.EnumFileFormat()
                };

                return model;
            }
        }



        #endregion

        #region Import User Default

        public class ImportUserDefaultQuery : MediatR.IRequest<ImportUserDefaultModel>
        {
            public String UserID { get; set; }
            public String DomainID { get; set; }
            public String FormColumnHeaderData { get; set; }
            public List<FormModel> HeaderList { get; set; }
            public String HeaderFormat { get; set; }
            public String FileSelected { get; set; }
            public String FileType { get; set; }
            public String HasHeader { get; set; }
            public String DelimiterFormat { get; set; }
            public String CustomDelimiter { get; set; }
            public String UserPassword { get; set; }
            public String UserRole { get; set; }
            public String FileAttachmentFormat { get; set; }
            public String AddressType { get; set; }
            public String ReceiveNotification { get; set; }
            public String SendNotification { get; set; }
            public String Authentication { get; set; }
            public String RouteField { get; set; }
            public String RoutePriority { get; set; }
            public String RoutePrefix { get; set; }
            public String RouteLength { get; set; }




        }

        public class FormModel
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Carries the starting values for the import form: the domain's default role and the list
        /// of address types, each with its selectable items.
        /// </summary>
        public class ImportUserDefaultModel : MediatR.IRequest
        {
            public int Total { get; set; }
            public UserConfigModel UserRole { get; set; }
            public UserConfigModel PreferAddressType { get; set; }

        }

        public class ImportUserDefaultHandler : MediatR.IRequestHandler<ImportUserDefaultQuery, ImportUserDefaultModel>
        {

            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public ImportUserDefaultHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<ImportUserDefaultModel> Handle(ImportUserDefaultQuery request, CancellationToken cancellationToken)
            {

                var userId = Convert.ToInt64(request.UserID);
                var domainId = Convert.ToInt64(request.DomainID);

                var pageData = _gridRetrieval.GetUserDt(domainId, "");

                ImportUserDefaultModel output = new ImportUserDefaultModel();

                // The result is indexed by position below, so the two requested types must stay in
                // this order: roles at ds[0], address types at ds[1].
                var ds = DataRetrieval.GetUserDataSources(userId, new List<RetrieveTypes> { RetrieveTypes.UserRole, RetrieveTypes.AddrType });

                var objClass = new Utilities.ImportUsers();
                var userRoleSource = UserRoleList(ds[0]).ConvertDataSourcesToXml();
                var addrTypeSource = AddrTypeList(ds[1]).ConvertDataSourcesToXml();

                // The domain default role is offered as a value with IsSet false, so the form
                // shows it as a default and not as an explicit user setting.
                UserConfig userRoleCnfg = new UserConfig();
                userRoleCnfg.ConfigValue = _objRetrieval.GetDefaultUserRole(domainId);
                userRoleCnfg.IsSet = false;

                output.UserRole = objClass.UserConfigData(userRoleCnfg, userRoleSource);
                // Address type has no configured default, so null is passed and UserConfigData
                // returns an empty Value with only the source items filled.
                output.PreferAddressType = objClass.UserConfigData(null, addrTypeSource);
                return output;
            }
        }

        #endregion Import User Default

        #region Import User

        /// <summary>
        /// Sent after an upload. It echoes back the file details returned by UploadHandler, plus a
        /// JSON list of header mappings and the default values applied to every imported user. Flag
        /// fields are the strings "true" or "false".
        /// </summary>
        public class ImportUserQuery : MediatR.IRequest<ImportUserModel>
        {
            public String UserID { get; set; }
            public String DomainID { get; set; }
            public String DomainName { get; set; }
            public String FormColumnHeaderData { get; set; }
            public List<FormModel> HeaderList { get; set; }
            public String HeaderFormat { get; set; }
            public FileModel ControlFile { get; set; }
            public FileModel FileSelected { get; set; }
            public String FileType { get; set; }
            public String HasHeader { get; set; }
            public String DelimiterFormat { get; set; }
            public String CustomDelimiterFormat { get; set; }
            public String TableName { get; set; }
            public String CustomDelimiter { get; set; }
            public String UserPassword { get; set; }
            public String UserRole { get; set; }
            public String FileAttachmentFormat { get; set; }
            public String AddressType { get; set; }
            public String ReceiveNotification { get; set; }
            public String SendNotification { get; set; }
            public String Authentication { get; set; }
            public String RouteField { get; set; }
            public String RoutePriority { get; set; }
            public String PrefixRoute { get; set; }
            public String RouteLength { get; set; }
            public HttpPostedFileBase Files { get; set; }
        }

        public class ImportUserModel : MediatR.IRequest
        {
            public string result { get; set; }
        }

        /// <summary>
        /// Runs before ImportUserHandler, so a default password that IsPasswordValidAsync rejects
        /// stops the import with the localized InvalidPassword message.
        /// </summary>
        public class ImportUserDefaultValidator : AbstractValidator<ImportUserQuery>
        {
            public ImportUserDefaultValidator(IIdentityCollaborator identityCollaborator)
            {


                RuleFor(m => m.UserPassword)
                   .MustAsync(async (p, ct) => await identityCollaborator.IsPasswordValidAsync(p))
                   .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidPassword));

            }
        }

           public class ImportUserHandler : MediatR.IRequestHandler<ImportUserQuery, ImportUserModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;
            private readonly IIdentityCollaborator _identityCollaborator;

            public ImportUserHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager, IIdentityCollaborator identity)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
                _identityCollaborator = identity;
            }

            public async Task<ImportUserModel> Handle(ImportUserQuery request, CancellationToken cancellationToken)
            {

                var userId = Convert.ToInt64(request.UserID);
                var domainId = Convert.ToInt64(request.DomainID);

                // FormColumnHeaderData is a JSON array of name and value pairs; each value is a
                // one-based column position in the file, or empty when the field is not mapped.
                request.HeaderList = JsonConvert.DeserializeObject<List<FormModel>>(request.FormColumnHeaderData);

                // ToDictionary throws ArgumentException if two entries share a Name.
                var columnMapping = request.HeaderList.ToDictionary(a => a.Name, a => a.Value);

                ImportUserModel output = new ImportUserModel();

                var objClass = new Utilities.ImportUsers();

                ImportUser importInfo = new ImportUser();

                // FullFile is the JSON table made by UploadHandler; it is loaded first because
                // ReadAccess can reuse these rows, while ReadCVS always replaces them.
                var dtTable = request.FileSelected.FullFile;

                importInfo.DataTable = (DataTable)JsonConvert.DeserializeObject(dtTable, typeof(DataTable));



                // With no file name nothing is imported, and the returned model has a null result.
                if (!String.IsNullOrWhiteSpace(request.FileSelected.name))
                {
                    importInfo.FileType = Convert.ToInt32(request.FileType);
                    // Encoding.ASCII writes '?' for every character outside ASCII.
                    importInfo.ImportFileBytes = Encoding.ASCII.GetBytes(request.FileSelected.FileData);
                    importInfo.Path = request.FileSelected.Path;
                    importInfo.UseDefaultHeader = Convert.ToBoolean(Convert.ToInt16(request.HeaderFormat));
                    importInfo.DomainID = domainId;
                    importInfo.DefaultRole = Convert.ToInt32(request.UserRole);
                    importInfo.DefaultPwd = request.UserPassword;
                    // ConvertSelectedValue returns "" for anything but "true" or "false", and
                    // Convert.ToInt16 rejects "" with a FormatException, so both notification
                    // flags must be sent as exactly those words.
                    importInfo.NOR = Convert.ToBoolean(Convert.ToInt16(objClass.ConvertSelectedValue(request.ReceiveNotification)));
                    importInfo.NOS = Convert.ToBoolean(Convert.ToInt16(objClass.ConvertSelectedValue(request.SendNotification)));
                    importInfo.AttachFormat = objClass.ConvertSelectedValue(request.FileAttachmentFormat);
                    importInfo.PreferAddrTypeID = Convert.ToInt32(request.AddressType);
                    importInfo.RouteField = request.RouteField;
                    importInfo.PrefixAppendRoute = request.PrefixRoute;
                    importInfo.RoutePriority = Convert.ToInt32(request.RoutePriority);
                    importInfo.IsExtAuth = Convert.ToBoolean(Convert.ToInt16(request.Authentication));
                    importInfo.RouteLength = Convert.ToInt32(request.RouteLength);

                    // FileType 1 selects the delimited text path; any other value is read as an
                    // Access table.
                    if (importInfo.FileType == 1)
                    {
                        // "Custom" means the separator typed by the user is used as given; other
                        // values are the names ReadCVS turns into a tab or comma.
                        if (request.DelimiterFormat.Equals("Custom"))
                        {
                            importInfo.DelimiterFormat = request.CustomDelimiterFormat;
                        }
                        else
                        {
                            importInfo.DelimiterFormat = request.DelimiterFormat;
                        }
                        // int.Parse also throws on the empty string that ConvertSelectedValue
                        // returns for other input, so HasHeader must be "true" or "false".
                        importInfo.HasHeader = Convert.ToBoolean(int.Parse(objClass.ConvertSelectedValue(request.HasHeader)));

                        objClass.ReadCVS(columnMapping, importInfo);
                    }
                    else
                    {
                        // Wrapped in brackets so a table name with spaces stays a single name.
                        importInfo.TableName = "[" + request.TableName + "]";
                        objClass.ReadAccess(columnMapping, importInfo, request.FileSelected.FileData);
                    }

                    try
                    {
                        // ImportUser returns a number that is formatted into the localized success
                        // text.
                        var i = _adminManager.ImportUser(importInfo, _identityCollaborator);
                        output.result = string.Format(Common.ImportSuccess, i);
                    }
                    catch (GARTEVIOException ex)
                    {
                        // Rethrows with only the exception's Description as the message, dropping
                        // its original type and stack.
                        throw new System.Exception(ex.Description);
                    }
                    catch (System.Exception)
                    {
                        // The fail text is set, but the exception still propagates, so callers see
                        // the exception and not this model.
                        output.result = Common.ImportFail;
                        throw;
                    }
                }

                return await Task.FromResult(output);
            }
        }




        #endregion Import User

        #region Method

        /// <summary>
        /// Maps the form strings "true" to "1" and "false" to "0". Every other value, including
        /// null and "True", gives "", which the numeric conversions in ImportUserHandler reject.
        /// </summary>
        private string ConvertSelectedValue(string Value)
        {
            string Result = "";
            if (Value == "true")
            {
                Result = "1";
            }
            else if (Value == "false")
            {
                Result = "0";
            }

            return Result;
        }

        /// <summary>
        /// Re-reads the delimited file from the temp folder and builds a table whose columns are
        /// the mapped field names in column order. It stores the table on importInfo.DataTable in
        /// place of the rows deserialized from FullFile.
        /// </summary>
        private void ReadCVS(Dictionary<string, string> dicHeader, ImportUser importInfo)
        {
            string DelimiterChar = string.Empty;

            var delimiter = importInfo.DelimiterFormat;

            DataTable orgData = new DataTable();
            var columnMapping = OrderHeaderMap(dicHeader);
            foreach (var mapping in columnMapping)
            {
                orgData.Columns.Add(mapping.Key);
            }
            // Path.GetFileName keeps only the file name, so the file is always taken from the
            // server temp folder whatever directory the client sent; a null Path maps to the
            // folder itself.
            var fileName = new AppServer().MapTempPath(Path.GetFileName(importInfo.Path ?? string.Empty));
            // "TabDelimited" and "CSVDelimited" are names for tab and comma; any other value, such
            // as a custom separator, is used as the delimiter string itself.
            switch (delimiter)
            {
                case "TabDelimited":
                    DelimiterChar = "\t";
                    break;

                case "CSVDelimited":
                    DelimiterChar = ",";
                    break;

                default:
                    DelimiterChar = delimiter;
                    break;
            }

            using (CsvTextFieldParser csvParser = new CsvTextFieldParser(fileName))
            {
                csvParser.Delimiters = new string[] { DelimiterChar };

                // The header row is skipped only when the user says the file has one; the
                // EndOfData check keeps an empty file from being read past its end.
                if (importInfo.HasHeader && !csvParser.EndOfData)
                {
                    // reads the header
                    csvParser.ReadFields();
                }

                //read the data
                while (!csvParser.EndOfData)
                {
                    // Read current line fields, pointer moves to the next line.
                    string[] fieldData = csvParser.ReadFields();
                    // A blank line is parsed as one empty field, so it is skipped and adds no
                    // empty user row.
                    var incompleteData = fieldData.Length == 1 && string.IsNullOrEmpty(fieldData[0]);
                    if (fieldData.Any() && !incompleteData)
                    {
                        var newRow = orgData.NewRow();
                        foreach (var mapping in columnMapping)
                        {
                            // Mapping values are one-based. For example, "3" reads fieldData[2];
                            // when a row has only 2 fields that cell is left as DBNull and not
                            // filled.
                            int columnIndex = int.Parse(mapping.Value) - 1;
                            if (fieldData.Length > columnIndex)
                            {
                                newRow[mapping.Key] = fieldData[columnIndex];
                            }
                        }

                        orgData.Rows.Add(newRow);
                    }
                }
            }

            importInfo.DataTable = orgData;
        }

        /// <summary>
        /// Builds the mapped table from the Access rows. It prefers the DataTable deserialized from
        /// FullFile, and falls back to parsing the bracketed FileData text produced by
        /// UploadHandler when that table is null or empty.
        /// </summary>
        private void ReadAccess(Dictionary<string, string> dicHeader, ImportUser importInfo, string fileBytes)
        {
            DataTable orgData = new DataTable();
            var columnMapping = OrderHeaderMap(dicHeader);
            foreach (var mapping in columnMapping)
            {
                orgData.Columns.Add(mapping.Key);
            }

            var rows = new List<string[]>();
            if (importInfo.DataTable != null && importInfo.DataTable.Rows.Count > 0)
            {
                foreach (DataRow sourceRow in importInfo.DataTable.Rows)
                {
                    // Every cell becomes a string, so the positions in the mapping refer to the
                    // source columns in their read order.
                    rows.Add(sourceRow.ItemArray.Select(c => Convert.ToString(c)).ToArray());
                }
            }
            else
            {
                // Matches each run between a "[" and the next "]" that holds no brackets. For
                // "[a,b],[c,d]" the matches are "[a,b]" and "[c,d]".
                string pattern = @"\[([^\[\]]+)\]";
                foreach (Match line in Regex.Matches(fileBytes, pattern))
                {
                    // Groups[0] is the whole match, brackets included; the first character is
                    // removed here and the last one below, so "[a,b]" becomes "a,b" and is split
                    // into "a" and "b".
                    string result = line.Groups[0].Value.Remove(0, 1);
                    rows.Add(Regex.Split(result.Remove(result.Length - 1), ","));
                }
            }
            foreach (string[] splitData in rows)
            {
                var newRow = orgData.NewRow();
                foreach (var mapping in columnMapping)
                {
                    // Same one-based positions as in ReadCVS: a value of "1" reads splitData[0],
                    // and a short row leaves the missing cells as DBNull.
                    int columnIndex = int.Parse(mapping.Value) - 1;
                    if (splitData.Length > columnIndex)
                    {
                        newRow[mapping.Key] = splitData[columnIndex];
                    }
                }
                orgData.Rows.Add(newRow);
            }
            importInfo.DataTable = orgData;
        }

        /// <summary>
        /// Turns the form's header map into field name to column position, sorted by position and
        /// without unmapped entries. Keys lose everything up to their first underscore; a key with
        /// none is kept whole because IndexOf returns -1. For example,
        /// {"x_Name":"2","x_Email":"1","x_Phone":""} becomes Email:1, Name:2.
        /// </summary>
        private Dictionary<string, string> OrderHeaderMap(Dictionary<string, string> dicHeader)
        {
            var toReturn = new Dictionary<string, string>();
            // int.Parse throws FormatException on any non-numeric position that is not empty.
            foreach (var header in dicHeader.AsEnumerable().Where(x => !string.IsNullOrEmpty(x.Value)).OrderBy(x => int.Parse(x.Value)))
            {

                int index = header.Key.IndexOf('_') + 1;
                var desc = header.Key.Substring(index);
                // Add throws ArgumentException if two keys leave the same name after the
                // underscore.
                toReturn.Add(desc, header.Value);
            }
            return toReturn;
        }

        /// <summary>
        /// Builds an empty table whose columns follow the same filter, order and underscore
        /// trimming as OrderHeaderMap.
        /// </summary>
        private DataTable ReadCVSHeader(Dictionary<string, string> dicHeader)
        {
            DataTable output = new DataTable();
            foreach (var header in dicHeader.AsEnumerable().Where(x => !string.IsNullOrEmpty(x.Value)).OrderBy(x => int.Parse(x.Value)))
            {

                int index = header.Key.IndexOf('_') + 1;
                var desc = header.Key.Substring(index);
                output.Columns.Add(desc);
            }
            return output;
        }

        /// <summary>
        /// Writes the import bytes to a temp file named after the current UTC time to the second,
        /// with the extension csv for FileType 1 and mdb otherwise, and returns its full path.
        /// </summary>
        private string SaveImportToTemp(ImportUser importInfo)
        {
            string AppPath = new AppServer().MapTempPath($"{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}.{(importInfo.FileType == 1 ? "csv" : "mdb")}");
            var fileSavedResult = new FileManager().DropFile(AppPath, importInfo.ImportFileBytes);
            // DropFile reports failure through its return value, so it is turned into an exception
            // here.
            if (!fileSavedResult)
            {
                throw new System.Exception("Error dropping import file!");
            }
            return AppPath;
        }

        /// <summary>
        /// The upload request; TableName names the Access table to read and is replaced by the file
        /// name for CSV uploads.
        /// </summary>
        public class UploadQueryModel : FileUploadModel, MediatR.IRequest<UploadModel>
        {
            public FileModel FileSelected { get; set; }
            [AllowHtml]
            public string Content { get; set; }
            public string TableName { get; set; }
        }

        public class UploadModel : MediatR.IRequest
        {
            public FileModel FileSelected { get; set; }
            public string[] HeaderList { get; set; }

            /// <summary>
            /// The whole table as JSON, which the client returns as FileSelected.FullFile in
            /// ImportUserQuery.
            /// </summary>
            public string FullFile { get; set; }
        }

        /// <summary>
        /// Passed both ways between upload and import. Path is the server temp path of the saved
        /// file, and FileData is the bracketed row text that ReadAccess can parse.
        /// </summary>
        public class FileModel
        {
            public string lastModified { get; set; }
            public string lastModifiedDate { get; set; }
            public string name { get; set; }
            public string size { get; set; }
            public string type { get; set; }

            public string Path { get; set; }

            public string FileByte { get; set; }
            public string FileData { get; set; }

            public string FullFile { get; set; }
        }

        public class UploadHandler : FileUploadHandler<FileUploadModel>, MediatR.IRequestHandler<UploadQueryModel, UploadModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public async Task<UploadModel> Handle(UploadQueryModel request, CancellationToken cancellationToken)
            {
                try
                {
                    UploadModel output = new UploadModel();

                    // Turns off the base class's allowed-upload check for this request before
                    // GetByteSize runs.
                    request.checkAllowFileUpload = false;

                    var byteSize = GetByteSize(request, out System.Exception error);
                    // Only the first uploaded file is used; an error or an empty result is thrown
                    // below, with a null error when the list was only empty.
                    if (error == null && byteSize != null && byteSize.Any())
                    {
                        var fileUpload = byteSize.FirstOrDefault();

                        // The file must be on disk because the OLE DB providers read from a path
                        // and not from bytes.
                        var tempPath = SaveImportToTemp(fileUpload);
                        string ext = fileUpload.ExtName;
                        DataTable dt = ConvertByteToDT(ext, request.TableName, tempPath);

                        var dataString = string.Empty;
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each row becomes "[cell,cell,...]," using the row's string cells.
                            // For cells a and b the builder holds "a,b,", then "[" is put in
                            // front, the trailing comma is removed and "]," is added, giving
                            // "[a,b],".
                            var stb = new StringBuilder();

                            foreach (var cell in row.ItemArray)
                            {
                                var cellString = cell.ToString() ?? string.Empty;
                                stb.Append( cellString).Append(",");
                            }

                            dataString += stb.ToString().Insert(0, "[");
                            dataString = dataString.Remove(dataString.Length - 1);
                            dataString = dataString.Insert(dataString.Length, "],");
                        }
                        // Drops the final comma, so two rows give "[a,b],[c,d]"; the table must
                        // have at least one row, because an empty string makes Remove(-1) throw
                        // ArgumentOutOfRangeException.
                        var removedExtraComma = dataString.Remove(dataString.Length - 1);
                        // Column names are returned so the client can offer them when mapping file
                        // columns to user fields.
                        var headers = dt.Columns.Cast<DataColumn>()
                                             .Select(x => x.ColumnName)
                                             .ToArray();

                        var responseFile = new FileModel
                        {
                            type = fileUpload.ExtName,
                            name = fileUpload.Filename,
                            FileData = removedExtraComma,
                            Path = tempPath
                        };
                        output = new UploadModel
                        {
                            FileSelected = responseFile,
                            HeaderList = headers,
                            FullFile = dt.ToJsonString()
                        };
                    }
                    else
                    {
                        throw error;
                    }

                    return await Task.FromResult(output);
                }
                catch (System.Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Reads a whole table through the ACE OLE DB 16.0 provider. By default the file at
            /// path is opened as a database and tableName is read from it.
            /// </summary>
            public DataTable ConvertByteToDT(string fileType, string tableName, string path)
            {
                string connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.16.0;Data Source={0}", path);
                // A CSV is read with the text driver instead: the folder is the data source and
                // the file name is the table, and HDR=YES makes the first line the column names.
                if (fileType.ToLower().Contains("csv"))
                {
                    connectionString = string.Format(@"Provider=Microsoft.ACE.OLEDB.16.0; Data Source={0};Extended Properties=""Text;HDR=YES;FMT=Delimited""", Path.GetDirectoryName(path));
                    tableName = Path.GetFileName(path);
                }
                var dt = new DataTable();
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    connection.Open();

                    // Doubling any "]" keeps the name inside the brackets of the query, so a name
                    // with a bracket is still read as one table name.
                    var safeTableName = (tableName ?? string.Empty).Replace("]", "]]");
                    OleDbDataAdapter dataAdapter = new OleDbDataAdapter(string.Format("SELECT * FROM [{0}]", safeTableName), connection);

                    OleDbCommandBuilder cb = new OleDbCommandBuilder(dataAdapter);

                    dataAdapter.Fill(dt);
                }
                return dt;
            }

            private string SaveImportToTemp(FileUploadResponseModel file)
            {

                // The extension is taken from ExtName minus its first character, for example
                // ".csv" gives "csv", so ExtName is expected to start with a dot; the name is the
                // UTC time to the second.
                string AppPath = new AppServer().MapTempPath($"{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}.{file.ExtName.Remove(0, 1)}");
                var fileSavedResult = new FileManager().DropFile(AppPath, file.Data);
                if (!fileSavedResult)
                {
                    throw new System.Exception(ErrorMessage.ErrorImportFile);
                }
                return AppPath;
            }
        }

        /// <summary>
        /// Form value for one setting: the current value, whether it was explicitly set, and the
        /// items the user can choose from.
        /// </summary>
        public class UserConfigModel
        {
            public string Value { get; set; }
            public bool IsSet { get; set; }
            public List<Item> Source { get; set; }
        }

        /// <summary>
        /// Returns a new UserConfig holding only IsSet and ConfigValue from obj; obj must not be
        /// null.
        /// </summary>
        public UserConfig UserConfigModelSet(UserConfig obj)
        {
            return new UserConfig { IsSet = obj.IsSet, ConfigValue = obj.ConfigValue };
        }

        /// <summary>
        /// A null config gives an empty, unset value. Source stays null when items is null, so the
        /// caller can tell a missing list from an empty one.
        /// </summary>
        private UserConfigModel UserConfigData(UserConfig userConfig, XmlItems items)
        {
            UserConfigModel output = new UserConfigModel();

            if (userConfig == null)
            {
                output.Value = "";
                output.IsSet = false;
            }
            else
            {
                output.Value = userConfig.ConfigValue;
                output.IsSet = userConfig.IsSet;
            }

            if (items != null)
            {
                output.Source = items.Items;
            }

            return output;
        }

        /// <summary>
        /// Builds "{defaultPath}\{name}.xml" with a Windows separator and loads that file as
        /// XmlItems.
        /// </summary>
        private XmlItems GetXmlByName(String defaultPath, String name)
        {
            var path = $@"{defaultPath}\{name}.xml";
            return DL.XML.XmlFile.Load<Entity.Xml.XmlItems>(path);
        }

        /// <summary>
        /// Maps "0" to "No" and "1" to "Yes"; any other input, including null, gives "".
        /// </summary>
        private string ExternalAuth(string ExternalAuthValue)
        {
            string result = "";
            if (ExternalAuthValue == "0")
            {
                result = "No";
            }
            else if (ExternalAuthValue == "1")
            {
                result = "Yes";
            }
            return result;
        }




        #endregion Method
    }
}
