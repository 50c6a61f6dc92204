/*
 * Validates a send-message request: Message must be present, with non-empty Recipients, non-null
 * Agents and Trackings, and an address for every recipient.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// Validate PubSendMessageRequestModel.
    /// </summary>
    public class SendMessageValidator : AbstractValidator<PubSendMessageRequestModel>
    {
        public SendMessageValidator()
        {
            RuleFor(x => x.Message).NotNull();
            RuleFor(x => x.Message.Recipients).NotEmpty();
            RuleFor(x => x.Message.Agents).NotNull().WithMessage("Agents must not be null");
            RuleFor(x => x.Message.Trackings).NotNull().WithMessage("Trackings must not be null");

            RuleForEach(x => x.Message.Recipients)
                .Must(x => !string.IsNullOrEmpty(x.Address))
                .WithMessage("Recipients Address must not be empty or Null");

            // A document with IsMerge set fails if it has a Path. For example, IsMerge true with
            // Path "a.pdf" fails, while IsMerge false passes whatever its Path is. The rule is
            // skipped when Documents is null.
            RuleForEach(x => x.Message.Documents)
                .Must(x=>!x.IsMerge || (x.IsMerge && string.IsNullOrEmpty(x.Path)))
                .WithMessage("Cover page does not support file upload")
                .When(x => x.Message.Documents != null);
        }
    }
}
