namespace FENNOLIN.Entity.Uti
{
    /// <summary>
    /// A user import (the admin's Import Users page): the file and its header mapping from
    /// ImportInfo, and the defaults every imported user gets.
    /// </summary>
    public class ImportUser : ImportInfo
    {
        public string Path { get; set; } = string.Empty;
        public long DomainID { get; set; }
        public int DefaultRole { get; set; }
        public string DefaultPwd { get; set; } = string.Empty;
        public bool NOR { get; set; }
        public bool NOS { get; set; }
        public string RouteField { get; set; } = string.Empty;
        public string PrefixAppendRoute { get; set; } = string.Empty;
        public int RoutePriority { get; set; }
        public bool IsExtAuth { get; set; }
        public int RouteLength { get; set; }
    }
}
