namespace FENNOLIN.BP
{
    /// <summary>
    /// Splits a token written as NAME[index]:format|separator (all parts after NAME optional),
    /// e.g. "MESSAGE.RECIPIENT_NAME[0]|;" or "MESSAGE.CRDATE:yyyy-MM-dd". A multi-value token is
    /// split at the separator (";" when none is given) and the item at index is kept.
    /// </summary>
    public class TokenParser
    {
        public TokenParser(string tokenID)
        {
            string rest = tokenID ?? string.Empty;
            int sep = rest.IndexOf('|');
            if (sep >= 0)
            {
                TokenSeparator = rest.Substring(sep + 1);
                rest = rest.Substring(0, sep);
            }
            int fmt = rest.IndexOf(':');
            if (fmt >= 0)
            {
                TokenFormat = rest.Substring(fmt + 1).Trim();
                rest = rest.Substring(0, fmt);
            }
            int idx = rest.IndexOf('[');
            if (idx >= 0 && rest.EndsWith("]"))
            {
                TokenIndex = rest.Substring(idx + 1, rest.Length - idx - 2).Trim();
                rest = rest.Substring(0, idx);
            }
            TokenName = rest.Trim();
            if (string.IsNullOrEmpty(TokenSeparator)) TokenSeparator = ";";
        }

        public string TokenName { get; private set; } = string.Empty;
        public string TokenIndex { get; private set; } = string.Empty;
        public string TokenFormat { get; private set; } = string.Empty;
        public string TokenSeparator { get; private set; } = ";";
    }
}
