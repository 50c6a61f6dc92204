/*
 * Codes from 0 to 8 that select which message-related setup or lookup to run.
 */
namespace FENNOLIN.SL.Common
{
    public enum MsgInitType
    {
        PersonalFolder =  0,
        DelgFolder = 1, 
        DocFolder = 2,
        DocFolderTree = 3,
        ActionAccess = 4,
        PerformMsgAction = 5,
        AddRecpFromInternal = 6,
        AddServerDoc = 7,
        GetNetworkPrinterDataSource = 8

    }
}
