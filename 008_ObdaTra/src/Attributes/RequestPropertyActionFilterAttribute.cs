/*
 * An action filter that checks the IDs carried in bound action arguments against the signed-in
 * user's role and domain permissions before the action runs. Each of the six comma-separated
 * properties names model properties to read by reflection. MapRequestValues turns these into
 * key/value pairs, and the matching HasPermissionFor method checks each value against the database
 * through the resolved user manager. Errors from all checks are pooled, and if any exist
 * BadRequestResponse throws with the first message. The checks run only when model state is valid
 * and the user is authenticated. Roles containing "system" are exempted from the domain
 * comparisons.
 */
namespace ObdaTra.Attributes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Security.Claims;
	using System.Security.Principal;
	using System.Web.Mvc;

	using FENNOLIN.Entity.Constants;
	using FENNOLIN.Entity.Msg;
	using FENNOLIN.Entity.Dir;
	using FENNOLIN.SL.Managers;
	using FENNOLIN.SL.Context;
	using Newtonsoft.Json;
	using System.Web;
	using FENNOLIN.Entity.ViewModels;
	using System.Data.Entity;
	using FENNOLIN.Entity.Doc;

	public class RequestPropertyActionFilterAttribute : ActionFilterAttribute
	{
		/// <summary>
		/// Reassigned from the dependency resolver on every authenticated call; it supplies the
		/// DbContext used for all entity lookups.
		/// </summary>
		private GartevioAppUserManager _manager;

		private FENNOLIN.SL.Context.IAuthUserContext _authUserContext;

		/// <summary>
		/// Backing cache for AllowedDomains. It is set to null at the start of each call, so one
		/// request never reuses another request's domain list.
		/// </summary>
		private string[] _allowedDomains;

		/// <summary>
		/// The services and cache above are instance fields rewritten per call, so all checking
		/// happens under this lock to serialize requests that share this attribute instance.
		/// </summary>
		private readonly object _syncRoot = new object();

		public string Domains { get; set; }
		public string Users { get; set; }
		public string Documents { get; set; }
		public string AddressBooks { get; set; }
		public string Contacts { get; set; }
		public string Messages { get; set; }

		internal class PermissionValidationResponse
		{
			public PermissionValidationResponse()
			{
				Errors = new List<FENNOLIN.Entity.ViewModels.ValidationError>();
			}

			public IList<FENNOLIN.Entity.ViewModels.ValidationError> Errors { get; set; }

			public Boolean IsSuccess
			{
				get
				{
					// Success simply means no error was collected; a check that finds nothing to
					// inspect also succeeds.
					return Errors.Count() <= 0;
				}
			}
		}
		internal class RequestDictionaryValue
		{
			public String Key { get; set; }
			public Object Value { get; set; }
		}



		/// <summary>
		/// Invalid model state skips every permission check, which leaves the response to whatever
		/// handles validation errors.
		/// </summary>
		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			if (!filterContext.Controller.ViewData.ModelState.IsValid)
				return;
			var isAuthenticated = filterContext.RequestContext.HttpContext.User.Identity.IsAuthenticated;
			// Unauthenticated requests run no checks and never reach base.OnActionExecuting.
			if (isAuthenticated)
			lock (_syncRoot)
			{

				_authUserContext = (IAuthUserContext)DependencyResolver.Current.GetService(typeof(IAuthUserContext));
				_manager = (GartevioAppUserManager)DependencyResolver.Current.GetService<GartevioAppUserManager>();
				// Clears the domain cache so AllowedDomains re-reads the permission claim for the
				// current user.
				_allowedDomains = null;

				var errors = new List<FENNOLIN.Entity.ViewModels.ValidationError>();


				// Each block follows the same pattern: split the names, collect their values from
				// the action arguments, run the matching check and pool any errors. A null
				// property skips that check entirely.
				if (this.Domains != null)
				{
					var domainProperties = this.Domains.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
					.Select(s => s.Trim());

					var domainPropertyParameters = MapRequestValues(filterContext.ActionParameters.Values, domainProperties);

					var response = this.HasPermissionForDomains(domainPropertyParameters);
					if (!response.IsSuccess)
					{
						errors.AddRange(response.Errors);
					}

				}

				if (this.Users != null)
				{
					var userProperties = this.Users.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
					.Select(s => s.Trim());

					var userPropertyParameters = MapRequestValues(filterContext.ActionParameters.Values, userProperties);

					var response = this.HasPermissionForUsers(userPropertyParameters);
					if (!response.IsSuccess)
					{
						errors.AddRange(response.Errors);
					}
				}

				if (this.AddressBooks != null)
				{
					var adhocProperties = this.AddressBooks.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => s.Trim());

					var addressBookParameters = MapRequestValues(filterContext.ActionParameters.Values, adhocProperties);

					var response = this.HasPermissionForAddressBooks(addressBookParameters);
					if (!response.IsSuccess)
					{
						errors.AddRange(response.Errors);
					}
				}

				if (this.Contacts != null)
				{
					var recipientProperties = this.Contacts.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
						.Select(s => s.Trim());

					var recipientParameters = this.MapRequestValues(filterContext.ActionParameters.Values, recipientProperties);


					var response = this.HasPermissionForContacts(recipientParameters);

					if (!response.IsSuccess)
						errors.AddRange(response.Errors);
				}

				if (this.Documents != null)
				{
					var documentProperties = this.Documents.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
						.Select(s => s.Trim());

					var documentParameters = this.MapRequestValues(filterContext.ActionParameters.Values, documentProperties);

					var response = this.HasPermissionForDocuments(documentParameters);

					if (!response.IsSuccess)
						errors.AddRange(response.Errors);
				}

				if (this.Messages != null)
				{
					var messageProperties = this.Messages.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
						.Select(s => s.Trim());

					var messageParameters = this.MapRequestValues(filterContext.ActionParameters.Values, messageProperties);

					var response = this.HasPermissionForMessages(messageParameters);

					if (!response.IsSuccess)
						errors.AddRange(response.Errors);
				}

				// Only the first pooled error reaches the client, because BadRequestResponse
				// throws with that single message.
				if (errors.Count > 0)
				{
					BadRequestResponse(filterContext, errors.ToArray());
					return;
				}

				base.OnActionExecuting(filterContext);
			}
		}



		/// <summary>
		/// Lazily deserializes the "USER.DOMAIN.PERMISSION" context value as a JSON string array.
		/// For example, ["3","8"] gives two allowed domain IDs, and a DomainID of 5 then fails
		/// Contains("5").
		/// </summary>
		private string[] AllowedDomains
		{
			get
			{
				// Returns the domains in a string array data type
				if (this._allowedDomains != null)
					return _allowedDomains;



				var domains = this._authUserContext["USER.DOMAIN.PERMISSION"];
				_allowedDomains = JsonConvert.DeserializeObject<string[]>(domains);

				return _allowedDomains;
			}
		}

		/// <summary>
		/// A message is identified in one of two ways. A non-numeric value or "0" is matched on
		/// MID. Otherwise the parsed number is matched on either MessageNo or MessageID, so "42"
		/// finds a message whose number or ID is 42. Unknown messages add no error.
		/// </summary>
		private PermissionValidationResponse HasPermissionForMessages(IEnumerable<RequestDictionaryValue> requestValues)
		{
			var result = new PermissionValidationResponse();


			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;

				var paramMessageId = value.Value.ToString();

				long longValue = 0;
				Message message = null;

				if (!long.TryParse(paramMessageId, out longValue) || paramMessageId == "0")
				{
					message = this._manager.DbContext.Messages.FirstOrDefault(x => x.MID == paramMessageId);
				}
				else
				{
					message = this._manager.DbContext.Messages.FirstOrDefault(x => x.MessageNo == longValue || x.MessageID == longValue);
				}

				if (message != null)
				{
					var loggedUser = long.Parse(this._authUserContext["FxUserID"]);
					// Prefers the logged user's own owner row. If there is none, it falls back to
					// any owner row of the message, and that row decides the domain check below.
					var owner = _manager.DbContext.Owners.FirstOrDefault(x => x.MessageID == message.MessageID && x.UserID == loggedUser)
						?? _manager.DbContext.Owners.FirstOrDefault(x => x.MessageID == message.MessageID);

					// Only owners other than the logged user are checked. An error is added only
					// for roles containing "domain" but not "system" whose allowed list lacks the
					// owner's domain; all other roles pass.
					if (owner != null && owner.UserID.ToString() != loggedUser.ToString())
					{
						var role = this._authUserContext[ClaimTypes.Role].ToLower();
						if (!role.Contains("system") && role.Contains("domain") && !this.AllowedDomains.Contains(owner.DomainID.ToString()))
						{
							result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the message request."));
						}
					}
				}
			}


			return result;
		}

		/// <summary>
		/// Non-numeric or "0" IDs and unknown contacts add no error. The contact's owner and
		/// "system" roles pass. Other users need the contact's domain in AllowedDomains. Any
		/// exception, such as a missing FxUserID or role, becomes an error for that key.
		/// </summary>
		private PermissionValidationResponse HasPermissionForContacts(IEnumerable<RequestDictionaryValue> requestValues)
		{

			var result = new PermissionValidationResponse();

			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;
				try
				{
					long longContactId = 0;
					var strContactId = value.Value.ToString();

					if (!long.TryParse(strContactId, out longContactId) || strContactId == "0")
						continue;

					var contact = _manager.DbContext.Contacts.FirstOrDefault(x => x.ContactID == longContactId);

					if (contact != null)
					{
						if (contact.UserID.ToString() == this._authUserContext["FxUserID"])
							continue;

						var role = this._authUserContext[ClaimTypes.Role].ToLower();

						if (role.Contains("system"))
							continue;

						if (role.Contains("domain"))
						{
							if (!this.AllowedDomains.Contains(contact.DomainID.ToString()))
								result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the contact request."));
						}
						else
						{
							if (!this.AllowedDomains.Contains(contact.DomainID.ToString()))
								result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the contact request."));
						}
					}
				}
				catch
				{
					result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the contact request."));
				}
			}

			return result;
		}

		/// <summary>
		/// Parses as Int32, so a numeric value beyond Int32's range is skipped like a non-numeric
		/// one. Owners and "system" roles pass, and so does a public-access book or one whose
		/// domain is allowed. Anything else, or any exception, adds an error.
		/// </summary>
		private PermissionValidationResponse HasPermissionForAddressBooks(IEnumerable<RequestDictionaryValue> requestValues)
		{
			PermissionValidationResponse result = new PermissionValidationResponse();

			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;

				try
				{
					Int32 intAddressBookId = 0;
					var strAddressBookId = value.Value.ToString();

					if (!Int32.TryParse(strAddressBookId, out intAddressBookId) || strAddressBookId == "0")
						continue;

					var addressBook = _manager.DbContext.AddrBooks.FirstOrDefault(x => x.AddrBookID == intAddressBookId);

					if (addressBook != null)
					{
						if (addressBook.UserID.ToString() == this._authUserContext["FxUserID"])
							continue;

						var role = this._authUserContext[ClaimTypes.Role].ToLower();

						if (role.Contains("system"))
							continue;

						if (role.Contains("domain"))
						{
							if (this.AllowedDomains.Contains(addressBook.DomainID.ToString()) || addressBook.VisibilityID == (int)ListVisibility.PublicAccess)
								continue;

							result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the address book request."));
						}
						else
						{
							if (!this.AllowedDomains.Contains(addressBook.DomainID.ToString()))
							{
								if (addressBook.VisibilityID == (int)ListVisibility.PublicAccess)
									continue;
								result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the address book request."));
							}
						}
					}
				}
				catch
				{
					result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to complete the address book request."));
				}
			}

			return result;
		}

		/// <summary>
		/// "system" roles pass. Documents accepted by DocumentExistInUserDomain pass. Otherwise
		/// only roles containing "domain" can pass, and only when DocumentExistInDomain agrees;
		/// every other role is rejected.
		/// </summary>
		private PermissionValidationResponse HasPermissionForDocuments(IEnumerable<RequestDictionaryValue> requestValues)
		{
			var result = new PermissionValidationResponse();

			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;

				try
				{
					var strDocumentId = value.Value.ToString();
					long longDocumentId = 0;

					if (!long.TryParse(strDocumentId, out longDocumentId) || strDocumentId == "0")
						continue;

					if (string.IsNullOrEmpty(strDocumentId))
						continue;

					var role = this._authUserContext[ClaimTypes.Role].ToLower();

					if (role.Contains("system"))
						continue;

					if (DocumentExistInUserDomain(longDocumentId, this._authUserContext["FxUserID"]))
						continue;

					if (role.Contains("domain"))
					{
						if (!DocumentExistInDomain(longDocumentId, this.AllowedDomains))
							result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the document request."));
					}
					else
					{
						result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the document request."));
					}
				}
				catch
				{
					result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the document request."));
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true when the document does not exist, when its folder's visibility is public,
		/// group or user access, or when the given user owns it. If no folder row matches, the raw
		/// query yields 0 and the ownership test decides. A non-numeric userId makes long.Parse
		/// throw, which the caller turns into an error.
		/// </summary>
		private bool DocumentExistInUserDomain(Object documentId, string userId)
		{
			var isDocumentUserExerpt = true;

			// Unboxes with (long), so documentId must be a boxed long; the only caller passes the
			// parsed long.
			var document = this._manager.DbContext.Documents.FirstOrDefault(x => x.DocumentID == (long)documentId);
			if (document != null)
			{
				var visibilityId = _manager.DbContext.Database.SqlQuery<int>("select xVisibilityID from fxtb_Documents_Folders where xDocFolderID = @p0", document.FolderID).FirstOrDefault();

				if (visibilityId == (int)ListVisibility.PublicAccess || visibilityId == (int)ListVisibility.GroupAccess || visibilityId == (int)ListVisibility.UserAccess)
				{
					isDocumentUserExerpt = true;
				}
				else
				{
					if (document.UserID == long.Parse(userId))
					{
						isDocumentUserExerpt = true;
					}
					else
					{
						isDocumentUserExerpt = false;
					}
				}
			}




			return isDocumentUserExerpt;
		}
		/// <summary>
		/// A missing document or a domain-wide document counts as allowed. Otherwise the document's
		/// DomainID, as a string, must appear in domainIds.
		/// </summary>
		private bool DocumentExistInDomain(Object documentId, String[] domainIds)
		{
			var isDocumentExist = true;



			var document = this._manager.DbContext.Documents.FirstOrDefault(x => x.DocumentID == (long)documentId);

			if (document == null)
				return true;

			if (document != null && document.IsDomainDoc)
				return true;

			if (document != null)
				isDocumentExist = domainIds.Contains(document.DomainID.ToString());


			return isDocumentExist;
		}

		/// <summary>
		/// Values are compared as strings. Empty, "0" and the logged user's own FxUserID pass, as
		/// do "system" roles. Otherwise only "domain" roles can pass, and only when the target user
		/// is in an allowed domain; every other role is rejected.
		/// </summary>
		private PermissionValidationResponse HasPermissionForUsers(IEnumerable<RequestDictionaryValue> requestValues)
		{
			PermissionValidationResponse result = new PermissionValidationResponse();

			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;

				try
				{
					var strUserId = value.Value.ToString();


					if (string.IsNullOrEmpty(strUserId) || strUserId == "0")
						continue;

					if (strUserId.Equals(this._authUserContext["FxUserID"].ToString()))
						continue;

					if (strUserId.Equals(this._authUserContext["FxUserID"].ToString()))
						continue;

					var role = this._authUserContext[ClaimTypes.Role].ToLower();

					if (role.Contains("system"))
						continue;

					if (role.Contains("domain"))
					{
						if (!UserExistInDomain(value.Value, this.AllowedDomains))
							result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the request user. "));
					}
					else
					{
						result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the request user. "));
					}
				}
				catch
				{
					result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the request user. "));
				}
			}


			return result;
		}
		/// <summary>
		/// A numeric value is matched on UserID and anything else on UID. The (String) cast throws
		/// for a non-string, non-numeric object, and the caller catches that as an error. An
		/// unknown user returns false.
		/// </summary>
		private bool UserExistInDomain(Object userId, String[] domainIds)
		{
			long userIdLong;
			FENNOLIN.Entity.Dir.User user = null;


			if (long.TryParse(userId.ToString(), out userIdLong))
			{
				user = _manager.DbContext.FxUsers.FirstOrDefault(x => x.UserID == userIdLong);
			}
			else
			{
				user = _manager.DbContext.FxUsers.FirstOrDefault(x => x.UID == (String)userId);
			}

			if (user != null)
				return domainIds.Contains(user.DomainID.ToString());

			return false;
		}

		/// <summary>
		/// Reads the permission claim directly rather than through AllowedDomains and compares each
		/// value's string form. For example, with ["3","8"], a value of 3 passes and 5 adds an
		/// error. Null, empty and "0" are skipped.
		/// </summary>
		private PermissionValidationResponse HasPermissionForDomains(IEnumerable<RequestDictionaryValue> requestValues)
		{

			PermissionValidationResponse result = new PermissionValidationResponse();

			var role = this._authUserContext[ClaimTypes.Role].ToLower();

			if (role.Contains("system"))
				return result;

			string[] domainIds = JsonConvert.DeserializeObject<string[]>(_authUserContext["USER.DOMAIN.PERMISSION"]);

			foreach (var value in requestValues)
			{
				if (value.Value == null)
					continue;

				if (value.Value.ToString() == "0")
					continue;

				if (string.IsNullOrEmpty(value.Value.ToString()))
					continue;

				var hasPermission = domainIds.Contains(value.Value.ToString());
				if (!hasPermission)
					result.Errors.Add(new FENNOLIN.Entity.ViewModels.ValidationError(value.Key, "Unable to process the request domain."));
			}

			return result;
		}

		/// <summary>
		/// Sets an empty result and then throws a plain Exception carrying the first error's
		/// message, so the request ends through exception handling, not through a 400 response. The
		/// caller invokes this only when at least one error exists.
		/// </summary>
		private void BadRequestResponse(ActionExecutingContext filterContext, FENNOLIN.Entity.ViewModels.ValidationError[] validationErrors)
		{
			var validationError = validationErrors.FirstOrDefault();

			filterContext.Result = new EmptyResult();
			throw new Exception(validationError.Message);
		}

		/// <summary>
		/// A lazy iterator that runs one pass per property name over every non-null action
		/// argument. GetProperty finds public properties by exact-case name, so arguments without
		/// that property contribute nothing. Arrays are expanded and their null elements dropped.
		/// For example, Users = "UserID,Recipients" with UserID = 5 and Recipients = [7, null, 9]
		/// yields (UserID,5), (Recipients,7), (Recipients,9).
		/// </summary>
		private IEnumerable<RequestDictionaryValue> MapRequestValues(IEnumerable<Object> parameters, IEnumerable<string> properties)
		{
			foreach (var property in properties)
			{
				foreach (var parameter in parameters)
				{
					if (parameter == null)
						continue;

					var propertyInfo = parameter.GetType().GetProperty(property);

					if (propertyInfo == null)
						continue;

					var propertyValue = propertyInfo.GetValue(parameter, null);

					if (propertyValue == null)
						continue;

					if (propertyValue.GetType().IsArray)
					{
						foreach (var v in GetEnumerateOfObject(propertyValue))
						{
							if (v != null)
								yield return new RequestDictionaryValue { Key = property, Value = v };
						}
					}
					else
					{
						yield return new RequestDictionaryValue { Key = property, Value = propertyValue };
					}
				}
			}
		}

		/// <summary>
		/// Iterates an array value through the non-generic IEnumerable, so arrays of any element
		/// type can be flattened into objects.
		/// </summary>
		private IEnumerable<Object> GetEnumerateOfObject(Object propValue)
		{
			var enumerableProperty = propValue as System.Collections.IEnumerable;
			foreach (var value in enumerableProperty)
			{
				yield return value;
			}
		}

		private IEnumerable<Object> GetEnumeration(Object property)
		{
			yield return property.GetType().GetEnumValues();
		}
	}
}
