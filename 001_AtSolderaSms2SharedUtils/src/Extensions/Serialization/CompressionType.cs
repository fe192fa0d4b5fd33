/*
 * Stream compression choices for serialization: none, Deflate or GZip.
 */
namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
	public enum CompressionType
	{
		None = 0,
		Deflate = 1,
		GZip = 2,
	}
}
