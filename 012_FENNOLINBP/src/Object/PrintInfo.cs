namespace FENNOLIN.BP
{
    /// <summary>
    /// The texts printed around a message's pages (border and location lines) and on its banner
    /// page, already merged for the message.
    /// </summary>
    public class PrintInfo
    {
        public string BorderText1 { get; set; } = string.Empty;
        public string BorderText2 { get; set; } = string.Empty;
        public string BorderText3 { get; set; } = string.Empty;
        public string BorderText4 { get; set; } = string.Empty;
        public string BannerPage { get; set; } = string.Empty;
        public string LocationBorder1 { get; set; } = string.Empty;
        public string LocationBorder2 { get; set; } = string.Empty;
        public string LocationBorder3 { get; set; } = string.Empty;
        public string LocationBorder4 { get; set; } = string.Empty;
    }
}
