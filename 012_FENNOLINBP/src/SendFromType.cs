/*
 * Origins of a send, numbered 0 to 3 in declaration order.
 */
namespace FENNOLIN.BP {

    internal enum SendFromType {
        Web
        , SDK
        , Gateway
        , PrintDriver
    }
}
