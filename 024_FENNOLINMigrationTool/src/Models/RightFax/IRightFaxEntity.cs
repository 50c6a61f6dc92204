namespace FENNOLIN.MigrationTool.Models.RightFax
{
    /// <summary>
    /// Implemented by models read from the older fax database, so each can report its model type
    /// name.
    /// </summary>
    public interface IRightFaxEntity
    {
        /// <summary>
        /// Name of the model type.
        /// </summary>
        string ModelTypeName { get; }
    }
}
