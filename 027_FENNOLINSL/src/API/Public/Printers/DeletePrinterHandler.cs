/*
 * Deletes a list of printers by id through the admin manager and returns true in Data once the
 * call returns. The ids are logged with the user's display name before the delete. If the delete
 * fails, they are logged again with the exception, which is then rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public.Printers
{
    public class DeletePrinterHandler : IRequestHandler<DeletePrinterRequestModel, ResponseModel<bool>>
    {
        private readonly IAdminManager _adminManager;
        private readonly IAuthUserContext _authUserContext;
        private readonly ILog _log;

        public DeletePrinterHandler(IAdminManager adminManager, IAuthUserContext authUserContext)
        {
            _adminManager = adminManager;
            _authUserContext = authUserContext;
            _log = LogManager.GetLogger(typeof(DeletePrinterHandler));
        }

        public async Task<ResponseModel<bool>> Handle(DeletePrinterRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();
            // The ids are joined once, before the try, so both log lines show the same text; for
            // example, ids 3 and 7 give "3 7". A null id list makes string.Join throw here,
            // outside the try, so this handler does not log that case.
            var printerIds = string.Join(" ", request.PrinterIds);
            try
            {
                _log.Info("Deleting printer Ids:" + printerIds + ", access user name:" +
                          _authUserContext["USER.DISPLAY.NAME"]);
                _adminManager.DeletePrinterList(request.PrinterIds);
                response.Data = true;
            }
            catch (Exception ex)
            {
                _log.Error("Error deleting printer Ids:" + printerIds + ", access user name:" +
                           _authUserContext["USER.DISPLAY.NAME"], ex);
                throw;
            }

            return response;
        }
    }
}
