/*
 * Sends HTTP requests from one lazily made shared instance. execute tracks each request in
 * requestList from its start until its completion callback, which lets cancelHttp reach every
 * request still running. httpGet passes the raw result to its callback. httpPostJson reduces the
 * result to a body string or null and hands that, with the caller's key and object, to an
 * HttpInterface.
 */
using System;
using System.Collections.Generic;
using FluentHttp;

namespace SolarWeather
{
	// Asynchronous requests through FluentHttp; a request aborted by cancelHttp calls back nothing.
	public class NetworkUtil
	{
		private static NetworkUtil instance;

		/// <summary>
		/// Touched both by callers and by completion callbacks, so every access takes a lock on the
		/// list itself.
		/// </summary>
		private List<FluentHttpRequest> requestList = new List<FluentHttpRequest>();

		public static NetworkUtil getInstance()
		{
			if (null == instance)
			{
				instance = new NetworkUtil();
			}
			return instance;
		}

		public void httpGet(string url, Action<FluentHttpAsyncResult> callback)
		{
			execute(new FluentHttpRequest(url, "GET", null), callback);
		}

		// calls back the body of the answer, null when none came
		public void httpPostJson(string url, string method, int key, string json, object obj, HttpInterface httpInterface)
		{
			execute(new FluentHttpRequest(url, method, json), (ar) =>
			{
				string responseStr = null;
				FluentHttpResponse response = ar.Response;
				// Only a 200 OK reads the body; any other status, or no response at all, passes
				// null.
				if (null != response && null != response.HttpWebResponse && response.HttpWebResponse.StatusCode == System.Net.HttpStatusCode.OK)
				{
					// Rewinds to the start so the whole saved body is read, whatever position the
					// download left the stream at.
					response.SaveStream.Seek(0, System.IO.SeekOrigin.Begin);
					responseStr = FluentHttpRequest.ToString(response.SaveStream);
				}
				httpInterface.httpCallBack(key, responseStr, obj);
			});
		}

		public void cancelHttp()
		{
			lock (requestList)
			{
				foreach (FluentHttpRequest request in requestList)
				{
					request.Abort();
				}
				requestList.Clear();
			}
		}

		private void execute(FluentHttpRequest request, Action<FluentHttpAsyncResult> callback)
		{
			lock (requestList)
			{
				requestList.Add(request);
			}
			request.Execute((ar) =>
			{
				lock (requestList)
				{
					// Removed before the callback runs, so a cancelHttp made during the callback
					// no longer sees this finished request.
					requestList.Remove(request);
				}
				if (!ar.IsCancelled)
				{
					callback(ar);
				}
			});
		}
	}
}
