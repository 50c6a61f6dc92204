namespace FENNOLIN.Entity.ViewModels
{
    /// <summary>
    /// One failed check of a posted field, sent back to the page.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string key, string message)
        {
            Key = key;
            Message = message;
        }

        public string Key { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// A setting's current value with the source it is chosen from (e.g. the drop-down items).
    /// </summary>
    public class ConfigType<TValue, TSource>
    {
        public TValue Value { get; set; }
        public TSource Source { get; set; }
        /// <summary>Whether the setting is set at this level (not inherited).</summary>
        public bool IsSet { get; set; }
    }

    /// <summary>
    /// Holder of the account pages' view models; the parts above name it in a using static line.
    /// </summary>
    public static class AccountModels { }
}
