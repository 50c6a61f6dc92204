namespace FENNOLIN.MigrationTool.Models.RightFax
{
    /// <summary>
    /// A group read from the older fax database; an import turns each into a domain.
    /// </summary>
    public class RightFaxGroup : IRightFaxEntity
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string ModelTypeName { get { return nameof(RightFaxGroup); } }
    }
}
