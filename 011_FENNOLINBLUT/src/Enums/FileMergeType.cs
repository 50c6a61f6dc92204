namespace FENNOLIN.BL.UT.Enums
{
    /// <summary>
    /// File Format to be Merged on
    /// </summary>
    public enum FileMergeType
    {
        /// <summary>
        /// These are the file formats a merge can target.
        /// </summary>
        TEXT,
        HTML,
        DOCX,
        PDF,
    }
}
