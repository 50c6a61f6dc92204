/*
 * Starts an automatic directory sync through IADSync, passing it the request Id and the injected
 * IIdentityCollaborator, but only for one fixed Id value. It returns nothing, and any failure is
 * logged and rethrown.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using MediatR;
using System;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class AutoSync : RequestHandler<AutoSyncRequestModel>
    {
        private readonly IADSync _adSync;
        private readonly IIdentityCollaborator _collaborator;

        public AutoSync(IADSync adSync, IIdentityCollaborator collaborator)
        {
            _adSync = adSync;
            _collaborator = collaborator;
        }

        protected override void HandleCore(AutoSyncRequestModel model)
        {
            // Any Id other than this literal is ignored with no log and no error, so for those
            // requests the handler does nothing at all.
            if (model.Id == "<DOMAIN_SYNC_SIGN>")
            {
                try
                {
                    Parallel.Invoke(
                        () => _adSync.AutoSync(model.Id, _collaborator)
                    );
                }
                catch (GARTEVIOException ex)
                {
                    // Both catch branches log under DISPATCH/BUS and rethrow, so whoever calls the
                    // mediator still sees the failure.
                    LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                    throw;
                }
                catch (System.Exception ex)
                {
                    LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                    throw;
                }
            }
        }
    }
}
