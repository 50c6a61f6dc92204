namespace FENNOLIN.SL.User.Settings
{
    /// <summary>
    /// A user's own address kinds as the profile page names them. The numbers are the
    /// xAddressTypeID values of the Types address enum: Telco is fax, Landline phone,
    /// LandlineSip mobile, Http and Https the HTTP and FTP addresses (both read by the URL
    /// parser), PrinterName the printer. NCloud, PrinterLocal and CopierFolder have no number
    /// anywhere else in the code and take the next free ones.
    /// </summary>
    public enum AddressType
    {
        Email = 1,
        Telco = 2,
        Http = 3,
        Https = 4,
        File = 5,
        PrinterName = 6,
        LandlineSip = 7,
        Landline = 10,
        NCloud = 13,
        PrinterLocal = 14,
        CopierFolder = 15
    }
}
