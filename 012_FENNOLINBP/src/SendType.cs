namespace FENNOLIN.BP {

    /// <summary>
    /// Normal is 0 and the default, so an unset send type is treated as a first send.
    /// </summary>
    public enum SendType {
        Normal,
        Resend,
        Forward,
        ForwardReceive,
        // The web composer's (027) own types: Perview and Draft send nothing yet.
        Perview,
        Draft
    }
}
