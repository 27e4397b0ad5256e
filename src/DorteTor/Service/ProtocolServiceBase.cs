/*
 * Contract requiring implementers to expose a single read-only Url string.
 */
namespace DorteTor.Service
{
	public interface ProtocolServiceBase
	{
		string Url { get; }
	}
}
