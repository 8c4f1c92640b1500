// Stand-in of UnityWebRequest (UnityEngine.Networking) and WWWForm for running the game here: a real HTTP POST through HttpClient.
// The setting GAME_PURCHASE_REPORT_URL points the game's purchase server at an address on this machine, as a hosts entry would.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private const string PurchaseServerUrl = "http://purchases.example/iap_android.php";
		private readonly WWWForm form;
		private AsyncOperation operation;
		private volatile string errorText;

		private UnityWebRequest(string url, WWWForm form)
		{
			this.url = url;
			this.form = form;
		}

		public string url { get; private set; }

		public long responseCode { get; private set; }

		// A failure to reach the server (as Unity's isError: an HTTP error status is not one).
		public bool isError { get { return errorText != null; } }

		public string error { get { return errorText; } }

		public bool isDone { get { return operation != null && operation.isDone; } }

		// The form fields are sent url-encoded.
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			return new UnityWebRequest(uri, formData);
		}

		// Sends in the background; the operation is done when the answer or the failure is in.
		public AsyncOperation Send()
		{
			operation = new AsyncOperation();
			AsyncOperation op = operation;
			string setting = Environment.GetEnvironmentVariable("GAME_PURCHASE_REPORT_URL");
			string target = url == PurchaseServerUrl && !string.IsNullOrEmpty(setting) ? setting : url;
			Task.Run(async () =>
			{
				try
				{
					using (FormUrlEncodedContent content = new FormUrlEncodedContent(form.fields))
					using (HttpResponseMessage response = await client.PostAsync(target, content))
						responseCode = (long)response.StatusCode;
				}
				catch (Exception e)
				{
					Exception inner = e;
					while (inner.InnerException != null)
						inner = inner.InnerException;
					errorText = inner.Message;
				}
				op.progressValue = 1;
				op.done = true;
			});
			return op;
		}

		public void Dispose()
		{
		}
	}
}
