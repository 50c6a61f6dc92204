/*
 * Adds internal users picked by ID to the recipient grid's list. Grid rows for users who were
 * picked again are removed first. The chosen users are loaded through an object retrieval scoped
 * to the delegator or the signed-in user, then appended after the remaining rows.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;

using MediatR;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.New {
	public sealed class AddRecpFromInternal {
		public AddRecpFromInternal() {
		}

		public class Response : IRequest {
			public List<OBRecipientVM> RecpList { get; set; }

			public Response() {
			}
		}

		public class Model : IRequest<Response> {
			public String[] SelectedUserId { get; set; }
			public String RecpGridData { get; set; }
			public String DelegatorID { get; set; }

			public Model() {
			}
		}

		/// <summary>
		/// Command Handler
		/// </summary>
		public sealed class AddRecpFromInternalCommandHandler : IRequestHandler<Model, Response> {
			private readonly IAuthUserContext _authUserContext;

			public AddRecpFromInternalCommandHandler(IAuthUserContext authUserContext) {
				this._authUserContext = authUserContext;
			}

			public async Task<Response> Handle(Model model, CancellationToken cancellationToken) {
				Response retObj = new Response();

				long FxUserID = ConversionUtils.ConvertToLong(this._authUserContext["FxUserID"]);
				long delegatorID = 0;
				if (!string.IsNullOrEmpty(model.DelegatorID)) {
					delegatorID = ConversionUtils.ConvertToLong(model.DelegatorID);
				}

				// The retrieval uses the delegator ID when it is above zero, otherwise FxUserID.
				IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval((delegatorID > 0) ? delegatorID : FxUserID);

				List<OBRecipientVM> currentRecpList = JsonConvert.DeserializeObject<List<OBRecipientVM>>(model.RecpGridData);
				List<String> selectedUser = new List<String>();

				if (model.SelectedUserId != null) {
					selectedUser = model.SelectedUserId.ToList();
				}

				// Removing existing rows whose UserIDVM equals a selected ID means a re-selected
				// user is replaced rather than listed twice.
				if (currentRecpList.Any() && selectedUser.Any()) {
					selectedUser = selectedUser.Distinct().ToList();
					foreach (var select in selectedUser) {
						currentRecpList.RemoveAll(a => a.UserIDVM.Equals(select));
					}
				}

				// The IDs are passed as one comma-joined string. A null selection becomes an empty
				// string.
				List<OBRecipientVM> RecpList = ConversionUtils.CreateOBRecipient(objRetrieval.GetInternalUserList(String.Join(",", model.SelectedUserId ?? new String[0])));

				retObj.RecpList = new List<OBRecipientVM>();
				// Remaining grid rows come first, then the newly loaded users.
				retObj.RecpList.AddRange(currentRecpList);
				retObj.RecpList.AddRange(RecpList);

				ConversionUtils.ResetOBRecipientSeqForView(retObj.RecpList);
				return retObj;
			}
		}
	}
}
