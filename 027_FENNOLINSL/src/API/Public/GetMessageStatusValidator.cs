/*
 * FluentValidation rule rejecting message-status requests whose MessageID is empty.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageStatusValidator : AbstractValidator<PubGetMessageStatusRequestModel>
    {
        public GetMessageStatusValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }
}
