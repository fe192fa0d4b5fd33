/*
 * Extends the video encryption provider with Task-returning encryption, in one plain overload and
 * one that takes a CancellationToken. Both keep the same optional destination folder and progress
 * and completion delegates.
 */
using System.Threading;
using System.Threading.Tasks;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IVideoEncryptionProviderAsyncTask : IVideoEncryptionProvider
    {
        Task<bool> EncryptAsTask(string[] sourceFiles, string password, string destinationFolder = null, CompressingDelegate compressing = null, CompressionFinishedDelegate compressionFinished = null);
        Task<bool> EncryptAsTask(string[] sourceFiles, string password, CancellationToken token, string destinationFolder = null, CompressingDelegate compressing = null, CompressionFinishedDelegate compressionFinished = null);
    }
}
