/*
 * Runs purge jobs through a purge provider built for each call from code 2001L, the stored IP
 * address and the connection string. PurgeItems reads the purge records, runs the purge, and
 * returns each record as a "path|login|password" string. DeleteFile can then remove a file using
 * the path and credentials from such a string. PurgeErrorLogs and PurgeActionTrails turn the
 * provider's result into a bool. GARTEVIOExceptions are logged at Stop level and rethrown. Other
 * exceptions are wrapped as 4002001, except in DeleteFile, which logs them and writes them to the
 * console instead.
 */
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using System;
using System.Collections;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.BL;
using System.Linq;
using System.Collections.Generic;
using FENNOLIN.BP.IF.Msg;

namespace FENNOLIN.BP.Msg
{
    public class Purger : IPurger
    {
        #region VARIABLES
        private DbConnectionString _ConnStr;

        /// <summary>
        /// Supplied by the caller and passed to every purge provider created here.
        /// </summary>
        private readonly string _IPAddress = string.Empty;
        #endregion

        #region CONSTRUCTOR
        public Purger(string ipAddr, DbConnectionString connStr)
        {
            _IPAddress = ipAddr;
            _ConnStr = connStr;
        }
        #endregion

        #region IPURGER-IMPLEMENTATION
        public ArrayList PurgeItems(string id, bool debug)
        {
            ArrayList orgPurgeItems = new ArrayList();

            try
            {
                var bllObj = ProviderBL.CreatePurgeProvider(2001L, _IPAddress, _ConnStr);
                // The records are read before ExePurge runs, so the returned list reflects the
                // state before the purge.
                var list = bllObj.PopulatePurgeRecord(id, debug);
                bllObj.ExePurge(id, debug);

                if (list.Any())
                {
                    foreach (dynamic obj in list)
                    {
                        // Each row must support string-keyed access. A missing key raises
                        // KeyNotFoundException and a null value raises NullReferenceException;
                        // both are wrapped as 4002001.
                        var rec = (IDictionary<string, Object>)obj;
                        // Fields are trimmed and joined with "|" in the order path, login,
                        // password, matching the parameters of DeleteFile.
                        var pStr = string.Format("{0}|{1}|{2}", 
                                                    rec["xFilePath"].ToString().Trim(),
                                                    rec["xLoginName"].ToString().Trim(),
                                                    rec["xLoginPwd"].ToString().Trim());

                        orgPurgeItems.Add(pStr);
                    }
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.ORGMgn, ErrorLevel.Stop);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(4002001, "Error during getting purge items!", ex);
            }

            return orgPurgeItems;
        }

        public bool PurgeErrorLogs()
        {
            bool flag = false;
            try
            {
                // The provider's result passes through Convert.ToBoolean, and the method returns
                // false if an exception occurs before assignment.
                flag = Convert.ToBoolean(ProviderBL.CreatePurgeProvider(2001L,
                                                                        _IPAddress, _ConnStr).PurgeErrLogs());
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.ORGMgn, ErrorLevel.Stop);
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same code and message as PurgeItems, so the code alone does not show
                // which purge failed.
                throw new GARTEVIOException(4002001, "Error during getting purge items!", ex);
            }
            return flag;
        }

        public bool PurgeActionTrails()
        {
            bool flag = false;
            try
            {
                flag = Convert.ToBoolean(ProviderBL.CreatePurgeProvider(2001L,
                                                                        _IPAddress, _ConnStr).PurgeActionTrail());
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.ORGMgn, ErrorLevel.Stop);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(4002001, "Error during getting purge items!", ex);
            }
            return flag;
        }

        // <summary>
        // Delete on the specified file path, using the passed credentials
        // </summary>
        // <param name="path">file path</param>
        // <param name="user">domain\user or user, if the account belongs to publc (local machine) domain</param>
        // <param name="pwd">password</param>
        public void DeleteFile(string path, string user, string pwd)
        {
            var domain = string.Empty;

            try
            {
                // "ops\svc" gives domain "ops" and user "svc". Without a backslash the domain
                // stays empty. With more than one backslash, only the first two segments are used.
                if (user.Contains("\\"))
                {
                    domain = user.Split('\\')[0];
                    user = user.Split('\\')[1];
                }

                // The using block disposes the FileManager after the delete, whether or not the
                // delete succeeds.
                using (var fManager = new FileManager(user, domain, pwd))
                {
                    fManager.DeleteFile(path);
                }
            }
            catch (Exception ex)
            {
                // Nothing is rethrown, so callers cannot see a failure except through the error
                // log and the console line.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ORGMgn, ErrorLevel.Stop);
                Console.WriteLine("PurgeItems: {0} at file: {1}", ex.Message, path);
            }
        }

        #endregion
    }
}
