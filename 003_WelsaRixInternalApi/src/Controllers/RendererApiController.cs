/*
 * Exposes render-agent endpoints under api/renderer, and each one forwards a request model to
 * MediatR. Agents report workflow and job status and fetch the next job or a failed render, and
 * RendererAuthorization covers every action.
 */
using System.Threading.Tasks;
using System.Web.Http;
using WelsaRix.Internal.Api.Authorizations;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using MediatR;

namespace WelsaRix.Internal.Api.Controllers
{
	[RoutePrefix("api/renderer")]
	[RendererAuthorization]
	public class RendererApiController : ApiController
	{
		private readonly IMediator _mediator;

		public RendererApiController(IMediator mediator)
		{
			_mediator = mediator;
		}

		/// <summary>
		/// Status updates return 200 OK once the handler completes; the handler's result is not
		/// sent back. The render agent sends them as POST.
		/// </summary>
		[HttpPut, HttpPost]
		[Route("wf")]
		public async Task<IHttpActionResult> UpdateWfRendering(UpdateWfRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpPut, HttpPost]
		[Route("job_status")]
		public async Task<IHttpActionResult> UpdateRenderJobStatus(UpdateJobStatusRequestModel model)
		{
			await _mediator.Send(model);
			return Ok();
		}

		[HttpGet]
		[Route("jobq")]
		public async Task<ResponseModel<PickAndDropJob>> GetRenderJobQueue()
		{
			// An empty model is sent only to route to the render-job queue handler, which supplies
			// the PickAndDropJob.
			return await _mediator.Send(new RenderJobQueueRequestModel());
		}

		[HttpGet]
		[Route("jobq_failed")]
		public async Task<ResponseModel<string>> GetFailedRender([FromUri] GetFailedRenderRequestModel model)
		{
			// The model binds from the query string, and the handler's string reply is returned
			// unchanged.
			return await _mediator.Send(model);
		}

	}
}
