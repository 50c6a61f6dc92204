// Stands in for Katana's Microsoft.Owin.Security.DataProtection: IDataProtector,
// IDataProtectionProvider and the app builder's protector. In place of Windows DPAPI the default
// provider encrypts with AES-256-CBC and signs with HMAC-SHA256; its master key is kept in a key
// file per application under the user's local application data, and each purpose list derives
// its own keys from it.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);
        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public class KeyFileDataProtectionProvider : IDataProtectionProvider
    {
        private static readonly object Lock = new object();
        private readonly byte[] _masterKey;

        public KeyFileDataProtectionProvider(string appName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Owin.DataProtection");
            var file = Path.Combine(folder, string.Concat((appName ?? "app").Split(Path.GetInvalidFileNameChars())) + ".key");
            lock (Lock)
            {
                if (File.Exists(file))
                {
                    _masterKey = File.ReadAllBytes(file);
                }
                else
                {
                    _masterKey = new byte[32];
                    using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(_masterKey);
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(file, _masterKey);
                }
            }
        }

        public IDataProtector Create(params string[] purposes)
        {
            return new AesHmacDataProtector(_masterKey, string.Join("\u0001", purposes ?? new string[0]));
        }
    }

    internal sealed class AesHmacDataProtector : IDataProtector
    {
        private readonly byte[] _encryptionKey;
        private readonly byte[] _signingKey;

        public AesHmacDataProtector(byte[] masterKey, string purpose)
        {
            using (var hmac = new HMACSHA256(masterKey))
            {
                _encryptionKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("encrypt\u0000" + purpose));
                _signingKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("sign\u0000" + purpose));
            }
        }

        public byte[] Protect(byte[] userData)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _encryptionKey;
                aes.GenerateIV();
                byte[] cipher;
                // A null userData fails here with a NullReferenceException. Katana's DPAPI
                // protector hands it to the .NET DpapiDataProtector, which throws
                // ArgumentNullException.
                using (var encryptor = aes.CreateEncryptor()) cipher = encryptor.TransformFinalBlock(userData, 0, userData.Length);
                var body = aes.IV.Concat(cipher).ToArray();
                using (var hmac = new HMACSHA256(_signingKey)) return body.Concat(hmac.ComputeHash(body)).ToArray();
            }
        }

        /// <summary>Throws CryptographicException when the data was altered or made with other keys.</summary>
        public byte[] Unprotect(byte[] protectedData)
        {
            if (protectedData == null || protectedData.Length < 16 + 16 + 32) throw new CryptographicException("The protected data is too short.");
            var body = protectedData.Take(protectedData.Length - 32).ToArray();
            byte[] mac;
            using (var hmac = new HMACSHA256(_signingKey)) mac = hmac.ComputeHash(body);
            int diff = 0;
            for (int i = 0; i < 32; i++) diff |= mac[i] ^ protectedData[body.Length + i];
            if (diff != 0) throw new CryptographicException("The protected data failed its signature check.");
            using (var aes = Aes.Create())
            {
                aes.Key = _encryptionKey;
                aes.IV = body.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor()) return decryptor.TransformFinalBlock(body, 16, body.Length - 16);
            }
        }
    }

    public static class AppBuilderExtensions
    {
        public static IDataProtectionProvider GetDataProtectionProvider(this global::Owin.IAppBuilder app)
        {
            object value;
            if (app.Properties.TryGetValue(global::Owin.AppBuilderExtensions.ProviderKey, out value) && value is IDataProtectionProvider)
                return (IDataProtectionProvider)value;
            object name;
            var provider = new KeyFileDataProtectionProvider(app.Properties.TryGetValue("host.AppName", out name) ? name as string : null);
            app.Properties[global::Owin.AppBuilderExtensions.ProviderKey] = provider;
            return provider;
        }
    }
}

namespace Owin
{
    public static class AppBuilderExtensions
    {
        internal const string ProviderKey = "security.DataProtectionProvider";

        public static void SetDataProtectionProvider(this IAppBuilder app, IDataProtectionProvider dataProtectionProvider)
        {
            app.Properties[ProviderKey] = dataProtectionProvider;
        }

        public static IDataProtector CreateDataProtector(this IAppBuilder app, params string[] purposes)
        {
            return Microsoft.Owin.Security.DataProtection.AppBuilderExtensions.GetDataProtectionProvider(app).Create(purposes);
        }
    }
}
