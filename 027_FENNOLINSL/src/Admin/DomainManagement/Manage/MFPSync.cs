/*
 * Stores a user's MFP sync ID, looked up by username, through the admin manager.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public class MFPSync
    {
        public class UpdateRequest : IRequest<bool>
        {
            public string Username { get; set; }
            public string MFPSyncID { get; set; }
        }

        public class UpdateRequestHandler : IRequestHandler<UpdateRequest, bool>
        {
            private readonly IAdminManager _adminManager;

            public UpdateRequestHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<bool> Handle(UpdateRequest request, CancellationToken cancellationToken)
            {
                this._adminManager.SetUserMFPSyncID(request.Username, request.MFPSyncID);

                // Always reports true. A failure can only reach the caller as an exception from
                // the manager.
                return true;
            }
        }

    }
}
