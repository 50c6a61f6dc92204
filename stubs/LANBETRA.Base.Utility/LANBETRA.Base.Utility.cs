// Stands in for LANBETRA.Base.Utility, an outside utility library that is not served. 027 only names
// these classes in using aliases (Admin/DomainManagement/ManageUser.SaveHandler.cs) and calls none of their
// members, so they carry none.
namespace LANBETRA.Base.Utility
{
    public static class EnvUtil { }

    public static class FileUtil { }

    public static class FileExtractor { }

    public static class FileCompress { }

    public static class DataTableUtil { }
}
