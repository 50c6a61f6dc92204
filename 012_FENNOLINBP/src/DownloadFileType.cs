/*
 * File formats offered for download: PDF is 0 and TIF is 1.
 */
namespace FENNOLIN.BP {

    public enum DownloadFileType {
        PDF,
        TIF
    }
}
