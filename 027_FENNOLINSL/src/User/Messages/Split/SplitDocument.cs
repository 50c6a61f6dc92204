/*
 * Holds a page-range string as a plain data object.
 */
namespace FENNOLIN.SL.User.Messages.Split
{
    public class SplitDocument
    {
        public string Pages { get; set; }
    }
}
