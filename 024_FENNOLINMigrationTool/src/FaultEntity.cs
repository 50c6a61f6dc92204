using System;
using System.Collections.Generic;

namespace FENNOLIN.MigrationTool
{
    /// <summary>
    /// A record whose migration failed, with the error.
    /// </summary>
    public class FaultEntity
    {
        public FaultEntity(object entity, Exception error)
        {
            Entity = entity;
            Error = error;
        }

        public object Entity { get; }
        public Exception Error { get; }
    }

    /// <summary>
    /// The failed records of the run, kept for review.
    /// </summary>
    public class FaultEntityCollections : List<FaultEntity>
    {
        public static FaultEntityCollections Instance { get; } = new FaultEntityCollections();
    }
}
