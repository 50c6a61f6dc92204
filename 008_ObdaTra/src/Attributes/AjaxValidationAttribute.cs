/*
 * An MVC action filter that stops AJAX requests whose model binding failed and returns HTTP 400
 * with a JSON body that lists each field error. FindErrors turns the model state into one
 * ValidationError per error message, and keys named in Ignore are filtered out. If every error is
 * ignored, no result is set and the action runs.
 */
namespace ObdaTra.Attributes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Mvc;

	using FENNOLIN.Entity.ViewModels;

	public class AjaxValidationAttribute : ActionFilterAttribute
	{
		/// <summary>
		/// Comma-separated model-state keys to leave out. Entries are trimmed and blanks dropped,
		/// so "Name, ,Email" ignores Name and Email.
		/// </summary>
		public String Ignore { get; set; }

		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			var modelState = filterContext.Controller.ViewData.ModelState;

			if (!modelState.IsValid && filterContext.HttpContext.Request.IsAjaxRequest())
			{
				var ignore = new HashSet<String>();

				if (this.Ignore != null)
				{
					var fields = this.Ignore.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
						.Select(s => s.Trim());
					ignore.UnionWith(fields);
				}

				var errors = FindErrors(modelState)
					.Where(e => !ignore.Contains(e.Key));

				if (errors.Any())
				{
					filterContext.HttpContext.Response.StatusCode = 400;
					// Stops IIS from replacing the response body with its custom error page, so
					// the client still receives the JSON error list.
					filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;

					filterContext.Result = new JsonResult
					{
						Data = new AjaxResponse<ValidationError[]>(errors.ToArray()) { TypeName = "ValidationErrors" },
						JsonRequestBehavior = JsonRequestBehavior.AllowGet
					};

					return;
				}
			}
			else
			{
				base.OnActionExecuting(filterContext);
			}
		}

		internal static IEnumerable<ValidationError> FindErrors(ModelStateDictionary modelState)
		{
			var errors = new List<ValidationError>();

			var modelStates = from ms in modelState
							  where ms.Value.Errors.Any()
							  select new { Key = ms.Key, Errors = ms.Value.Errors };
			foreach (var state in modelStates)
			{
				var fieldKey = state.Key;

				var fieldErrors = state.Errors
					.Select(error => new ValidationError(fieldKey, error.ErrorMessage));

				errors.AddRange(fieldErrors);
			}

			return errors;
		}
	}
}
