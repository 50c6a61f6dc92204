namespace FENNOLIN.Entity.Constants
{
    /// <summary>
    /// Named by a using static line in the parts above; nothing in it is read there.
    /// </summary>
    public static class ObjectType { }

    /// <summary>
    /// Named by a using alias in the parts above; nothing in it is read there.
    /// </summary>
    public static class ApplicationEnum { }
}
