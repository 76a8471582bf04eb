// Stand-in for QuickSave: a root is a JSON object (Newtonsoft) in a file under
// Application.persistentDataPath, Gzip-compressed and AES-encrypted with the settings' password.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace CI.QuickSave
{
    public enum SecurityMode { None, Aes }
    public enum CompressionMode { None, Gzip }

    public class QuickSaveSettings
    {
        public SecurityMode SecurityMode { get; set; }
        public string Password { get; set; }
        public CompressionMode CompressionMode { get; set; }
    }

    public abstract class QuickSaveBase
    {
        protected static string PathOf(string root) => Path.Combine(Application.persistentDataPath, "QuickSave", root + ".json");

        public static bool RootExists(string root) => File.Exists(PathOf(root));

        /// <summary>File layout with Aes: a 16-byte salt, a 16-byte IV, then the cipher text; the key comes from the password by PBKDF2.</summary>
        protected static JObject Load(string root, QuickSaveSettings settings)
        {
            if (!RootExists(root)) return new JObject();
            var data = File.ReadAllBytes(PathOf(root));
            if (settings.SecurityMode == SecurityMode.Aes)
                data = Cipher(settings.Password, data[..16], data[16..32]).DecryptCbc(data[32..], data[16..32]);
            if (settings.CompressionMode == CompressionMode.Gzip)
            {
                using var gzip = new GZipStream(new MemoryStream(data), System.IO.Compression.CompressionMode.Decompress);
                using var plain = new MemoryStream();
                gzip.CopyTo(plain);
                data = plain.ToArray();
            }
            return JObject.Parse(Encoding.UTF8.GetString(data));
        }

        protected static void Store(string root, QuickSaveSettings settings, JObject json)
        {
            var data = Encoding.UTF8.GetBytes(json.ToString());
            if (settings.CompressionMode == CompressionMode.Gzip)
            {
                using var packed = new MemoryStream();
                using (var gzip = new GZipStream(packed, System.IO.Compression.CompressionMode.Compress)) gzip.Write(data);
                data = packed.ToArray();
            }
            if (settings.SecurityMode == SecurityMode.Aes)
            {
                var (salt, iv) = (RandomNumberGenerator.GetBytes(16), RandomNumberGenerator.GetBytes(16));
                data = [.. salt, .. iv, .. Cipher(settings.Password, salt, iv).EncryptCbc(data, iv)];
            }
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(root)));
            File.WriteAllBytes(PathOf(root), data);
        }

        private static Aes Cipher(string password, byte[] salt, byte[] iv)
        {
            var aes = Aes.Create();
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
            return aes;
        }
    }

    public class QuickSaveReader : QuickSaveBase
    {
        private readonly JObject json;
        private QuickSaveReader(JObject json) { this.json = json; }

        public static QuickSaveReader Create(string root, QuickSaveSettings settings) => new QuickSaveReader(Load(root, settings));

        public T Read<T>(string key) => json.TryGetValue(key, out var value)
            ? value.ToObject<T>() : throw new ArgumentException("Key does not exist: " + key);
    }

    public class QuickSaveWriter : QuickSaveBase
    {
        private readonly string root;
        private readonly QuickSaveSettings settings;
        private readonly JObject json;

        private QuickSaveWriter(string root, QuickSaveSettings settings)
        {
            (this.root, this.settings) = (root, settings);
            json = Load(root, settings);
        }

        public static QuickSaveWriter Create(string root, QuickSaveSettings settings) => new QuickSaveWriter(root, settings);

        public QuickSaveWriter Write<T>(string key, T value)
        {
            json[key] = JToken.FromObject(value);
            return this;
        }

        public void Commit() => Store(root, settings, json);
    }
}
