/*
 * Lists every printer from the configuration store as id, label, name and description. A null or
 * empty result becomes an empty sequence, so Data is never null on return. A failure while
 * fetching the list is logged with the user's display name and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public.Printers
{
    public class ListPrinterHandler : IRequestHandler<GetListPrinterRequestModel,
        ResponseModel<IEnumerable<PrinterResponseModel>>>
    {
        private readonly IAuthUserContext _authUserContext;
        private readonly ICfgRetrieval _cfgRetrieval;
        private readonly ILog _log;

        public ListPrinterHandler(
            ICfgRetrieval cfgRetrieval,
            IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
            _cfgRetrieval = cfgRetrieval;
            _log = LogManager.GetLogger(typeof(DeletePrinterHandler));
        }

        public async Task<ResponseModel<IEnumerable<PrinterResponseModel>>> Handle(GetListPrinterRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<IEnumerable<PrinterResponseModel>>();

            try
            {
                var result = _cfgRetrieval.GetPrinterList();
                // The result is enumerated once by Any here and again by MapData, so the store's
                // list is walked twice when it has entries.
                if (result != null && result.Any())
                {
                    response.Data = MapData(result);
                }
                else
                {
                    response.Data = Enumerable.Empty<PrinterResponseModel>();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error listing printers, access user name:" + _authUserContext["USER.DISPLAY.NAME"],
                    ex);
                throw;
            }


            return response;
        }

        /// <summary>
        /// This is an iterator, so nothing is mapped until Data is enumerated, which does not
        /// happen inside Handle. An exception thrown while mapping is therefore not caught by the
        /// try in Handle.
        /// </summary>
        private IEnumerable<PrinterResponseModel> MapData(IEnumerable<FENNOLIN.Entity.Cfg.Printer> result)
        {
            foreach (var o in result)
            {
                yield return new PrinterResponseModel()
                {
                    Description = o.Description,
                    Id = o.PrinterID,
                    Label = o.Label,
                    Name = o.Name,
                };
            }
        }
    }
}
