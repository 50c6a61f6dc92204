/*
 * Declares render writes and a render job sequence: RenderDocJob values are created, picked and
 * dropped, and PickJob and DropJob each return a job. The alias makes Render mean the Msg entity.
 */
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Msg;
using Render = FENNOLIN.Entity.Msg.Render;

namespace FENNOLIN.BL.IF.Msg
{
    public interface IRenderBL
    {
        void Create(Render obj);
        void CreateIB(Render obj);
        void Update(Render obj);
        void UpdatePageCount(long sourceID, int pageCount);
        void CreateJob(RenderDocJob obj);
        RenderDocJob PickJob(RenderDocJob obj);
        RenderDocJob DropJob(RenderDocJob obj);
        void ReRenderJob(long sourceID);
        /// <summary>
        /// Takes the size, page count, final path, storage ID and document ID directly, beside the
        /// job.
        /// </summary>
        void ByPassRenderJob(RenderDocJob obj, int sizeBytes, int pageCount, string finalTifPath, int tifStorageID, long docID);
        Render FindRenderByMessageId(long msgId);
        void UpdateOpFileNameRenderTable(long xRenderingID, string xOpFileName, string xFullPath);
    }

}
