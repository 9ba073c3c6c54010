/*
 * Encrypts and decrypts strings with one symmetric algorithm that the object holds for its
 * lifetime, and returns ciphertext as Base64. Encrypt and Decrypt each turn the key text into
 * legal key bytes through GetLegalKey, then take the IV from the start of those bytes through
 * FitBytes. Because of this, both sides must use the same key string and the same algorithm. Key
 * and IV are written into the shared algorithm instance on every call. Dispose releases that
 * instance.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Elvezo.Encryption
{
    /// <summary>
    /// 加解密字符串.
    /// </summary>
    public sealed class StringEncryption : IDisposable
    {
        /// <summary>
        /// 加解密的算法类型.
        /// </summary>
        public enum StringEncryptionMethod
        {
            /// <summary>
            /// DES加解密.
            /// </summary>
            DES,

            /// <summary>
            /// RC2加解密.
            /// </summary>
            RC2,

            /// <summary>
            /// Rijndael加解密.
            /// </summary>
            Rijndael
        }

        /// <summary>
        /// Set by a constructor and disposed in Dispose; it stays null if the enum value matches no
        /// case.
        /// </summary>
        private SymmetricAlgorithm _cryptoService;

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="method">加解密算法.</param>
        public StringEncryption(StringEncryptionMethod method)
        {
            switch (method)
            {
                case StringEncryptionMethod.DES:
                    _cryptoService = new DESCryptoServiceProvider();
                    break;
                case StringEncryptionMethod.RC2:
                    _cryptoService = new RC2CryptoServiceProvider();
                    break;
                case StringEncryptionMethod.Rijndael:
                    _cryptoService = new RijndaelManaged();
                    break;
            }
        }

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="serviceProvider">密钥加密的服务提供者.</param>
        public StringEncryption(SymmetricAlgorithm serviceProvider)
        {
            // The instance is stored as given, so Dispose will dispose the caller's object.
            _cryptoService = serviceProvider;
        }

        /// <summary>
        /// Pads with spaces or trims characters until the character count times 8 fits the first
        /// legal size range. It then checks the real UTF-8 byte length, because multibyte
        /// characters can push it out of range. For DES (64 bits), "abc" becomes "abc" plus five
        /// spaces, which is 8 bytes. Eight Chinese characters pass the character check but give 24
        /// bytes, so size steps down from 24 to 8 and the bytes are truncated.
        /// </summary>
        private byte[] GetLegalKey(string key)
        {
            if (_cryptoService.LegalKeySizes.Length > 0)
            {
                var kSize = _cryptoService.LegalKeySizes[0];
                var sKeyLength = key.Length * 8;
                if (sKeyLength > kSize.MaxSize)
                {
                    while (key.Length * 8 > kSize.MaxSize)
                        key = key.Remove(key.Length - 1, 1);
                }
                else if (sKeyLength < kSize.MinSize)
                {
                    while (key.Length * 8 < kSize.MinSize)
                        key += " ";
                }
            }
            var bytes = Encoding.UTF8.GetBytes(key);
            if (_cryptoService.LegalKeySizes.Length > 0 && !_cryptoService.ValidKeySize(bytes.Length * 8))
            {
                var size = bytes.Length;
                // Searches upward below the maximum for a valid size, then downward if none was
                // found; reaching 0 gives an empty key.
                while (size * 8 < _cryptoService.LegalKeySizes[0].MaxSize && !_cryptoService.ValidKeySize(size * 8))
                    size++;
                while (size > 0 && !_cryptoService.ValidKeySize(size * 8))
                    size--;
                return FitBytes(bytes, size);
            }
            return bytes;
        }

        /// <summary>
        /// Always returns exactly length bytes: source is truncated when longer and padded with
        /// space bytes when shorter.
        /// </summary>
        private static byte[] FitBytes(byte[] source, int length)
        {
            var result = new byte[length];
            for (var i = 0; i < length; i++)
                result[i] = i < source.Length ? source[i] : (byte) ' ';
            return result;
        }

        /// <summary>
        /// 加密.
        /// </summary>
        /// <param name="source">源字符串.</param>
        /// <param name="key">密钥.</param>
        /// <returns>加密后字符串.</returns>
        public string Encrypt(string source, string key)
        {
            var xBuff = Encoding.UTF8.GetBytes(source);
            var ms = new MemoryStream();
            var xKey = GetLegalKey(key);
            _cryptoService.Key = xKey;
            // The IV is the first block-size bytes of the key, padded with spaces; for DES the
            // 8-byte block is the whole 8-byte key.
            _cryptoService.IV = FitBytes(xKey, _cryptoService.BlockSize / 8);
            var sEncrypt = _cryptoService.CreateEncryptor();
            var cs = new CryptoStream(ms, sEncrypt, CryptoStreamMode.Write);
            cs.Write(xBuff, 0, xBuff.Length);
            // Writes the final padded block; without it the last block would be missing from ms.
            cs.FlushFinalBlock();
            // GetBuffer can be longer than the data written, so only ms.Length bytes are encoded.
            var outBuff = ms.GetBuffer();
            return Convert.ToBase64String(outBuff, 0, (int) ms.Length);
        }

        /// <summary>
        /// 解密.
        /// </summary>
        /// <param name="source">已加密的字符串.</param>
        /// <param name="key">密钥.</param>
        /// <returns>源字符串.</returns>
        public string Decrypt(string source, string key)
        {
            // Throws FormatException when source is not valid Base64.
            var xBuff = Convert.FromBase64String(source);
            var ms = new MemoryStream(xBuff, 0, xBuff.Length);

            var xKey = GetLegalKey(key);
            _cryptoService.Key = xKey;
            _cryptoService.IV = FitBytes(xKey, _cryptoService.BlockSize / 8);

            var sDecrypt = _cryptoService.CreateDecryptor();
            var cs = new CryptoStream(ms, sDecrypt, CryptoStreamMode.Read);
            // StreamReader decodes as UTF-8 by default, matching the encoding used in Encrypt.
            var sr = new StreamReader(cs);
            return sr.ReadToEnd();
        }

        /// <summary>
        /// 实现 IDisposable 接口的 Dispose 方法.
        /// </summary>
        public void Dispose()
        {
            // Disposes the algorithm even when the caller supplied it.
            if (_cryptoService != null)
                _cryptoService.Dispose();
        }
    }
}
