namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    public static class CompressionExtensions
    {
        private static readonly Encoding BinEncoding =
            Encoding.GetEncoding(1252);

        /// <summary>
        /// Compresses and object into a binary array. Supports GZip and Deflate
        /// </summary>
        public static byte[] Compress(this byte[] data, CompressionType compression = CompressionType.Deflate)
        {
            if (compression == CompressionType.None)
            {
                return data;
            }

            using (var ms = new MemoryStream())
            {
                using (var ds = CreateCompressionStream(ms, compression))
                    ds.Write(data, 0, data.Length);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Compresses an object into a binary string. Supports GZip and Deflate
        /// </summary>
        public static string Compress(this string data, CompressionType compression = CompressionType.Deflate)
        {
            if (compression == CompressionType.None)
            {
                return data;
            }

            // Byte Buffer is null terminated and kills the byte buffer which is binary
            // Must use string encoding to get the compressed string bytes. Yuk!
            // The text itself goes in as UTF-8, which holds every character.
            return BinEncoding.GetString(Compress(Encoding.UTF8.GetBytes(data), compression));
        }

        /// <summary>
        /// Compresses a string or array using Deflate compression
        /// You can pass in either a string or a byte[] array
        /// 
        /// This function relies on overloads to handle the type conversion.
        /// </summary>
        public static byte[] Deflate(this byte[] data)
        {
            return data.Compress();
        }

        public static string Deflate(this string data)
        {
            return data.Compress();
        }

        /// <summary>
        /// Compresses a string or array using Gzip compression
        /// You can pass in either a string or a byte[] array
        /// 
        /// This function relies on overloads to handle the type conversion.
        /// </summary>
        public static byte[] GZip(this byte[] data)
        {
            return data.Compress(CompressionType.GZip);
        }

        public static string GZip(this string data)
        {
            return data.Compress(CompressionType.GZip);
        }

        /// <summary>
        /// Decompresses an object into a binary array. Supports GZip and Deflate.
        ///
        /// Use Compress() to compress the data in the first place.
        /// </summary>
        public static byte[] Decompress(this byte[] data, CompressionType compression = CompressionType.Deflate)
        {
            if (compression == CompressionType.None)
            {
                return data;
            }

            byte[] allData;
            using (var ms = new MemoryStream())
            {
                using (var reader = new MemoryStream(data))
                using (var ds = CreateDecompressionStream(reader, compression))
                    ds.CopyTo(ms);

                allData = ms.ToArray();
            }

            return allData;
        }

        /// <summary>
        /// Decompresses an object into a binary string. Supports GZip and Deflate
        /// Use Compress() to compress the string in the first place
        /// </summary>
        public static string Decompress(this string data, CompressionType compression = CompressionType.Deflate)
        {
            if (compression == CompressionType.None)
            {
                return data;
            }

            // Byte Buffer is null terminated and kills the byte buffer which is binary
            // Must use string encoding to get the compressed string bytes. Yuk!
            return Encoding.UTF8.GetString(Decompress(BinEncoding.GetBytes(data), compression));
        }

        /// <summary>
        /// Decompresses a string or array using Deflate decompression
        /// You can pass in either a string or a byte[] array
        ///
        /// This function relies on overloads to handle the type conversion.
        ///
        /// Use Compress() to compress into a compressed string or a byte array
        /// </summary>
        public static byte[] UnDeflate(this byte[] data)
        {
            return data.Decompress(CompressionType.Deflate);
        }

        public static string UnDeflate(this string data)
        {
            return data.Decompress(CompressionType.Deflate);
        }

        /// <summary>
        /// Decompresses a string or array using Gzip compression
        /// You can pass in either a string or a byte[] array
        ///
        /// This function relies on overloads to handle the type conversion.
        /// </summary>
        public static byte[] GUnzip(this byte[] data)
        {
            return data.Decompress(CompressionType.GZip);
        }

        public static string GUnzip(this string data)
        {
            return data.Decompress(CompressionType.GZip);
        }

        /// <summary>
        /// Creates a Gzip or Deflate .NET Compression Stream
        /// </summary>
        public static Stream CreateCompressionStream(this Stream stream, CompressionType compression = CompressionType.Deflate)
        {
            if (compression != CompressionType.Deflate)
            {
                return new GZipStream(stream, CompressionMode.Compress);
            }

            return new DeflateStream(stream, CompressionMode.Compress);
        }

        /// <summary>
        /// Creates a Gzip or Deflate .NET Decompression Stream
        /// </summary>
        public static Stream CreateDecompressionStream(this Stream stream, CompressionType compression = CompressionType.Deflate)
        {
            if (compression != CompressionType.Deflate)
            {
                return new GZipStream(stream, CompressionMode.Decompress);
            }

            return new DeflateStream(stream, CompressionMode.Decompress);
        }
    }
}
