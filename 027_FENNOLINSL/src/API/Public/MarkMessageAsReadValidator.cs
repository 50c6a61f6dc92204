/*
 * FluentValidation rule rejecting mark-as-read requests whose MessageID is empty.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class MarkMessageAsReadValidator : AbstractValidator<PubMarkMessageAsReadRequestModel>
    {
        public MarkMessageAsReadValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }
}
