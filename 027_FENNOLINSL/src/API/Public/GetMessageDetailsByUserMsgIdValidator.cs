/*
 * FluentValidation rule requiring UserMsgId to be non-null, non-empty and not just whitespace.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageDetailsByUserMsgIdValidator : AbstractValidator<PubGetMessageDetailsByUserMsgIdRequestModel>
    {
        public GetMessageDetailsByUserMsgIdValidator()
        {
            RuleFor(x => x.UserMsgId).NotEmpty();
        }
    }
}
