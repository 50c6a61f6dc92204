/*
 * Holds the renderer API route strings, each built on Base and grouped under Put and Get; for
 * example, Get.GetRenderJobQueue is "/api/renderer/jobq".
 */
namespace FENNOLIN.RenderAgent
{
    internal class Api
    {
        internal const string Base = "/api/renderer";
        internal class Put
        {
            internal const string UpdateWfRendering = Base + "/wf";
            internal const string UpdateRenderJobStatus = Base + "/job_status";
        }
        internal class Get
        {
            internal const string GetRenderJobQueue = Base + "/jobq";
            internal const string GetFailedRender = Base + "/jobq_failed";
        }
    }
}
