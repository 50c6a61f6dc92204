/*
 * Splits a provider string at its first dot and parses each trimmed half as an enum name, the
 * header first.
 */
using System;
using FENNOLIN.EA.LDAP;

namespace FENNOLIN.BL.UT.Parser
{
    /// <summary>
    /// A directory provider written "&lt;DirectoryHeader&gt;.&lt;ADProvider&gt;", e.g. "AD.LDAP".
    /// </summary>
    public class ADProviderParser
    {
        public ADProviderParser(string provider)
        {
            // With no dot, IndexOf gives -1 and Substring throws ArgumentOutOfRangeException; a
            // name that is not a member makes Enum.Parse throw.
            int dot = provider.IndexOf(".");
            DirHeader = (DirectoryHeader)Enum.Parse(typeof(DirectoryHeader), provider.Substring(0, dot).Trim());
            Provider = (ADProvider)Enum.Parse(typeof(ADProvider), provider.Substring(dot + 1).Trim());
        }

        public DirectoryHeader DirHeader { get; private set; }
        public ADProvider Provider { get; private set; }
    }
}
