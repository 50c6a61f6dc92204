/*
 * Declares only an empty internal class named Secure, without members.
 */
using System.Security.Cryptography;
using System.Security;
using System.Runtime.CompilerServices;
namespace SMTPGateway
{
		internal class Secure{};
}
