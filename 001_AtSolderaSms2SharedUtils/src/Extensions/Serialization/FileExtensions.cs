namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using System.IO;

    /// <summary>
    /// The file extensions.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// The read all.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <returns>
        /// All bytes in the file.
        /// </returns>
        public static byte[] ReadAll(this FileInfo file)
        {
            byte[] data = new byte[file.Length];
            using (FileStream stream = file.OpenRead())
            {
                int offset = 0, read;
                while (offset < data.Length && (read = stream.Read(data, offset, data.Length - offset)) > 0)
                    offset += read;
            }

            return data;
        }

        /// <summary>
        /// The write all.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public static void WriteAll(this FileInfo file, byte[] data)
        {
            using (var stream = new FileStream(file.FullName, file.FullName.GetFileMode()))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// The write all.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        public static void WriteAll(this FileInfo file, byte[] data, FileMode mode)
        {
            using (var stream = new FileStream(file.FullName, mode))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// The get file mode.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// The <see cref="FileMode"/>.
        /// </returns>
        public static FileMode GetFileMode(this string fileName)
        {
            return File.Exists(fileName) ? FileMode.Truncate : FileMode.Create;
        }
    }
}
