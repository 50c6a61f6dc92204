/*
 * Internal contract that sends an email described by an OAuth SMTP model and returns the response
 * asynchronously.
 */
using System.Threading.Tasks;
using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers
{
    interface ISmtpEmailHandler
    {
        Task<EmailResponse> HandleAsync(SmtpOAuthModel model);
    }
}
