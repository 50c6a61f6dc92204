/*
 * Lists four service method names as enum members, numbered zero to three in order.
 */
namespace FENNOLIN.RenderAgent
{
    public enum ServiceMethod
    {
        UpdateRenderJobStatus,
        UpdateWFRendering,
        GetFailedRender,
        RetrieveRenderJobQ
    }
}
