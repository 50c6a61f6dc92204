using System;
using System.Buffers;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using MimeKit;

using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

using log4net;
using System.Reflection;

namespace SMTPListenerAgent.Providers
{
    /// <summary>
    /// This class is responsible for storing received messages in the local inbox directory.
    /// </summary>
    public class SmtpMessageStore : MessageStore
    {
        private string _inboxDirectory;
        /// <summary>
        /// Defines where EMLs received by this listener will be stored.
        /// </summary>
        public SmtpMessageStore(string inboxDirectory)
        {
            _inboxDirectory = inboxDirectory;
        }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            // This copies the whole sequence, possibly multi-segment, into one array, so memory
            // grows with message size.
            byte[] messageBuffer = buffer.ToArray(); //EML Content
            
            // A fresh GUID per message keeps file names unique across concurrent sessions. The
            // directory must already exist; otherwise File.Create throws and the client gets
            // TransactionFailed.
            string emlPath = Path.Combine(_inboxDirectory, String.Format("{0}.eml", Guid.NewGuid()));

            try
            {
                WriteBufferToFile(messageBuffer, emlPath); //Writes EML content to an EML file
            }
            catch (Exception)
            {
                // The error is already logged in WriteBufferToFile. The client only sees a failed
                // transaction.
                return Task.FromResult(SmtpResponse.TransactionFailed);
            }

            return Task.FromResult(SmtpResponse.Ok);
        }

        /// <summary>
        /// Receives an "EML content" byte array and copies its content to a physical file in filePath.
        /// </summary>
        /// <param name="buffer">Array of bytes, containing EML data</param>
        /// <param name="filePath">Path of the physical EML file where the content will be written</param>
        private void WriteBufferToFile(byte[] buffer, string filePath)
        {
            try
            {
                // File.Create overwrites an existing file. The using block closes the handle
                // before SaveAsync reports Ok.
                using (FileStream fileStream = File.Create(filePath))
                {
                    fileStream.Write(buffer, 0, buffer.Length);
                }
            }
            catch (Exception e) 
            {
                log.ErrorFormat("Error writing EML to file {0}: {1}", filePath, e.Message);
                // The exception is rethrown so SaveAsync can turn it into an SMTP response.
                throw;
            }
        }
    }
}
