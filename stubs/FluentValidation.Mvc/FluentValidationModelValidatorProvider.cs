// Stands in for FluentValidation.Mvc (package FluentValidation.Mvc5): FluentValidationModelValidatorProvider
// gives MVC, for each bound model, a validator that runs the model type's FluentValidation validator
// (found through the IValidatorFactory) and hands back its errors, which MVC's binder puts into
// ModelState under the property names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace FluentValidation.Mvc
{
    public class FluentValidationModelValidatorProvider : ModelValidatorProvider
    {
        private readonly IValidatorFactory _validatorFactory;

        public FluentValidationModelValidatorProvider(IValidatorFactory validatorFactory)
        {
            _validatorFactory = validatorFactory;
        }

        public override IEnumerable<ModelValidator> GetValidators(ModelMetadata metadata, ControllerContext context)
        {
            // A property's rules run with its container's validator, so only whole models get one.
            if (metadata.ContainerType != null && !string.IsNullOrEmpty(metadata.PropertyName)) yield break;
            var validator = _validatorFactory.GetValidator(metadata.ModelType);
            if (validator != null) yield return new FluentValidationModelValidator(metadata, context, validator);
        }
    }

    public class FluentValidationModelValidator : ModelValidator
    {
        private readonly IValidator _validator;

        public FluentValidationModelValidator(ModelMetadata metadata, ControllerContext controllerContext, IValidator validator)
            : base(metadata, controllerContext)
        {
            _validator = validator;
        }

        public override IEnumerable<ModelValidationResult> Validate(object container)
        {
            var model = Metadata.Model;
            if (model == null) return Enumerable.Empty<ModelValidationResult>();
            var result = _validator.Validate(new ValidationContext<object>(model));
            return result.Errors.Select(e => new ModelValidationResult { MemberName = e.PropertyName, Message = e.ErrorMessage }).ToList();
        }
    }
}
