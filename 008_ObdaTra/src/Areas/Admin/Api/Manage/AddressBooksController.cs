/*
 * Exposes the admin address-book endpoints as thin MVC actions. Each action binds a request object
 * from the query string or form, sometimes overwrites its domain and user fields from
 * IAuthUserContext, and sends it through IMediator. It then either returns the handler's result as
 * JSON or returns an empty body. The two injected fields are the only state and never change after
 * construction. Every action carries PermissionAuthorize with access id ADA11: CanRead on the
 * Read, Populate and Add actions, and CanWrite on Test, Save, Delete and Move.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using static FENNOLIN.SL.Admin.DomainManagement.AddressBooks;
using FENNOLIN.SL.API.Common;
using FENNOLIN.SL.Context;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Manage
{
	/// <summary>
	/// RouteArea with no explicit prefix puts the area name in the URL, so these actions sit under
	/// Admin/AddressBooks. Each action's own Route attribute replaces the class-level {action}
	/// template with a fixed name such as ReadAddr.
	/// </summary>
	[RouteArea("Admin"), RoutePrefix("AddressBooks"), Route("{action}")]
	public class AddressBooksController : Controller
	{
		#region Initializations

		/// <summary>
		/// Set once by the constructor. Every action hands its request object to this mediator
		/// instead of doing the work itself.
		/// </summary>
		private readonly IMediator _mediator;
		private readonly IAuthUserContext _authUserContext;
		public AddressBooksController(IMediator mediator, IAuthUserContext authUserContext)
		{
			this._mediator = mediator;
			this._authUserContext = authUserContext;
		}

		#endregion Initializations

		/// <summary>
		/// nameof(Read) + "Addr" gives the route ReadAddr. These distinct URLs are what let MVC
		/// tell the Read overloads apart, since it cannot choose between same-named actions by
		/// parameter type alone.
		/// </summary>
		[HttpGet, Route(nameof(Read) + "Addr"), AllowGetValidateAntiforgeryToken]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainManagement.AddressBookMainGrid.Query query)
		{
			// The domain and user fields are overwritten from the signed-in user's context, so any
			// values the client sent for them are discarded before the query reaches its handler.
			query.DomainId = this._authUserContext["DomainConfigID"];
			query.DomainName = this._authUserContext["DomainConfigName"];
			query.UserId = this._authUserContext["FxUserID"];
			query.UserName = this._authUserContext.Username;

			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		/// <summary>
		/// Unlike ReadAddr, this query is sent exactly as bound, so its Id, DomainId and UserId
		/// come from the request; these are the property names listed on
		/// RequestPropertyActionFilter.
		/// </summary>
		[HttpGet, Route(nameof(Read) + "AddrContact"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(AddressBooks = "Id", Domains = "DomainId", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainManagement.AddressBookContactGrid.Query query)
		{
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpGet, Route(nameof(Read) + "AddrContactGrp"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(AddressBooks = "Id", Domains = "DomainId", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainManagement.AddressBookContactGroupGrid.Query query)
		{
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpGet, Route(nameof(Populate) + "ContactAddrBookList"), AllowGetValidateAntiforgeryToken]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Populate(FENNOLIN.SL.Admin.DomainManagement.ReinitAddrBook.Query query)
		{
			// Same context stamping as ReadAddr: domain id and name, user id and username replace
			// whatever the request carried.
			query.DomainId = this._authUserContext["DomainConfigID"];
			query.DomainName = this._authUserContext["DomainConfigName"];
			query.UserId = this._authUserContext["FxUserID"];
			query.UserName = this._authUserContext.Username;
			ViewBag.IsAdmin = true;

			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		/// <summary>
		/// Sent as bound; only the Id property is named to the filter here, with no domain or user
		/// fields.
		/// </summary>
		[HttpGet, Route(nameof(Populate) + "AddrBooks"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(AddressBooks = "Id")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Populate(FENNOLIN.SL.Admin.DomainManagement.GetAddrBook.Query query)
		{
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpGet, Route(nameof(Populate) + "Contact"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Contacts = "Id")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Populate(FENNOLIN.SL.Admin.DomainManagement.GetContact.Query query)
		{
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		/// <summary>
		/// Test and the ReadData overload below take the same TestReadQuery and send it the same
		/// way. They differ only in permission (CanWrite here, CanRead there) and in ReadData's
		/// raised JSON length limit.
		/// </summary>
		[HttpPost, Route(nameof(Test) + "Connection"), RequestPropertyActionFilter(Domains = "DomainID", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task<JsonResult> Test(TestReadQuery query)
		{
			var result = await _mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpPost, Route(nameof(Read) + "Data"), RequestPropertyActionFilter(Domains = "DomainID", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Read(TestReadQuery query)
		{
			var result = await _mediator.Send(query);
      // The result is built by hand instead of with Json() so MaxJsonLength can be set to
      // int.MaxValue. Under the serializer's default limit, a large result would fail during
      // serialization instead of being returned.
      return new JsonResult() { Data = result // serialize object and return as json string
                   , JsonRequestBehavior = JsonRequestBehavior.AllowGet, MaxJsonLength = int.MaxValue
      };
		}
		
		[HttpPost, Route(nameof(Save) + "AddrBooks"), RequestPropertyActionFilter(AddressBooks = "Id", Domains = "DomainID", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Save(RecordQuery model)
		{
			// Only UserId is taken from context; Id, DomainID and the rest of the record come from
			// the form. With a plain Task return the response body is empty, so a caller learns
			// the outcome only from the HTTP status.
			model.UserId = _authUserContext["FxUserID"];
			await _mediator.Send(model);
		}

		[HttpPost, Route(nameof(Save) + "Contact"), RequestPropertyActionFilter(Contacts = "ContactID", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task<JsonResult> Save(FENNOLIN.SL.Admin.DomainManagement.AddrBookContact.SaveQuery query)
		{
			// The user is stamped from context, while ContactID stays as posted; the returned JSON
			// is whatever the save handler produces.
			query.UserId = this._authUserContext["FxUserID"];
			
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpPost, Route(nameof(Save) + "ContactGrp"), RequestPropertyActionFilter(AddressBooks = "AddrBookID", Users = "UserId")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Save(FENNOLIN.SL.Admin.DomainManagement.AddrBookContactGrp.Query query)
		{
			query.UserId = this._authUserContext["FxUserID"];
			await this._mediator.Send(query);
		}

		/// <summary>
		/// Ids is sent as bound, with no user or domain stamped from context, and the response is
		/// empty.
		/// </summary>
		[HttpPost, Route(nameof(Delete) + "AddrBooks"), RequestPropertyActionFilter(AddressBooks = "Ids")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Delete(DeleteRecords model)
		{
			await _mediator.Send(model);
		}

		[HttpPost, Route(nameof(Delete) +"Contact"), RequestPropertyActionFilter(Contacts = "Ids")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Delete(FENNOLIN.SL.Admin.DomainManagement.AddrBookContact.DeleteContactRecords model)
		{
      await _mediator.Send(model);
		}
		
		/// <summary>
		/// The two Move overloads are told apart only by their routes, MoveToContact and
		/// MoveToDomain. Here AddrBookID names the target book and Ids the contacts.
		/// </summary>
		[HttpPost, Route(nameof(Move) + "ToContact"), RequestPropertyActionFilter(AddressBooks = "AddrBookID", Contacts = "Ids")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Move(FENNOLIN.SL.Admin.DomainManagement.AddrBookContact.MoveToContactRecords model)
		{
			await _mediator.Send(model);
		}
		
		/// <summary>
		/// DomainId is the target domain and Ids the address books to move; both are taken from the
		/// request unchanged.
		/// </summary>
		[HttpPost, Route(nameof(Move) + "ToDomain"), RequestPropertyActionFilter(Domains = "DomainId", AddressBooks = "Ids")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanWrite = true)]
		public async Task Move(MoveToDomainRecords model)
		{
			await _mediator.Send(model);
		}
		
		[HttpPost, Route(nameof(Add) + "GenericContactGrp")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Add(FENNOLIN.SL.Admin.DomainManagement.AddrBookContactGrp.GenericQuery query)
		{
			// The Add actions stamp only UserId, unlike ReadAddr and PopulateContactAddrBookList,
			// which also set the domain fields.
			query.UserId = this._authUserContext["FxUserID"];
			
			var result = await this._mediator.Send(query);
			
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpPost, Route(nameof(Add) + "GenericContact")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Add(FENNOLIN.SL.Admin.DomainManagement.AddrBookContact.GenericQuery query)
		{
			query.UserId = this._authUserContext["FxUserID"];
			
			var result = await this._mediator.Send(query);
			
			return Json(result, JsonRequestBehavior.AllowGet);
		}
		
		[HttpPost, Route(nameof(Add) + "FromAddrBookContact")]
		[PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
		public async Task<JsonResult> Add(FENNOLIN.SL.Admin.DomainManagement.AddrBookContact.FromAddrBookQuery query)
		{
			// Same pattern as the generic Add actions: the user comes from context, everything
			// else from the posted query.
			query.UserId = this._authUserContext["FxUserID"];
			
			var result = await this._mediator.Send(query);
			return Json(result, JsonRequestBehavior.AllowGet);
		}
	}
}
