/*
 * Parses a printer address of the form "name|id", or takes the name and id directly. It fills the
 * inherited display and canonical forms only when the id is positive. Otherwise it marks the
 * address invalid and stores a localized error message.
 */
using System;
using System.Linq;
using WelsaRix.Web.Localization.Global;


namespace FENNOLIN.BL.UT.Parser
{
    public class PrinterParser : AddrParser
    {
        private readonly int _PrinterID = 0;
        private readonly string _PrinterName = string.Empty;

        public PrinterParser(string canonicalAddr)
        {
            // Without "|", the whole string becomes the name and the id stays 0, so the address is
            // invalid.
            if (canonicalAddr.Trim().Contains("|"))
            {
                string[] addr = canonicalAddr.Trim().Split('|');
                // TryParse leaves the id at 0 when the text is not a number, so "Lab|x" ends
                // invalid. The name in addr[0] is not trimmed.
                if (addr.Length > 1) { int.TryParse(addr[1].Trim(), out _PrinterID); }
                _PrinterName = addr[0];
            }
            else _PrinterName = canonicalAddr;

            if (_PrinterID > 0)
            {
                _CanonicalAddr = BuildCanonicalAddr();
                _DisplayAddr = BuildDisplayAddr();
            }
            else
            {
                _IsValid = false;
                _ErrorInfo = ErrorMessage.PrinterIDNoProvided;
            }
        }

        public PrinterParser(string printerName, int printerID)
        {
            _PrinterID = printerID;
            _PrinterName = printerName;

            if (_PrinterID > 0)
            {
                _CanonicalAddr = BuildCanonicalAddr();
                _DisplayAddr = BuildDisplayAddr();
            }
            else
            {
                _IsValid = false;
                _ErrorInfo = ErrorMessage.PrinterIDNoProvided;
            }
        }

        protected override string BuildDisplayAddr()
        {
            return _PrinterName;
        }

        protected override string BuildCanonicalAddr()
        {
            // Yields "Lab|5" for name "Lab" and id 5, the same shape the first constructor splits.
            return string.Format("{0}|{1}", _PrinterName, _PrinterID);
        }
    }
}
