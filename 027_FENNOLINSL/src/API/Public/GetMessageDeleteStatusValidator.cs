/*
 * FluentValidation rule for the delete-status request: MessageID must not be null, empty or its
 * type's default.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageDeleteStatusValidator : AbstractValidator<PubIsMessageDeletedRequestModel>
    {
        public GetMessageDeleteStatusValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }
}
