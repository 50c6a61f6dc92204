/*
 * Rejects subject updates whose message ID or new subject value is empty.
 */
using FluentValidation;
using MediatR;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class UpdateMessageSubjectValidator: AbstractValidator<UpdateMessageSubject>
    {
        public UpdateMessageSubjectValidator()
        {
            RuleFor(x => x.MessageId).NotEmpty();
            RuleFor(x => x.Value).NotEmpty();
        }
    }
}
