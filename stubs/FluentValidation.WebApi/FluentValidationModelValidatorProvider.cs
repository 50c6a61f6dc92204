// Stands in for FluentValidation.WebApi (package FluentValidation.WebApi): FluentValidationModelValidatorProvider
// gives Web API, for each model read from a request, a validator that runs the model type's
// FluentValidation validator (found through the IValidatorFactory); Web API puts its errors into
// ModelState under the property names. Configure(config) adds it to the configuration's services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Metadata;
using System.Web.Http.Validation;
using FluentValidation.Attributes;

namespace FluentValidation.WebApi
{
    public class FluentValidationModelValidatorProvider : ModelValidatorProvider
    {
        public FluentValidationModelValidatorProvider(IValidatorFactory validatorFactory = null)
        {
            ValidatorFactory = validatorFactory ?? new AttributedValidatorFactory();
        }

        public IValidatorFactory ValidatorFactory { get; set; }

        public static void Configure(HttpConfiguration configuration, Action<FluentValidationModelValidatorProvider> configurationExpression = null)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            var provider = new FluentValidationModelValidatorProvider();
            if (configurationExpression != null) configurationExpression(provider);
            configuration.Services.Add(typeof(ModelValidatorProvider), provider);
        }

        public override IEnumerable<ModelValidator> GetValidators(ModelMetadata metadata, IEnumerable<ModelValidatorProvider> validatorProviders)
        {
            // A property's rules run with its container's validator, so only whole models get one.
            if (metadata.ContainerType != null && !string.IsNullOrEmpty(metadata.PropertyName)) yield break;
            var validator = ValidatorFactory.GetValidator(metadata.ModelType);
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
