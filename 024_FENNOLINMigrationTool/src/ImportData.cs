/*
 * Event payload types for the import: one carries a single Domain, the other an array of group
 * records.
 */
using System;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using FENNOLIN.MigrationTool.Models;
using Microsoft.AspNet.Identity;

namespace FENNOLIN.MigrationTool
{
    public class ImportDataEventArgs
    {
        public Domain Data { get; set; }
    }

    public class RightFaxImportDataEventArgs : EventArgs
    {
        public Models.RightFax.RightFaxGroup[] Data { get; set; }
    }
}
