/*
 * Reads domain records, child-domain lists, summaries, names and per-domain configuration from the
 * database through DbUtil, using the connection string passed to the constructor. Every database
 * call runs inside a try block that logs any exception with LoggerManager and rethrows it, so
 * callers still see the failure. The seven typed configuration getters all pass a DomainConfigType
 * to GetDomainConfigList. That method turns the single row it reads into one DomainConfig per
 * column, rewriting each column name into a configuration ID and folding "isset" columns onto
 * items it has already added. The SAML methods map columns to DomainConfig items without renaming
 * them.
 */
namespace FENNOLIN.BL.Data
{
    using FENNOLIN.BL.IF.Cfg;
    using FENNOLIN.BL.IF.Data;
    using FENNOLIN.DL.DC;
    using FENNOLIN.DL.Lib.Function;
    using FENNOLIN.DL.Lib.Query;
    using FENNOLIN.Entity.Cfg;
    using FENNOLIN.Entity.Dir;
    using FENNOLIN.Log;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;

    /// <summary>
    /// The only state is the connection string, which is set once and read by every call, so one
    /// instance can serve repeated lookups.
    /// </summary>
    public class DmnRetrieval : IDmnRetrieval
    {
        /// <summary>
        /// Used both to run the queries and to tell LoggerManager where to record errors.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

