namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// Represents the type of a drive access. 
    /// "Default" is any drive access that is supported through share drive methods. 
    /// All other values represents drive access toward external sources (e.g. Cloud/Internet).
    /// </summary>
    public enum DriveAccessType
    {
        Default = 0,
        DropBox = 1,
        GoogleDrive = 2,
        OneDrive = 3
    }
}
