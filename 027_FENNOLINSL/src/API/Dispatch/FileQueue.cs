/*
 * Fetches the current file queue job from IMsgManager and returns it in a ResponseModel<QJob>.
 * Errors are logged and rethrown rather than turned into a default value.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using System;
using FENNOLIN.Log;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class FileQueue : IRequestHandler<FileQueueRequestModel, ResponseModel<QJob>>
    {

        private readonly IMsgManager _msgManager;

        public FileQueue(IMsgManager msgManager)
        {

            _msgManager = msgManager;

        }


        public async Task<ResponseModel<QJob>> Handle(FileQueueRequestModel request, CancellationToken cancellationToken)
        {

            // Data starts null and stays null only if GetFileQueue itself yields null, because a
            // thrown error never reaches the return.
            var response = new ResponseModel<QJob>() { Data = null};

            try
            {
                Parallel.Invoke(
                    () => response.Data = _msgManager.GetFileQueue()
                    );
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                throw;
            }

            return response;

        }

    }

}
