/*
 * Receiver for httpPostJson answers: key and obj come back unchanged, and the body is null on
 * failure.
 */
namespace SolarWeather
{
	public interface HttpInterface
	{
		void httpCallBack(int key, string responseStr, object obj);
	}
}
