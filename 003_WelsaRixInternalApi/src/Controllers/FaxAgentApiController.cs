/*
 * Exposes fax-agent endpoints under api/faxagent, and each one forwards its request model to
 * MediatR. Agents register themselves and their channels, push configuration and status changes
 * with PUT, report outbound and incoming faxes, and pull queued messages, images, channel
 * configuration and queue counts with GET. Actions returning IHttpActionResult ignore the
 * handler's result and reply 200 OK after it completes, while the others return its ResponseModel
 * unchanged. FaxAgentAuthorization applies to every action.
 */
using System.Threading.Tasks;
using System.Web.Http;
using WelsaRix.Internal.Api.Authorizations;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Job;
using MediatR;

namespace WelsaRix.Internal.Api.Controllers
{
	/// <summary>
	/// Every route here is relative to this prefix, for example PUT api/faxagent/channel_status.
	/// </summary>
	[RoutePrefix("api/faxagent")]
	[FaxAgentAuthorization]
	public class FaxAgentApiController : ApiController
	{
		private readonly IMediator _mediator;

		public FaxAgentApiController(IMediator mediator)
		{
			_mediator = mediator;
		}

		/// <summary>
		/// Registered for PUT only, so a POST to api/faxagent/invoke_channel does not match this
		/// action.
		/// </summary>
		[HttpPut]
		[Route("invoke_channel")]
		public async Task<ResponseModel<string>> InvokeFaxChannels(InvokeFaxChannelRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpPut]
		[Route("invoke")]
		public async Task<IHttpActionResult> InvokeFaxAgent(InvokeFaxAgentRequestModel model)
		{
			// Completion of the awaited handler is the only signal the caller gets, and a handler
			// exception surfaces instead of the 200 OK.
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("register_channel")]
		public async Task<IHttpActionResult> RegisterFaxChannel(RegisterFaxChannelRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("register")]
		public async Task<ResponseModel<string>> RegisterFaxAgent(RegisterFaxAgentRequestModel model)
		{
			// Unlike register_channel, this registration returns the handler's string reply to the
			// agent.
			return await _mediator.Send(model);
		}

		[HttpPut]
		[Route("channel_status")]
		public async Task<IHttpActionResult> UpdateChannelStatus(UpdateFAChannelStatusRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPut]
		[Route("agent_configs")]
		public async Task<IHttpActionResult> UpdateFaxAgentConfig(UpdateFaxAgentConfigRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPut]
		[Route("agent_config_status")]
		public async Task<IHttpActionResult> UpdateFaxAgentStatus(UpdateFaxAgentConfigStatusRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("outbound")]
		public async Task<ResponseModel<bool>> Outbound(OutboundRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpPost]
		[Route("incoming")]
		public async Task<ResponseModel<bool>> Incoming(IncomingRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpGet]
		[Route("imageq")]
		public async Task<ResponseModel<byte[]>> GetImageQueue([FromUri] GetQueueImageRequestModel model)
		{
			// The image content is returned inside ResponseModel as a byte array, selected by the
			// query-string model.
			return await _mediator.Send(model);
		}

		[HttpGet]
		[Route("messageq")]
		public async Task<ResponseModel<FaxJobQ>> GetMessageQueue([FromUri] GetQueueMessageRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpGet]
		[Route("channel_configs")]
		public async Task<ResponseModel<FaxChannel>> GetFaxConfig([FromUri] GetChannelConfigRequestModel model)
		{
			return await _mediator.Send(model);
		}

		[HttpPost]
		[Route("reset_queue")]
		public async Task<IHttpActionResult> ResetChannelQueue(ResetQueueRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPost]
		[Route("reschedule_queue")]
		public async Task<IHttpActionResult> RescheduleQueue(RescheduleQueueRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpGet]
		[Route("countq")]
		public async Task<ResponseModel<int>> GetQueueCount([FromUri] GetQueueCountRequestModel model)
		{
			// The count comes back as an int inside ResponseModel, selected by the query-string
			// model.
			return await _mediator.Send(model);
		}
	}

}
