/*
 * Checks whether a saved message file carries a DKIM signature that verifies, using MimeKit's
 * DkimVerifier on the first DKIM-Signature header found. Every failure, including an unreadable
 * file or a missing header, is logged and reported as false instead of thrown.
 */
using log4net;
using MimeKit.Cryptography;
using MimeKit;
using System;
using System.Reflection;
using SMTPListenerAgent.Helpers;

namespace SMTPListenerAgent.Validation
{
    public class DkimValidator
    {
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool ValidateDkim(string emlFilePath)
        {
            try
            {
                var message = MimeMessage.Load(emlFilePath);

                // get DKIM Signature header
                var headerIndex = message.Headers.IndexOf(HeaderId.DkimSignature);

                // IndexOf gives -1 when no such header exists; the thrown exception lands in the
                // catch below, so the result is false.
                if (headerIndex < 0)
                {
                    throw new Exception("DKIM Signature non existent.");
                }

                var header = message.Headers[headerIndex];

                // The locator supplies the signer's public key to the verifier.
                var verifier = new DkimVerifier(new DkimKeyLocator());

                if (verifier.Verify(message, header))
                {
                    log.Info("DKIM signature is valid");
                    return true;
                }
                else
                {
                    log.Warn("DKIM signature NOT valid");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                log.ErrorFormat("Error checking DKIM: {0}", ex.Message);
                return false;
            }
        }
    }
}
