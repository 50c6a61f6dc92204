/*
 * Storage areas for documents, both directions, render data and attachments, numbered 0 to 5.
 */
namespace FENNOLIN.BP {

    internal enum StorageType {
        DOCUMENTS,
        OUTBOUND,
        INBOUND,
        RENDER_XML,
        ATTACHMENT,
        RENDER_TEMP
    }
}
