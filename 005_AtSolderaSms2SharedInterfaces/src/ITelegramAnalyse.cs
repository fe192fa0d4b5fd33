/*
 * Contract for a protocol analyser that names its protocol and converts a byte array into message
 * text.
 */
namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface ITelegramAnalyse
    {
        string GetProtocolName();
        int ConvertByteArray(byte[] byteArray, out string message);
    }
}
