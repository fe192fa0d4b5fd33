/*
 * Callback signatures for compression and copy jobs reporting progress and completion; jobId
 * defaults to -1 when a caller passes none, and exception and warnings default to null.
 */
using System;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public delegate void CompressingDelegate(string sourceFile, long fileSize, double percentDone, double percentDelta, bool canceled, int jobId = -1);

    public delegate void CompressionFinishedDelegate(string[] sourceFiles, string[] destinationFiles, bool result, bool canceled, Exception exception = null, int jobId = -1);

    public delegate void CopyFinishedDelegate(bool result, bool canceled, Exception exception = null, string[] warning = null, int jobId = -1);

    public delegate void CopyProgressDelegate(int progress, bool canceled, int jobId = -1);
}
