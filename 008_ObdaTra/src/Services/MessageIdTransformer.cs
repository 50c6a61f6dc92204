using System.Threading.Tasks;

namespace FENNOLIN.SL.Context
{
    /// <summary>
    /// A message ID as the API's callers send it (number or numeric text) as the numeric ID; 0 when it
    /// is none, which the handlers answer as an invalid message.
    /// </summary>
    public class MessageIdTransformer : IMessageIdTransformer
    {
        public Task<long> Transform(object messageId)
        {
            long id;
            return Task.FromResult(messageId != null && long.TryParse(messageId.ToString().Trim(), out id) ? id : 0);
        }
    }
}
