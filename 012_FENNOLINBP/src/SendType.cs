namespace FENNOLIN.BP {

    /// <summary>
    /// Normal is 0 and the default, so an unset send type is treated as a first send.
    /// </summary>
    public enum SendType {
        Normal,
        Resend,
        Forward,
        ForwardReceive
    }
}
