/*
 * Sort direction, where NONE is 2 and the default value 0 is ASC.
 */
namespace FENNOLIN.BP {

    public enum OrderBy {
        ASC,
        DESC,
        NONE
    }
}
