/*
 * FluentValidation rules requiring FolderName, Downloaded and Read each to be non-empty.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageListValidator : AbstractValidator<PubGetMessageListRequestModel>
    {
        public GetMessageListValidator()
        {
            RuleFor(x => x.FolderName).NotEmpty();
            RuleFor(x => x.Downloaded).NotEmpty();
            RuleFor(x => x.Read).NotEmpty();
        }
    }
}
