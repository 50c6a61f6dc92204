/*
 * Defines two folder kinds, Public and Contact, valued 1 and 2.
 */
namespace FENNOLIN.EA.Exch._2007
{
    internal enum FolderType
    {
        Public = 1,
        Contact = 2
    }

}
