namespace FENNOLIN.Entity.Model
{
    /// <summary>
    /// Dispatch kind sent as SendMessageRequestModel.Type.
    /// </summary>
    public enum QJobType
    {
        Email = 1,
        Http = 3,
        Ftp = 4,
        File = 5,
        Print = 6,
        Internal = 11
    }
}
