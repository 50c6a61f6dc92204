/*
 * Turns a caller-supplied string into a DownloadFileType by case-insensitive name or number.
 * GetDownloadFileType reports failure as null, while ValidateDownloadFileType throws
 * GARTEVIOException 3002206 with a localized message.
 */
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Msg;
using FENNOLIN;
using System;
using System.Net.Http;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public static class HelperMessage
    {
        public static DownloadFileType? GetDownloadFileType(string downloadFileType)
        {
            if (!Enum.TryParse(downloadFileType, true, out DownloadFileType fileType))
            {
                return null;
            }

            // Enum.TryParse also accepts numeric strings such as "99", so this check rejects
            // values that parse but match no member.
            if (!Enum.IsDefined(typeof(DownloadFileType), fileType))
            {
                return null;
            }

            return fileType;
        }

        public static DownloadFileType ValidateDownloadFileType(string downloadFileType)
        {
            if (!Enum.TryParse(downloadFileType, true, out DownloadFileType fileType))
            {
                throw new GARTEVIOException(3002206, Global.GeneralError.GE3002206);
            }

            if (!Enum.IsDefined(typeof(DownloadFileType), fileType))
            {
                throw new GARTEVIOException(3002206, Global.GeneralError.GE3002206);
            }

            return fileType;
        }

    }
}
