/*
 * Result of a split request, carrying the localized outcome message text.
 */
using MediatR;

namespace FENNOLIN.SL.User.Messages.Split
{
    public class SplitModel : IRequest
    {
        public string Message { get; set; }
    }
}
