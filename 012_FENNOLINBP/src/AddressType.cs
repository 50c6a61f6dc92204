/*
 * Destination address kinds, numbered by position from 0 for none up to 12 for csidorcallerid.
 */
namespace FENNOLIN.BP {

    internal enum AddressType {
        none,
        email,
        fax,
        http,
        ftp,
        file,
        printer,
        mobile,
        addresspath,
        faxraw,
        phone,
        internaluser,
        csidorcallerid
    }
}
