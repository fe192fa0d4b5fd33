/*
 * Encrypts strings with a Rijndael key and IV generated fresh on each call, and carries that key
 * and IV inside the Base64 output. It also provides an RC4 stream cipher over UTF-16 strings with
 * Base64 ciphertext. Encode writes a header of two masked, big-endian 4-byte lengths (key length,
 * then ciphertext length), followed by the ciphertext, the IV and the key. Decode reads that
 * header back, works out the IV length from whatever remains, and returns its input unchanged
 * whenever it cannot parse or decrypt it. ReencryptRc4 links the two schemes: it decodes a
 * Rijndael string and RC4-encrypts the result under a key derived from the input, then wraps that
 * key's halves around the data behind a '4' marker, which DecryptRc4(string) splits off again.
 */
namespace At.Soldera.Sms2.Shared.Utils.Security
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Class Security.
    /// </summary>
    public class Secu
    {
        /// <summary>
        /// To the byte array.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Byte[].</returns>
        private static byte[] ToByteArray(int value)
        {
            // The length is XOR-masked with a fixed constant and then split most significant byte
            // first. FromByteArray applies the same XOR again, and because XOR undoes itself the
            // original value comes back.
            value = value ^ 0x54637281;
            var result = new byte[4];
            // The int value and the uint mask literal are promoted to long, so each mask keeps
            // exactly one byte even when the value is negative.
            result[0] = (byte)((value & 0xFF000000) >> 24);
            result[1] = (byte)((value & 0x00FF0000) >> 16);
            result[2] = (byte)((value & 0x0000FF00) >> 8);
            result[3] = (byte)((value & 0x000000FF) >> 0);
            return result;
        }

        /// <summary>
        /// From the byte array.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>System.Int32.</returns>
        private static int FromByteArray(byte[] value, int offset)
        {
            // Reassembles four big-endian bytes starting at offset, then removes the mask applied
            // by ToByteArray.
            return (value[offset] << 24 | value[offset + 1] << 16 | value[offset + 2] << 8 | value[offset + 3]) ^ 0x54637281;
        }

        /// <summary>
        /// Rijndaels the encode.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string Encode(string source)
        {
            string result;
            using (var alg = Rijndael.Create())
            {
                // A new key and IV are made on every call, so encoding the same text twice gives
                // different outputs.
                alg.GenerateIV();
                alg.GenerateKey();

                // The text is encoded as UTF-16, and Decode must read it back with the same
                // encoding.
                var input = Encoding.Unicode.GetBytes(source);
                using (var stream = new MemoryStream())
                {
                    using (var cs = new CryptoStream(stream, alg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(input, 0, input.Length);
                    }

                    // ToArray runs only after the CryptoStream is disposed, because disposing it
                    // flushes the final padded block; reading the stream earlier would lose that
                    // block.
                    var output = stream.ToArray();
                    // Worked example with the default 32-byte key and 16-byte block: "ab" becomes
                    // 4 UTF-16 bytes, which pad to 16 ciphertext bytes. The total is then 8 + 16 +
                    // 16 (IV) + 32 (key) = 72 bytes. The IV length is not stored in the header.
                    var encoded = new byte[8 + output.Length + alg.IV.Length + alg.Key.Length];
                    ToByteArray(alg.Key.Length).CopyTo(encoded, 0);
                    ToByteArray(output.Length).CopyTo(encoded, 4);
                    output.CopyTo(encoded, 8);
                    alg.IV.CopyTo(encoded, 8 + output.Length);
                    alg.Key.CopyTo(encoded, 8 + output.Length + alg.IV.Length);
                    result = Convert.ToBase64String(encoded);
                }
            }

            return result;
        }

        /// <summary>
        /// Rijndaels the decode.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="System.Security.Cryptography.CryptographicException"></exception>
        public static string Decode(string source)
        {
            try
            {
                // A null input gives null, and no exception is raised.
                if (source == null)
                    return null;

                using (var alg = Rijndael.Create())
                {
                    var encoded = Convert.FromBase64String(source);
                    // Input too short to hold the two length fields is treated as not encoded and
                    // returned as is.
                    if (encoded.Length < 8)
                    {
                        return source;
                    }

                    var keySize = FromByteArray(encoded, 0);
                    var dataSize = FromByteArray(encoded, 4);
                    // The IV length is whatever is left after the header, the data and the key.
                    // For the 72-byte example: 72 - 8 - 32 - 16 = 16. A zero or negative result
                    // means the header does not fit the data.
                    var ivSize = encoded.Length - 8 - keySize - dataSize;
                    if (ivSize <= 0)
                    {
                        return source;
                    }

                    // These offsets mirror Encode's layout. An IV or key of the wrong size makes
                    // its setter throw a CryptographicException, which the catch below handles.
                    alg.IV = encoded.Skip(8 + dataSize).Take(ivSize).ToArray();
                    alg.Key = encoded.Skip(8 + dataSize + ivSize).Take(keySize).ToArray();
                    var input = encoded.Skip(8).Take(dataSize).ToArray();

                    using (var stream = new MemoryStream())
                    {
                        // A wrong key or IV usually surfaces as a padding error when the stream is
                        // disposed; that error is a CryptographicException and is caught below.
                        using (var cs = new CryptoStream(stream, alg.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(input, 0, input.Length);
                        }

                        return Encoding.Unicode.GetString(stream.ToArray());
                    }
                }
            }
            catch (FormatException)
            {
                // Input that is not Base64 is returned unchanged, so plain text passes through
                // Decode untouched.
                return source;
            }
            catch (CryptographicException)
            {
                return source;
            }
        }

        /// <summary>
        /// Reencrypts the rc4.
        /// </summary>
        /// <param name="encoded">The encoded.</param>
        /// <returns>System.String.</returns>
        public static string ReencryptRc4(string encoded)
        {
            // At least 32 characters are required because 32 characters are cut from the derived
            // key.
            if (encoded == null || encoded.Length < 32)
            {
                return null;
            }

            // The key is derived by reversing the input, RC4-encrypting it under a fixed literal
            // key, and keeping the first 32 Base64 characters. An input of 32 or more characters
            // gives 64 or more UTF-16 bytes and at least 88 Base64 characters, so the cut always
            // fits.
            var newKey = EncryptRc4("JustForFun", new string(encoded.Reverse().ToArray())).Substring(0, 32);
            // If the input is not in Encode's format, Decode hands it back unchanged, and that
            // text is what gets RC4-encrypted.
            var decoded = Decode(encoded);
            var reencrypted = EncryptRc4(newKey, decoded);

            // Layout: '4', then the first 16 key characters, then the Base64 data, then the last
            // 16 key characters. The result is therefore 33 characters longer than the data.
            return "4" + newKey.Substring(0, 16) + reencrypted + newKey.Substring(16);
        }

        /// <summary>
        /// Decrypts the rc4.
        /// </summary>
        /// <param name="encrypted">The encrypted.</param>
        /// <returns>System.String.</returns>
        public static string DecryptRc4(string encrypted)
        {
            // Thirty-three is the smallest length that holds the marker and both key halves;
            // shorter input, or input without the '4' marker, gives null.
            if (encrypted == null || encrypted.Length < 33 || encrypted[0] != '4')
            {
                return null;
            }

            var key = encrypted.Substring(1, 16) + encrypted.Substring(encrypted.Length - 16);
            // The data is everything between the first key half (ending at index 16) and the last
            // 16 characters.
            var data = encrypted.Substring(17, encrypted.Length - 33);

            return DecryptRc4(key, data);
        }

        /// <summary>
        /// Encrypts the rc4.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        /// <returns>System.String.</returns>
        public static string EncryptRc4(string key, string data)
        {
            var encoding = Encoding.Unicode;
            // The key and the data are both taken as UTF-16 bytes, and the ciphertext bytes are
            // returned as Base64.
            return Convert.ToBase64String(EncryptRc4(encoding.GetBytes(key), encoding.GetBytes(data)));
        }

        /// <summary>
        /// Decrypts the rc4.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        /// <returns>System.String.</returns>
        public static string DecryptRc4(string key, string data)
        {
            var encoding = Encoding.Unicode;
            // Runs the same keystream XOR as encryption, because RC4 decryption and encryption are
            // the same operation.
            return encoding.GetString(EncryptRc4(encoding.GetBytes(key), Convert.FromBase64String(data)));
        }

        /// <summary>
        /// Encrypts the rc4.
        /// {http://stackoverflow.com/a/3472497/123992}
        /// {http://stackoverflow.com/a/263416/123992}
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        /// <returns>System.Byte[].</returns>
        public static byte[] EncryptRc4(byte[] key, byte[] data)
        {
            return EncryptOutputRc4(key, data).ToArray();
        }

        /// <summary>
        /// Decrypts the rc4.
        /// {http://stackoverflow.com/a/3472497/123992}
        /// {http://stackoverflow.com/a/263416/123992}
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        /// <returns>System.Byte[].</returns>
        public static byte[] DecryptRc4(byte[] key, byte[] data)
        {
            // Identical to EncryptRc4: XOR-ing with the same keystream a second time restores the
            // input.
            return EncryptOutputRc4(key, data).ToArray();
        }

        /// <summary>
        /// Rc4s the initalize.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>IEnumerable&lt;System.Byte&gt;.</returns>
        private static byte[] EncryptInitalizeRc4(byte[] key)
        {
            // Key scheduling starts from the identity permutation 0..255 and then swaps entries
            // driven by the key bytes.
            var s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            for (int i = 0, j = 0; i < 256; i++)
            {
                // The key repeats cyclically; an empty key causes a DivideByZeroException here.
                j = (j + key[i % key.Length] + s[i]) & 255;
                var temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }

            return s;
        }

        /// <summary>
        /// Rc4s the output.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        /// <returns>IEnumerable&lt;System.Byte&gt;.</returns>
        private static IEnumerable<byte> EncryptOutputRc4(byte[] key, IEnumerable<byte> data)
        {
            // Each call builds its own state, and the lambda below captures and mutates s, i and
            // j. The returned sequence is lazy and must be enumerated only once; the callers do
            // this by calling ToArray.
            var s = EncryptInitalizeRc4(key);
            int i = 0, j = 0;
            return data.Select(b =>
            {
                i = (i + 1) & 255;
                j = (j + s[i]) & 255;
                var temp = s[i];
                s[i] = s[j];
                s[j] = temp;

                // Each data byte is XOR-ed with the keystream byte picked by s[i] + s[j], modulo
                // 256.
                return (byte)(b ^ s[(s[i] + s[j]) & 255]);
            });
        }
    }
}
