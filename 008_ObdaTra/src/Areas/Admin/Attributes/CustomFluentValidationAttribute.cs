namespace ObdaTra.Attributes
{
    using System.Linq;
    using System.Web.Mvc;
    using FluentValidation;

    /// <summary>
    /// Runs the FluentValidation validator of each action argument (taken from the site's
    /// IValidatorFactory, so validators get their dependencies) and adds its failures to the model
    /// state, for AjaxValidation (ordered after it) to answer.
    /// </summary>
    public class CustomFluentValidationAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var factory = DependencyResolver.Current.GetService<IValidatorFactory>();
            if (factory == null) return;

            var modelState = filterContext.Controller.ViewData.ModelState;
            foreach (var argument in filterContext.ActionParameters.Values.Where(v => v != null))
            {
                var validator = factory.GetValidator(argument.GetType());
                if (validator == null) continue;

                foreach (var failure in validator.Validate(new ValidationContext<object>(argument)).Errors)
                {
                    // The model binder's validator provider may have added the same failure already.
                    if (modelState.ContainsKey(failure.PropertyName) && modelState[failure.PropertyName].Errors.Any(e => e.ErrorMessage == failure.ErrorMessage)) continue;
                    modelState.AddModelError(failure.PropertyName, failure.ErrorMessage);
                }
            }
        }
    }
}
