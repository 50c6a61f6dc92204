/*
 * Creates, updates and deletes printer configuration records through stored procedures. Each
 * method builds a parameter collection from a Printer entity or an ID, runs the matching procedure
 * on the base class's connection string, and copies the output result ID into the shared base
 * field _ResultID. In finally, an action trail entry is written only when that ID is positive.
 * Exceptions are logged under CFG_Printer with a severity that depends on the operation, then
 * rethrown unchanged.
 */
using System;
using System.Data;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// Business layer for printers; the user, IP address and connection string live in BaseBL and
    /// are shared by all three methods.
    /// </summary>
    public class PrinterBL : BaseBL, IPrinterBL
    {
        #region Constructors

        /// <summary>
        /// Adds no state; every argument is passed straight to BaseBL.
        /// </summary>
        public PrinterBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        #endregion

        #region IPrinterBL Members

        /// <summary>
        /// Create and Update send the same nineteen entity fields with identical types and sizes,
        /// so a field added to one must also be added to the other; Update additionally sends
        /// PrinterID.
        /// </summary>
        public void Create(Printer obj)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection();
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pDomainID, obj.DomainID, DbType.Int64));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterLabel, obj.Label, DbType.String, 256));
                // IsActive and AllowBannerPage are sent as Boolean, while visibility, font size,
                // font weight and duplex go as Int32.
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pIsActive, obj.IsActive, DbType.Boolean));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pVisibilityID, obj.VisibilityID, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pServerName, obj.ServerName, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterName, obj.Name, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPageSize, obj.PageSize, DbType.String, 25));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontName, obj.FontName, DbType.String, 50));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontSize, obj.FontSize, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontWeight, obj.FontWeight, DbType.Int32));
                // Margins are passed as strings of up to 10 characters, not as numbers.
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pHorizontalMargin, obj.HorizontalMargin, DbType.String, 10));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pVerticalMargin, obj.VerticalMargin, DbType.String, 10));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrintDuplex, obj.PrintDuplex, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetDomainName, obj.NetworkDomain, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetUserName, obj.NetworkUserName, DbType.String, 100));
                // NetworkUserPwdX is passed through unchanged as a string of up to 100 characters.
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetUserPwd, obj.NetworkUserPwdX, DbType.String, 100));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pAllowBannerPage, obj.AllowBannerPage, DbType.Boolean));
                // The banner page value allows 4000 characters, the largest size in the set.
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pBannerPageValue, obj.BannerPageValue, DbType.String, 4000));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pDesc, obj.Description, DbType.String, 100));
                parmCol.Add(new OutputDataParameter(SP_fxsp_Printer.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_Printer.SP_Create, parmCol, this._ConnStr);

                // For example an output of 12 marks success and logs PRINTER_CREATE with 12, while
                // 0 or a negative value skips the trail, and a null value converts to 0.
                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_Printer.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Create failures are logged at High severity, updates at Medium and deletes at
                // Low.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_Printer, ErrorLevel.High);

                throw;
            }
            finally
            {
                // Log action trail when success created.
                if (base._ResultID > 0)
                {
                    // The create trail uses the domain ID as its subject, since the new printer's
                    // ID is not read back here.
                    LoggerManager.LogActionTrail(_ConnStr, base._ResultID, base._UserID, Functionality.PRINTER_CREATE,
                        obj.DomainID.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends PrinterID as Int32, followed by the same fields Create sends, and the trail entry
        /// names that PrinterID.
        /// </summary>
        public void Update(Printer obj)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection();
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterID, obj.PrinterID, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterLabel, obj.Label, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pDomainID, obj.DomainID, DbType.Int64));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pIsActive, obj.IsActive, DbType.Boolean));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pVisibilityID, obj.VisibilityID, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pServerName, obj.ServerName, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterName, obj.Name, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPageSize, obj.PageSize, DbType.String, 25));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontName, obj.FontName, DbType.String, 50));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontSize, obj.FontSize, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pFontWeight, obj.FontWeight, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pHorizontalMargin, obj.HorizontalMargin, DbType.String, 10));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pVerticalMargin, obj.VerticalMargin, DbType.String, 10));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrintDuplex, obj.PrintDuplex, DbType.Int32));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetDomainName, obj.NetworkDomain, DbType.String, 256));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetUserName, obj.NetworkUserName, DbType.String, 100));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pNetUserPwd, obj.NetworkUserPwdX, DbType.String, 100));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pAllowBannerPage, obj.AllowBannerPage, DbType.Boolean));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pBannerPageValue, obj.BannerPageValue, DbType.String, 4000));
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pDesc, obj.Description, DbType.String, 100));
                parmCol.Add(new OutputDataParameter(SP_fxsp_Printer.pResultID, null, DbType.Int32));
                // Runs the update procedure; only its output result ID decides whether
                // PRINTER_UPDATE is logged.
                DbUtil.ExecuteSP(SP_fxsp_Printer.SP_Update, parmCol, this._ConnStr);

                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_Printer.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_Printer, ErrorLevel.Medium);

                throw;
            }
            finally
            {
                // Log action trail when success updated.
                if (base._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, base._ResultID, base._UserID, Functionality.PRINTER_UPDATE,
                        obj.PrinterID.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Deletes a printer by ID; the int parameter matches the Int32 type used for PrinterID in
        /// Update.
        /// </summary>
        public void Delete(int printerID)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection();
                parmCol.Add(new InputDataParameter(SP_fxsp_Printer.pPrinterID, printerID, DbType.Int32));
                parmCol.Add(new OutputDataParameter(SP_fxsp_Printer.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_Printer.SP_Remove, parmCol, this._ConnStr);

                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_Printer.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_Printer, ErrorLevel.Low);

                throw;
            }
            finally
            {
                // Log action trail when success deleted.
                if (base._ResultID > 0)
                {
                    // The deleted printer's ID becomes the trail subject, so the entry still
                    // identifies the removed record.
                    LoggerManager.LogActionTrail(_ConnStr, base._ResultID, base._UserID, Functionality.PRINTER_DELETE,
                        printerID.ToString(), base._IPAddr);
                }
            }
        }
        #endregion
    }
}
