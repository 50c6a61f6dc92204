/*
 * Exposes dispatch endpoints under api/dispatch, and each one forwards a request model to MediatR
 * and returns the handler's reply unchanged. GET actions marked [FromUri] bind their model from
 * the query string, and the other POST actions with a model bind it from the body. Parameterless
 * queue, purge, schedule and upload actions build an empty model themselves only to select a
 * handler. Actions that return IHttpActionResult discard any handler result and answer 200 OK once
 * the handler finishes. The class-level DispatchAuthorization attribute covers every action.
 */
using System.Threading.Tasks;
using System.Web.Http;
using WelsaRix.Internal.Api.Authorizations;
using FENNOLIN.Entity.Api;
using MediatR;
using System.Collections;
using System.Collections.Generic;
using FENNOLIN.Entity.Job;

namespace WelsaRix.Internal.Api.Controllers
{
	/// <summary>
	/// The prefix joins each action's Route, so AutoSync answers POST api/dispatch/autosync.
	/// </summary>
	[RoutePrefix("api/dispatch")]
	[DispatchAuthorization]
	public class DispatchApiController : ApiController
	{
		/// <summary>
		/// The injected mediator chooses which handler runs from the runtime type of the request
		/// model it is sent.
		/// </summary>
		private readonly IMediator _mediator;

		public DispatchApiController(IMediator mediator)
		{
			_mediator = mediator;
		}

		[HttpGet]
		[Route("auth_gateway")]
		public async Task<ResponseModel<long>> AuthenticateGateway([FromUri] AuthGatewayRequestModel model)
		{
			// The model is built from query-string values because of [FromUri].
			return await _mediator.Send(model);
		}

		[HttpPost]
		[Route("autosync")]
		public async Task<IHttpActionResult> AutoSync(AutoSyncRequestModel model)
		{
			// The handler's result is ignored, and an exception it throws propagates out of the
			// await instead of reaching Ok().
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("send_message")]
		public async Task<ResponseModel<bool>> SendMessage(SendMessageRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpGet]
		[Route("filter_gateway")]
		public async Task<ResponseModel<string>> FilterGateway([FromUri] FilterGatewayRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpGet]
		[Route("emailq")]
		public async Task<ResponseModel<QJob>> GetEmailQueue()
		{
			// No client input is needed, so a fresh empty model is sent only to route to the
			// email-queue handler. The five queue actions below follow the same pattern.
			return await _mediator.Send(new EmailQueueRequestModel());
		}

		[HttpGet]
		[Route("fileq")]
		public async Task<ResponseModel<QJob>> GetFileQueue()
		{
			return await _mediator.Send(new FileQueueRequestModel());
		}

		[HttpGet]
		[Route("ftpq")]
		public async Task<ResponseModel<QJob>> GetFtpQueue()
		{
			return await _mediator.Send(new FtpQueueRequestModel());
		}

		[HttpGet]
		[Route("httpq")]
		public async Task<ResponseModel<QJob>> GetHttpQueue()
		{
			return await _mediator.Send(new HttpQueueRequestModel());
		}

		[HttpGet]
		[Route("internalq")]
		public async Task<ResponseModel<QJob>> GetInternalQueue()
		{
			return await _mediator.Send(new InternalQueueRequestModel());
		}

		[HttpGet]
		[Route("printq")]
		public async Task<ResponseModel<QJob>> GetPrintQueue()
		{
			return await _mediator.Send(new PrintQueueRequestModel());
		}

		[HttpPost]
		[Route("invoke_gateway")]
		public async Task<IHttpActionResult> InvokeGateway(InvokeGatewayRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("purge_items")]
		public async Task<ResponseModel<ArrayList>> PurgeItems(PurgeItemsRequestModel model)
		{
			// ArrayList is untyped, so the element types in the reply depend entirely on the
			// handler.
			return await _mediator.Send(model);
		}

		[HttpPost]
		[Route("purge_logs")]
		public async Task<ResponseModel<bool>> PurgeLogs()
		{
			return await _mediator.Send(new PurgeLogsRequestModel());
		}

		[HttpPost]
		[Route("purge_error")]
		public async Task<ResponseModel<bool>> PurgeErrorLogs()
		{
			return await _mediator.Send(new PurgeErrorLogsRequestModel());
		}

		[HttpPost]
		[Route("schedule")]
		public async Task<ResponseModel<string>> QuerySchedule()
		{
			// This action is bound to POST only, so callers must POST to api/dispatch/schedule
			// even though no body is read.
			return await _mediator.Send(new QueryScheduleRequestModel());
		}

		[HttpPost]
		[Route("sendmessage_gateway")]
		public async Task<ResponseModel<string>> SendMessageGateway(SendMessageGatewayRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpPost]
		[Route("mail")]
		public async Task<ResponseModel<string>> SendEmail(SendEmailRequestModel model)
		{
			return await _mediator.Send(model);
		}

        [HttpGet]
        [Route("authuser_gateway")]
        public async Task<ResponseModel<long>> AuthenticateUserGW([FromUri] AuthUserGWRequestModel model)
        {
            // The model binds from the query string like AuthenticateGateway, but it is sent as a
            // separate request type, so it reaches its own handler.
            return await _mediator.Send(model);
        }

        [HttpGet]
        [Route("unprocessed_queue")]
        public async Task<ResponseModel<List<int>>> GetUnprocessedQueues()
        {
            return await _mediator.Send(new UnproccessedQueueModel());
        }

        [HttpPost]
        [Route("processed_failed_queue")]
        public async Task<ResponseModel<bool>> UpdateUnprocessedQueues(ProcessFailedQueueModel model)
        {
            return await _mediator.Send(model);
        }

        [HttpPost]
        [Route("upload_file")]
        public async Task<ResponseModel<IEnumerable<FileResult>>> UploadFile()
        {
            // No parameter is bound from the request body, so the multipart upload stays unread
            // here and is left for the handler to consume.
            return await _mediator.Send(new UploadFileRequestModel());
        }
    }
}
