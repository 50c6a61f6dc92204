// Stands in for FluentValidation.WebApi (package FluentValidation.WebApi): FluentValidationModelValidatorProvider
// gives Web API, for each model read from a request, a validator that runs the model type's
// FluentValidation validator (found through the IValidatorFactory); Web API puts its errors into
// ModelState under the property names. 008 only names its namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Metadata;
using System.Web.Http.Validation;

namespace FluentValidation.WebApi
{
    public class FluentValidationModelValidatorProvider : ModelValidatorProvider
    {
        private readonly IValidatorFactory _validatorFactory;

        public FluentValidationModelValidatorProvider(IValidatorFactory validatorFactory)
        {
            _validatorFactory = validatorFactory;
        }

        public override IEnumerable<ModelValidator> GetValidators(ModelMetadata metadata, IEnumerable<ModelValidatorProvider> validatorProviders)
        {
            // A property's rules run with its container's validator, so only whole models get one.
            if (metadata.ContainerType != null && !string.IsNullOrEmpty(metadata.PropertyName)) yield break;
            var validator = _validatorFactory.GetValidator(metadata.ModelType);
            if (validator != null) yield return new FluentValidationModelValidator(validatorProviders, validator);
        }
    }

    public class FluentValidationModelValidator : ModelValidator
    {
        private readonly IValidator _validator;

        public FluentValidationModelValidator(IEnumerable<ModelValidatorProvider> validatorProviders, IValidator validator)
            : base(validatorProviders)
        {
            _validator = validator;
        }

        public override IEnumerable<ModelValidationResult> Validate(ModelMetadata metadata, object container)
        {
            var model = metadata.Model;
            if (model == null) return Enumerable.Empty<ModelValidationResult>();
            var result = _validator.Validate(new ValidationContext<object>(model));
            return result.Errors.Select(e => new ModelValidationResult { MemberName = e.PropertyName, Message = e.ErrorMessage }).ToList();
        }
    }
}
