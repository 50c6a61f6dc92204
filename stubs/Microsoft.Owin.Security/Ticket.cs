// Stands in for Katana's Microsoft.Owin.Security tickets and formats: AuthenticationTicket,
// ISecureDataFormat, AuthenticationMode/Options, the Base64Url text encoder, the ticket serializer
// and TicketDataFormat (serialize, protect, encode).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using Microsoft.Owin.Security.DataHandler.Encoder;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.Owin.Security
{
    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties ?? new AuthenticationProperties();
        }
        public ClaimsIdentity Identity { get; private set; }
        public AuthenticationProperties Properties { get; private set; }
    }

    public interface ISecureDataFormat<TData>
    {
        string Protect(TData data);
        TData Unprotect(string protectedText);
    }

    public enum AuthenticationMode { Active = 0, Passive = 1 }

    public abstract class AuthenticationOptions
    {
        protected AuthenticationOptions(string authenticationType)
        {
            Description = new AuthenticationDescription();
            AuthenticationType = authenticationType;
            AuthenticationMode = AuthenticationMode.Active;
        }

        public string AuthenticationType
        {
            get { return Description.AuthenticationType; }
            set { Description.AuthenticationType = value; }
        }
        public AuthenticationMode AuthenticationMode { get; set; }
        public AuthenticationDescription Description { get; set; }
    }
}

namespace Microsoft.Owin.Security.DataHandler.Encoder
{
    public interface ITextEncoder
    {
        string Encode(byte[] data);
        byte[] Decode(string text);
    }

    public static class TextEncodings
    {
        public static ITextEncoder Base64 { get; } = new Base64TextEncoder();
        public static ITextEncoder Base64Url { get; } = new Base64UrlTextEncoder();

        private sealed class Base64TextEncoder : ITextEncoder
        {
            public string Encode(byte[] data) { return Convert.ToBase64String(data); }
            public byte[] Decode(string text) { return Convert.FromBase64String(text); }
        }

        private sealed class Base64UrlTextEncoder : ITextEncoder
        {
            public string Encode(byte[] data)
            {
                if (data == null) throw new ArgumentNullException("data");
                return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }

            public byte[] Decode(string text)
            {
                if (text == null) throw new ArgumentNullException("text");
                var s = text.Replace('-', '+').Replace('_', '/');
                switch (s.Length % 4)
                {
                    case 2: s += "=="; break;
                    case 3: s += "="; break;
                    case 1: throw new FormatException("Malformed base64url text.");
                }
                return Convert.FromBase64String(s);
            }
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler.Serializer
{
    public interface IDataSerializer<TModel>
    {
        byte[] Serialize(TModel model);
        TModel Deserialize(byte[] data);
    }

    /// <summary>Identity (type, name/role claim types, claims) and properties, in binary.</summary>
    public class TicketSerializer : IDataSerializer<AuthenticationTicket>
    {
        private const int FormatVersion = 3;

        /// <summary>
        /// Katana's serializer GZip-compresses its output and also records the identity's bootstrap
        /// context. This one writes bare BinaryWriter data, so its bytes differ from Katana's even
        /// though both carry version 3.
        /// </summary>
        public byte[] Serialize(AuthenticationTicket model)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    var id = model.Identity;
                    w.Write(FormatVersion);
                    w.Write(id.AuthenticationType ?? "");
                    w.Write(id.NameClaimType);
                    w.Write(id.RoleClaimType);
                    w.Write(id.Claims.Count());
                    foreach (var c in id.Claims)
                    {
                        w.Write(c.Type); w.Write(c.Value); w.Write(c.ValueType); w.Write(c.Issuer); w.Write(c.OriginalIssuer);
                    }
                    w.Write(model.Properties.Dictionary.Count);
                    foreach (var p in model.Properties.Dictionary) { w.Write(p.Key); w.Write(p.Value ?? ""); }
                }
                return stream.ToArray();
            }
        }

        public AuthenticationTicket Deserialize(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                if (r.ReadInt32() != FormatVersion) return null;
                var authenticationType = r.ReadString();
                var identity = new ClaimsIdentity(authenticationType.Length == 0 ? null : authenticationType, r.ReadString(), r.ReadString());
                for (int n = r.ReadInt32(); n > 0; n--)
                    identity.AddClaim(new Claim(r.ReadString(), r.ReadString(), r.ReadString(), r.ReadString(), r.ReadString()));
                var properties = new Dictionary<string, string>(StringComparer.Ordinal);
                for (int n = r.ReadInt32(); n > 0; n--) properties[r.ReadString()] = r.ReadString();
                return new AuthenticationTicket(identity, new AuthenticationProperties(properties));
            }
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler
{
    using Microsoft.Owin.Security.DataHandler.Serializer;

    public class SecureDataFormat<TData> : ISecureDataFormat<TData>
    {
        private readonly IDataSerializer<TData> _serializer;
        private readonly IDataProtector _protector;
        private readonly ITextEncoder _encoder;

        public SecureDataFormat(IDataSerializer<TData> serializer, IDataProtector protector, ITextEncoder encoder)
        {
            _serializer = serializer;
            _protector = protector;
            _encoder = encoder;
        }

        public string Protect(TData data) { return _encoder.Encode(_protector.Protect(_serializer.Serialize(data))); }

        /// <summary>Gives default(TData) for text that is malformed, forged or not ours.</summary>
        public TData Unprotect(string protectedText)
        {
            try
            {
                if (protectedText == null) return default(TData);
                var data = _protector.Unprotect(_encoder.Decode(protectedText));
                return data == null ? default(TData) : _serializer.Deserialize(data);
            }
            catch (Exception)
            {
                return default(TData);
            }
        }
    }

    public class TicketDataFormat : SecureDataFormat<AuthenticationTicket>
    {
        public TicketDataFormat(IDataProtector protector) : base(new TicketSerializer(), protector, TextEncodings.Base64Url) { }
    }
}
