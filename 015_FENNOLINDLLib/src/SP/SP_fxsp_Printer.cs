/*
 * Supplies, through read-only static properties, the names of three printer stored procedures and
 * the "@x"-prefixed parameter names they take. In the other SP files each class carries one
 * procedure under SP_Name. This class instead exposes create, update and remove names side by
 * side, with a single shared parameter list, so a caller picks the procedure and then the names it
 * binds. Each getter returns a fixed literal. Because these are properties and not const fields,
 * they cannot appear in attribute arguments or switch case labels.
 */
namespace FENNOLIN.DL.Lib.SP
{
    public static class SP_fxsp_Printer
    {
        public static string SP_Create { get { return "fxsp_Printer_cr"; } }
        public static string SP_Update { get { return "fxsp_Printer_upd"; } }
        public static string SP_Remove { get { return "fxsp_Printer_rmv"; } }


        public static string pPrinterID { get { return "@xPrinterID"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pPrinterLabel { get { return "@xPrinterLabel"; } }
        public static string pIsActive { get { return "@xIsActive"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pServerName { get { return "@xServerName"; } }
        public static string pPrinterName { get { return "@xPrinterName"; } }
        public static string pPageSize { get { return "@xPageSize"; } }
        public static string pFontName { get { return "@xFontName"; } }
        public static string pFontSize { get { return "@xFontSize"; } }
        public static string pFontWeight { get { return "@xFontWeight"; } }
        public static string pHorizontalMargin { get { return "@xHorizontalMargin"; } }
        public static string pVerticalMargin { get { return "@xVerticalMargin"; } }
        public static string pPrintDuplex { get { return "@xPrintDuplex"; } }
        public static string pNetDomainName { get { return "@xNetDomainName"; } }
        public static string pNetUserName { get { return "@xNetUserName"; } }
        public static string pNetUserPwd { get { return "@xNetUserPwd"; } }
        public static string pAllowBannerPage { get { return "@xAllowBannerPage"; } }
        public static string pBannerPageValue { get { return "@xBannerPageValue"; } }
        public static string pDesc { get { return "@xDesc"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }
}
