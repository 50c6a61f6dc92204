/*
 * FluentValidation rule rejecting read-status requests whose MessageID is empty.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageReadStatusValidator : AbstractValidator<PubIsMessageReadRequestModel>
    {
        public GetMessageReadStatusValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }
}
