/*
 * Declares FluentValidation rule sets for the list, create and delete document request models.
 * Each validator registers its rules in its constructor, and those rules are checked when a
 * request model is validated, so a request missing a required field fails before any further
 * handling.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    public class ListDocumentRequestModelValidation : AbstractValidator<ListDocumentRequestModel>
    {
        public ListDocumentRequestModelValidation()
        {
            // NotEmpty fails on null, on an empty or whitespace string, and on the property type's
            // default value.
            RuleFor(x => x.FolderID).NotEmpty();
        }
    }

    public class CreateDocumentRequestModelValidation : AbstractValidator<CreateDocumentRequestModel>
    {
        public CreateDocumentRequestModelValidation()
        {
            RuleFor(x => x.FolderID).NotEmpty();
            // Each rule reports its own failure, so a create request missing several fields yields
            // one error per missing field.
            RuleFor(x => x.UploadedFileName).NotEmpty();
            RuleFor(x => x.FolderID).NotEmpty();
            RuleFor(x => x.DocumentName).NotEmpty();
            RuleFor(x => x.Type).NotEmpty();
            RuleFor(x => x.Visibility).NotEmpty();
        }
    }

    public class DeleteDocumentRequestModelValidation : AbstractValidator<DeleteDocumentRequestModel>
    {
        public DeleteDocumentRequestModelValidation()
        {
            // Deletion needs both the document and the folder that holds it.
            RuleFor(x => x.DocumentID).NotEmpty();
            RuleFor(x => x.FolderID).NotEmpty();
        }
    }
}
