/*
 * Carries id-and-message pairs. Messages has no initializer, so it is null until assigned.
 */
using System.Collections.Generic;

namespace FENNOLIN.Entity.Api
{
    public class ResponseMessageList
    {
        public List<ResponseMessage> Messages { get; set; }
    }

    public class ResponseMessage
    {
        public string Id { get; set; }
        public string Message { get; set; }
    }
}
