/*
 * Converts an object to int, long, bool or DateTime with System.Convert. Any conversion failure is
 * rethrown as an ArgumentException that carries a localized message, with the original exception
 * as its inner exception.
 */
using System;
using WelsaRix.Web.Localization.Global;

namespace FENNOLIN.BL.UT.Val
{
    public static class DataTypeVal
    {
        public static int ValidateInt(object val)
        {
            try
            {
                // Convert returns 0 for null instead of failing and rounds a boxed double to even,
                // so 2.5 gives 2. A text such as "2.5", or a value above Int32.MaxValue, ends in
                // the catch.
                return Convert.ToInt32(val);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ErrorMessage.InvalidInteger, ex);
            }
        }

        public static long ValidateLong(object val)
        {
            try
            {
                return Convert.ToInt64(val);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ErrorMessage.InvalidIntegrerLong, ex);
            }
        }

        public static bool ValidateBool(object val)
        {
            try
            {
                // Accepts "true" or "false" in any case, and any nonzero number as true. The text
                // "1" throws and is rewrapped.
                return Convert.ToBoolean(val);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ErrorMessage.InvalidBool, ex);
            }
        }

        public static DateTime ValidateDateTime(object val)
        {
            try
            {
                // Null gives DateTime.MinValue. Text is parsed with the current culture.
                return Convert.ToDateTime(val);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ErrorMessage.InvalidDateTime, ex);
            }
        }
    }
}
