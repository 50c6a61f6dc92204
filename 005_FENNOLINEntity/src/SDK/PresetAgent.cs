namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// The fax agent a recipient of an SDK message is preset to, with the preset type and value.
    /// </summary>
    public class PresetAgent
    {
        public int AgentID { get; set; }
        public int PresetType { get; set; }
        public int PresetValue { get; set; }
    }
}
