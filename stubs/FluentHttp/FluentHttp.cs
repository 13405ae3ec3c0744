// Stand-in for FluentHttp: one request to a URL, with a method and an optional body, run asynchronously through
// .NET's HttpWebRequest (which follows the http_proxy setting). The body comes back in a seekable SaveStream beside
// the HttpWebResponse, also for a status other than 200; Response is null when nothing answered.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace FluentHttp
{
	public class FluentHttpResponse
	{
		public HttpWebResponse HttpWebResponse { get; internal set; }
		public Stream SaveStream { get; internal set; }
	}

	public class FluentHttpAsyncResult
	{
		public FluentHttpResponse Response { get; internal set; }
		public bool IsCancelled { get; internal set; }
	}

	public class FluentHttpRequest
	{
		private readonly HttpWebRequest request;
		private readonly string body;
		private volatile bool aborted;

		public FluentHttpRequest (string url, string method, string body)
		{
			request = (HttpWebRequest)WebRequest.Create (url);
			request.Method = method;
			this.body = body;
		}

		public void Execute (Action<FluentHttpAsyncResult> callback)
		{
			ThreadPool.QueueUserWorkItem (state => {
				FluentHttpAsyncResult result = new FluentHttpAsyncResult ();
				try {
					if (body != null) {
						byte[] bytes = Encoding.UTF8.GetBytes (body);
						request.ContentType = "application/json";
						using (Stream requestStream = request.GetRequestStream ())
							requestStream.Write (bytes, 0, bytes.Length);
					}
					HttpWebResponse webResponse;
					try {
						webResponse = (HttpWebResponse)request.GetResponse ();
					} catch (WebException e) when (e.Response != null) {
						webResponse = (HttpWebResponse)e.Response;
					}
					MemoryStream saveStream = new MemoryStream ();
					using (Stream responseStream = webResponse.GetResponseStream ())
						responseStream.CopyTo (saveStream);
					result.Response = new FluentHttpResponse () { HttpWebResponse = webResponse, SaveStream = saveStream };
				} catch (Exception e) {
					Console.Error.WriteLine ("FluentHttp: " + request.RequestUri + ": " + e.Message);
				}
				result.IsCancelled = aborted;
				callback (result);
			});
		}

		public void Abort ()
		{
			aborted = true;
			request.Abort ();
		}

		public static string ToString (Stream stream)
		{
			return new StreamReader (stream, Encoding.UTF8).ReadToEnd ();
		}
	}
}
