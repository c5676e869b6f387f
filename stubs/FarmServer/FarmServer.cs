// Stand-in for the VELSANIA farm server, which commands the farm's controllers and is not rebuilt here: an HTTP
// server on 127.0.0.1 that answers the Web Access API at http://127.0.0.1:<port>/wa/ for one user (Basic auth).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace FarmServerStandIn
{
	public class FarmServer : IDisposable
	{
		static readonly JsonSerializerOptions JSON = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly HttpListener mListener = new HttpListener();
		readonly string mCredentials;
		readonly Farm mFarm;

		public FarmServer(int port, string user, string password)
		{
			mCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			mFarm = new Farm(user);
			mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			mListener.Start();
			Task.Run(async () =>
			{
				while (mListener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await mListener.GetContextAsync();
					}
					catch (Exception)
					{
						return;
					}
					_ = Task.Run(() => Handle(context));
				}
			});
		}

		void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			Reply reply;
			try
			{
				string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
				if (request.Headers["Authorization"] != "Basic " + mCredentials)
				{
					reply = Farm.Error(401, "Wrong user name or password");
				}
				else if (!path.StartsWith("wa/") && path != "wa")
				{
					reply = Farm.Error(404, "Not found: " + path);
				}
				else
				{
					// "wa/2/alarms" → "alarms": the API version is the same for every path here
					var parts = path.Split('/').Skip(1).ToList();
					if (parts.Count > 0 && parts[0].All(char.IsDigit))
					{
						parts.RemoveAt(0);
					}
					string body = new StreamReader(request.InputStream).ReadToEnd();
					reply = mFarm.Answer(request.HttpMethod, string.Join("/", parts), request.QueryString, body, request.Url.Authority);
				}
			}
			catch (Exception e)
			{
				reply = Farm.Error(500, e.Message);
			}
			Console.WriteLine("{0} {1} → {2}", request.HttpMethod, request.Url.PathAndQuery, reply.Status);

			var response = context.Response;
			response.StatusCode = reply.Status;
			response.ContentType = reply.Image != null ? "image/jpeg" : "application/json; charset=utf-8";
			var bytes = reply.Image ?? Encoding.UTF8.GetBytes(reply.Json?.ToJsonString(JSON) ?? "");
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		public void Dispose()
		{
			mListener.Close();
		}
	}
}
