using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// One recipient of a RenderJob: the transaction ID it renders for and the output file name
    /// (the document ID) it writes.
    /// </summary>
    [Serializable()]
    [NotMapped]
    public class RenderRecp
    {
        public RenderRecp() { }

        public RenderRecp(string id, string outputFileName)
        {
            ID = id;
            OutputFileName = outputFileName;
        }

        public string ID { get; set; } = string.Empty;

        public string OutputFileName { get; set; } = string.Empty;
    }
}
