/*
 * Selects the previous, current or next log entry, numbered 0 to 2.
 */
namespace FENNOLIN.BP {

    public enum LogPosition {
        Previous,
        Current,
        Next  
    }
}
