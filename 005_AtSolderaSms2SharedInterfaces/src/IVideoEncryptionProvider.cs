using System.ServiceModel;
using System.Security;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IVideoEncryptionProvider
    {
        /// <summary>
        /// Encrypts the specified source files.
        /// </summary>
        /// <param name="sourceFiles">The source files.</param>
        /// <param name="password">The password.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="compressing">The compressing.</param>
        /// <param name="compressionFinished">The compression finished.</param>
        [OperationContract(IsOneWay = false)]
        bool Encrypt(string[] sourceFiles, string password, string destinationFolder = null, CompressingDelegate compressing = null, CompressionFinishedDelegate compressionFinished = null);
        /// <summary>
        /// Generates the password.
        /// </summary>
        /// <param name="length">The length.</param>
        string GeneratePassword(int length);
        /// <summary>
        /// Encrypts the asynchronous.
        /// </summary>
        /// <param name="sourceFiles">The source files.</param>
        /// <param name="password">The password.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="compressing">The compressing.</param>
        /// <param name="compressionFinished">The compression finished.</param>
        /// <returns>JobId</returns>
        [OperationContract(IsOneWay = false)]
        int EncryptAsync(string[] sourceFiles, string password, string destinationFolder = null, CompressingDelegate compressing = null, CompressionFinishedDelegate compressionFinished = null);
        /// <summary>
        /// Cancels the specified job id.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        [OperationContract(IsOneWay = true)]
        void Cancel(int jobId = 0);
        /// <summary>
        /// Copies the application files asynchronous.
        /// </summary>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="additionalFiles">The additional files.</param>
        /// <param name="copyProgress">The copy progress.</param>
        /// <param name="copyFinished">The copy finished.</param>
        /// <returns>JobId</returns>
        [OperationContract(IsOneWay = false)]
        int CopyApplicationFilesAsync(string destinationFolder, string[] additionalFiles = null, CopyProgressDelegate copyProgress = null, CopyFinishedDelegate copyFinished = null);
    }
}
