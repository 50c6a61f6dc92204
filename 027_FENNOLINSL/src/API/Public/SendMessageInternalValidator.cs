/*
 * FluentValidation rules for an internal send request. The message must be present, with a
 * non-empty recipient list in which each recipient has a username, and a non-empty document list.
 * Merge documents may not have an upload path.
 */
using FluentValidation;
using MediatR;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class SendMessageInternalValidator: AbstractValidator<PubSendInternalMessageRequestModel>
    {
        public SendMessageInternalValidator()
        {
            RuleFor(x => x.Message).NotNull();
            RuleFor(x => x.Message.Recipients).NotEmpty();
            When(x => x.Message.Agents != null, () => {
                RuleFor(x => x.Message.Agents).NotNull().WithMessage("Agents must not be null"); ;
            });
            When(x => x.Message.Trackings != null,
            () =>
            {
                RuleFor(x => x.Message.Trackings).NotNull().WithMessage("Trackings must not be null");
            });
            RuleFor(x => x.Message.Documents).NotEmpty();
            // Each recipient is checked on its own, so a list with one blank username fails even
            // if the others are filled in.
            RuleForEach(x => x.Message.Recipients).Must(x =>
            {
                return !string.IsNullOrEmpty(x.Username);
            }).WithMessage("Recipients Username must not be empty or Null");

            When(x => x.Message.Documents != null, () => {
                RuleForEach(x => x.Message.Documents).Must(x =>
                {
                    // A document passes if it is not a merge document, or if it is one with no
                    // Path: IsMerge true with a Path set fails with the cover page message.
                    return !x.IsMerge || (x.IsMerge && string.IsNullOrEmpty(x.Path));
                }).WithMessage("Cover page does not support file upload");
            });

        }
    }
}