        public DmnRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        /// <summary>
        /// Looks up one domain by its ID through a single parameterised query. rVal stays null if
        /// RetrieveObject throws before assigning it, but the catch rethrows, so null is returned
        /// only when RetrieveObject itself returns null.
        /// </summary>
        public Domain GetDomainByID(long domainID)
        {
            Domain rVal = null;
            try
            {
                // The collection starts from an empty array and the query parameter is added
                // afterwards; the other methods build their parameters the same way.
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                rVal = DbUtil.RetrieveObject<Domain>(Sql_Domain.Sql_Get_DomainInfo_ByID, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace intact after
                // logging.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Passes the parent's ID as the single query parameter and maps each row the query returns
        /// to a Domain.
        /// </summary>
        public List<Domain> GetChildDomainList(long parentDomainID)
        {
            List<Domain> rVal = new List<Domain>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, parentDomainID, DbType.Int64));

                rVal = DbUtil.RetrieveObjectList<Domain>(Sql_Domain.Sql_Get_ChildDomainList_ByID, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Uses the same single parameter slot as GetChildDomainList, but fills it with a user ID
        /// and runs a different query.
        /// </summary>
        public List<Domain> GetChildDomainListByUser(long userID)
        {
            List<Domain> rVal = new List<Domain>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

                rVal = DbUtil.RetrieveObjectList<Domain>(Sql_Domain.Sql_Get_ChildDomainList_ByUser, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        public List<FENNOLIN.Entity.Dir.Domain> GetAllDomain()
        {
            List<Domain> rVal = new List<Domain>();
            try
            {
                // The query takes no input, so the collection stays empty.
                DataParameterCollection cParam = new DataParameterCollection(new DataParameter[] { });

                rVal = DbUtil.RetrieveObjectList<Domain>(Sql_Domain.Sql_Get_AllDomainList, cParam, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Returns -1 when the query yields no row. Otherwise it reads the first column of the
        /// first row as a 64-bit integer and ignores any further rows.
        /// </summary>
        public long GetDomainIDByName(string domainName)
        {
            long rVal = -1;
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                // The name is sent as a string parameter limited to 100 characters.
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainName, DbType.String, 100));

                using (DataConnector cData = DbUtil.ExecuteReader(Sql_Domain.Sql_Get_DomainID_ByName, cParams, _ConnStr))
                {
                    if (cData.DataReader.Read())
                    {
                        rVal = cData.DataReader.GetInt64(0);
                    }
                    cData.DataReader.Dispose();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        public DomainSummary GetDomainSummary(long domainID)
        {
            DomainSummary rVal = null;
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                rVal = DbUtil.RetrieveObject<DomainSummary>(Sql_Domain.Sql_Get_Domain_Summary, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Same shape as GetDomainSummary, but it runs the summary query that also takes child
        /// domains into account and maps the result to DomainSummaryInclChild.
        /// </summary>
        public DomainSummaryInclChild GetDomainSummaryInclChild(long domainID)
        {
            DomainSummaryInclChild rVal = null;
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                rVal = DbUtil.RetrieveObject<DomainSummaryInclChild>(Sql_Domain.Sql_Get_Domain_Summary_InclChild, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Calls a database function instead of a SQL text query. The name comes back through a
        /// return-value parameter and is read from the collection after ExecuteSP finishes.
        /// </summary>
        public string GetDomainNameByID(long domainID)
        {
            string rVal = string.Empty;
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(FN_fxfn_Domain_DomainName_get.pDomainID, domainID, DbType.Int64));
                // The return slot starts as null and is sized for up to 255 characters.
                cParams.Add(new ReturnValueDataParameter(FN_fxfn_Domain_DomainName_get.pDomainName, null, DbType.String, 255));

                DbUtil.ExecuteSP(FN_fxfn_Domain_DomainName_get.FN_Name, cParams, _ConnStr);

                // A DBNull result becomes an empty string through ToString.
                rVal = cParams[FN_fxfn_Domain_DomainName_get.pDomainName].Value.ToString();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Domain, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Each of these seven wrappers only chooses the DomainConfigType; GetDomainConfigList
        /// chooses the query and does the mapping.
        /// </summary>
        public List<DomainConfig> GetServerSetting(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.ServerSetting);
        }

        public List<DomainConfig> GetDomainSetting(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.DomainSetting);
        }

        public List<DomainConfig> GetDomainPermission(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.DomainPermission);
        }

        public List<DomainConfig> GetFaxSetting(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.FaxSetting);
        }

        public List<DomainConfig> GetUserPermission(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.UserPermission);
        }

        public List<DomainConfig> GetSmtpRelay(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.SMTPRelay);
        }

        public List<DomainConfig> GetDomainCustomRule(long domainID)
        {
            return GetDomainConfigList(domainID, DomainConfigType.DomainCustomRule);
        }

        /// <summary>
        /// Reads the first row of the query chosen by cfgType and emits one DomainConfig per
        /// column. Each column name is rewritten into a config ID by the rules below. If the query
        /// returns no row, the list comes back empty.
        /// </summary>
        private List<DomainConfig> GetDomainConfigList(long domainID, DomainConfigType cfgType)
        {
            List<DomainConfig> rVal = new List<DomainConfig>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                // A type with no matching case leaves sql as the empty string, and that string is
                // passed to ExecuteReader unchanged.
                string sql = string.Empty;

                switch (cfgType)
                {
                    case DomainConfigType.ServerSetting:
                        sql = Sql_Domain_Cfg.Sql_Get_ServerSetting;
                        break;
                    case DomainConfigType.DomainSetting:
                        sql = Sql_Domain_Cfg.Sql_Get_DomainSetting;
                        break;
                    case DomainConfigType.DomainPermission:
                        sql = Sql_Domain_Cfg.Sql_Get_DomainPermission;
                        break;
                    case DomainConfigType.UserPermission:
                        sql = Sql_Domain_Cfg.Sql_Get_UserPermission;
                        break;
                    case DomainConfigType.FaxSetting:
                        sql = Sql_Domain_Cfg.Sql_Get_FaxSetting;
                        break;
                    case DomainConfigType.SMTPRelay:
                        sql = Sql_Domain_Cfg.Sql_Get_SmtpRelay;
                        break;
                    case DomainConfigType.DomainCustomRule:
                        sql = Sql_Domain_Cfg.Sql_Get_DomainCustomRule;
                        break;
                }

                using (DataConnector cData = DbUtil.ExecuteReader(sql, cParams, _ConnStr))
                {
                    // Only the first row is used; any later rows are never read.
                    if (cData.DataReader.Read())
                    {
                        int iFieldCount = cData.DataReader.FieldCount;
                        for (int iFieldIndex = 0; iFieldIndex < iFieldCount; iFieldIndex++)
                        {
                            // Normalises the column name by trimming it, turning underscores into
                            // dots and upper-casing it. For example, "send_user_max" becomes
                            // "SEND.USER.MAX".
                            string sFieldName = cData.DataReader.GetName(iFieldIndex).Trim().Replace("_", ".").Trim().ToUpper();
                            // A name ending in "isset" has its last six characters removed, the
                            // length of ".isset", so "SEND.USER.MAX.ISSET" yields the ID
                            // "SEND.USER.MAX". Any other name is used as it is.
                            string sConfigID = sFieldName.ToLowerInvariant().Trim().EndsWith("isset") ? sFieldName.Remove(sFieldName.Length - ".isset".Length) : sFieldName;
                            // The last character feeds the digit test in the FAX rule below.
                            string sLastChar = sConfigID.Substring(sConfigID.Length - 1, 1);
                            double dblNum;

                            // IDs that start with RECV and don't end in ON, start with FAX and end
                            // in a digit, or start with SEND and contain ATTACH get their
                            // second-to-last character replaced by an underscore. sConfigID is
                            // already upper case here, so the ToUpper calls compare the same text.
                            if ((sConfigID.ToUpper().StartsWith("RECV") && !sConfigID.ToUpper().EndsWith("ON")) || (sConfigID.ToUpper().StartsWith("FAX") && double.TryParse(sLastChar, NumberStyles.Integer, CultureInfo.CurrentCulture, out dblNum)) || (sConfigID.ToUpper().StartsWith("SEND") && sConfigID.ToUpper().Contains("ATTACH")))
                            {
                                // Remove and Insert both use the original length. For example,
                                // "FAX.PORT.2" (length 10) becomes "FAX.PORT2" after Remove(8, 1),
                                // and then "FAX.PORT_2" after Insert(8, "_").
                                sConfigID = sConfigID.Remove(sConfigID.Length - 2, 1).Insert(sConfigID.Length - 2, "_");
                            }
                            else if (sConfigID.ToUpper().StartsWith("SEND") && !sConfigID.ToUpper().EndsWith("ON") && !sConfigID.ToUpper().Contains("TRACK"))
                            {
                                if (sConfigID.ToUpper().Contains("USER"))
                                {
                                    // XSACT.LIMIT is replaced as a whole, so only the dot inside
                                    // it changes.
                                    if (sConfigID.ToUpperInvariant().Contains("XSACT.LIMIT"))
                                    {
                                        sConfigID = sConfigID.Replace("XSACT.LIMIT", "XSACT_LIMIT");
                                    }
                                    else
                                    {
                                        // Replaces the character right after USER. For example, in
                                        // "SEND.USER.MAX", USER starts at index 5, so index 9
                                        // becomes "_", giving "SEND.USER_MAX".
                                        sConfigID = sConfigID.Remove(sConfigID.ToUpper().IndexOf("USER") + 4, 1).Insert(sConfigID.ToUpper().IndexOf("USER") + 4, "_");
                                    }
                                }
                                else if (sConfigID.ToUpper().Contains("DOMAIN"))
                                {
                                    // Same rule after DOMAIN: in "SEND.DOMAIN.MAX", index 5 + 6 =
                                    // 11 is replaced, giving "SEND.DOMAIN_MAX".
                                    sConfigID = sConfigID.Remove(sConfigID.ToUpper().IndexOf("DOMAIN") + 6, 1).Insert(sConfigID.ToUpper().IndexOf("DOMAIN") + 6, "_");
                                }
                                else if (sConfigID.ToUpper().Contains("MX.ATTEMPT"))
                                {
                                    // The replacement needs the trailing dot. For example,
                                    // "SEND.MX.ATTEMPT.COUNT" becomes "SEND.MX_ATTEMPT_COUNT".
                                    sConfigID = sConfigID.Replace("MX.ATTEMPT.", "MX_ATTEMPT_");
                                }
                                else
                                {
                                    // The fallback uses the same second-to-last rule as above, so
                                    // "SEND.RATE.X" becomes "SEND.RATE_X".
                                    sConfigID = sConfigID.Remove(sConfigID.Length - 2, 1).Insert(sConfigID.Length - 2, "_");
                                }
                            }

                            // The reader returns DBNull rather than null for a database NULL, and
                            // DBNull's ToString gives an empty string, so a NULL column ends up as
                            // an empty ConfigValue.
                            object oValue = cData.DataReader[iFieldIndex];
                            // The isset test uses the original field name, and the matching value
                            // column must come earlier in the row. If no item with that ID has
                            // been added yet, Find returns null and setting IsSet throws; the
                            // catch below logs that error and rethrows it.
                            if (sFieldName.ToLowerInvariant().EndsWith("isset"))
                            {
                                string currConfigID = sConfigID;
                                // Matching ignores case and surrounding spaces. The column value
                                // is converted to a byte flag on the item found.
                                rVal.Find(delegate (DomainConfig c) { return c.ConfigID.ToLowerInvariant().Trim().Equals(currConfigID.Trim().ToLowerInvariant()); }).IsSet = Convert.ToByte(oValue);
                            }
                            else
                            {
                                // Every non-isset column adds a new item, so two columns that map
                                // to the same ID produce two items, and Find updates only the
                                // first of them.
                                DomainConfig cfgItem = new DomainConfig()
                                {
                                    ConfigID = sConfigID,
                                    ConfigValue = oValue != null ? oValue.ToString() : string.Empty,
                                    DomainID = domainID
                                };
                                rVal.Add(cfgItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DomainConfig, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }

        /// <summary>
        /// Returns one DomainConfig per column of the first SAML row, using the raw column names as
        /// config IDs with no renaming.
        /// </summary>
        public List<DomainConfig> GetDomainSaml(long domainID)
        {
            List<DomainConfig> results = new List<DomainConfig>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                using (DataConnector cData = DbUtil.ExecuteReader(Sql_Domain_Cfg.Sql_Get_DomainSaml_With_ID, cParams, _ConnStr))
                {
                    if (cData.DataReader.Read())
                    {
                        int iFieldCount = cData.DataReader.FieldCount;
                        for (int iFieldIndex = 0; iFieldIndex < iFieldCount; iFieldIndex++)
                        {
                            string configID = cData.DataReader.GetName(iFieldIndex);

                            object oValue = cData.DataReader[iFieldIndex];
                            DomainConfig cfgItem = new DomainConfig()
                            {
                                ConfigID = configID,
                                ConfigValue = oValue != null ? oValue.ToString() : string.Empty,
                                DomainID = domainID
                            };
                            results.Add(cfgItem);
                        }
                    }
                    else
                    {
                        // With no row, the column names are still available from the reader, so
                        // the caller gets the full set of IDs with empty values instead of an
                        // empty list.
                        int iFieldCount = cData.DataReader.FieldCount;
                        for (int iFieldIndex = 0; iFieldIndex < iFieldCount; iFieldIndex++)
                        {
                            string configID = cData.DataReader.GetName(iFieldIndex);
                            DomainConfig cfgItem = new DomainConfig()
                            {
                                ConfigID = configID,
                                ConfigValue = string.Empty,
                                DomainID = domainID
                            };
                            results.Add(cfgItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DomainConfig, ErrorLevel.Sensitive);
                throw;
            }
            return results;
        }

        /// <summary>
        /// Runs the delete statement for the domain and returns the list it created, which nothing
        /// is ever added to, so the result is always empty.
        /// </summary>
        public List<DomainConfig> DeleteDomainSaml(long domainID)
        {
            List<DomainConfig> results = new List<DomainConfig>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                DbUtil.ExecuteQueryOnly(Sql_Domain_Cfg.Sql_Delete_DomainSaml_With_ID, cParams, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DomainConfig, ErrorLevel.Sensitive);
                throw;
            }
            return results;
        }

        /// <summary>
        /// Flattens every row into one list, adding each row's columns in column order. For
        /// example, 2 rows of 3 columns give 6 items. Every item carries the passed domainID, so
        /// items from different rows can be told apart only by their position in the list.
        /// </summary>
        public List<DomainConfig> GetAllDomainSamlConfig(long domainID)
        {
            List<DomainConfig> results = new List<DomainConfig>();
            try
            {
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });
                cParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                using (DataConnector cData = DbUtil.ExecuteReader(Sql_Domain_Cfg.Sql_Get_All_DomainSaml, cParams, _ConnStr))
                {
                    while (cData.DataReader.Read())
                    {
                        {
                            int iFieldCount = cData.DataReader.FieldCount;
                            for (int iFieldIndex = 0; iFieldIndex < iFieldCount; iFieldIndex++)
                            {
                                string configID = cData.DataReader.GetName(iFieldIndex);

                                object oValue = cData.DataReader[iFieldIndex];
                                DomainConfig cfgItem = new DomainConfig()
                                {
                                    ConfigID = configID,
                                    ConfigValue = oValue != null ? oValue.ToString() : string.Empty,
                                    DomainID = domainID
                                };
                                results.Add(cfgItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DomainConfig, ErrorLevel.Sensitive);
                throw;
            }
            return results;
        }

        /// <summary>
        /// Builds one SamlSummaryItem per row from the columns named xDomainName and xDomainFQDN; a
        /// NULL in either becomes an empty string.
        /// </summary>
        public List<SamlSummaryItem> GetSamlSummaryList()
        {
            List<SamlSummaryItem> rVal = new List<SamlSummaryItem>();
            try
            {
                // The summary query takes no parameters, so the collection stays empty.
                DataParameterCollection cParams = new DataParameterCollection(new DataParameter[] { });

                using (DataConnector cData = DbUtil.ExecuteReader(Sql_Domain_Cfg.Sql_Get_DomainSaml_Summary, cParams, _ConnStr))
                {
                    while (cData.DataReader.Read())
                    {
                        SamlSummaryItem SamlSummaryItem = new SamlSummaryItem()
                        {
                            DomainName = cData.DataReader["xDomainName"] != DBNull.Value ? cData.DataReader["xDomainName"].ToString() : string.Empty,
                            FQDN = cData.DataReader["xDomainFQDN"] != DBNull.Value ? cData.DataReader["xDomainFQDN"].ToString() : string.Empty
                        };
                        rVal.Add(SamlSummaryItem);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DomainConfig, ErrorLevel.Sensitive);
                throw;
            }
            return rVal;
        }
    }
}
