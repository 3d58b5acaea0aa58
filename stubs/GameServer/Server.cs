// Stand-in for the game's server: answers the POSTs the game makes and serves downloads.
//   POST index.php/<api>   form field "params" in the wire format (WireFormat), or "param" in plain
//                          JSON; the answer is data/<api>.json in the same form, or a bare success
//                          when there is none. The purchase api shop/buy is refused (E9110), whatever
//                          the request holds: the billing chain answers unpaid.
//   POST accesstoken, refreshtoken   the token paths of aeHttpRequestAuthBase; plain JSON both ways,
//                          the answer from data/accesstoken.json / data/refreshtoken.json.
//   any other path         a file of the download folder (asset bundles, files), else 404.
// Every answer of the server carries the session cookie that CopySustainHeaderFrom keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed class Server
	{
		const string API_PREFIX = "index.php/";
		const string SESSION_COOKIE = "session_id";
		const string RESULT_SUCCESS = "S0000";
		const string PURCHASE_API = "shop/buy";
		/// <summary> aeHttpResult.eCode.E9110, the store payment's check failed. </summary>
		const string RESULT_PURCHASE_REFUSED = "E9110";

		readonly HttpListener m_listener = new HttpListener();
		readonly string m_data_dir;
		readonly string m_files_dir;

		public Server(int port, string data_dir, string files_dir)
		{
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_data_dir = Path.TrimEndingDirectorySeparator(Path.GetFullPath(data_dir));
			m_files_dir = Path.TrimEndingDirectorySeparator(Path.GetFullPath(files_dir));
		}

		public void Start()
		{
			m_listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			m_listener.Close();
		}

		async Task Loop()
		{
			while (m_listener.IsListening) {
				HttpListenerContext context;
				try {
					context = await m_listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				_ = Task.Run(() => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath.TrimStart('/');
			try {
				if (request.HttpMethod == "POST" && (path == "accesstoken" || path == "refreshtoken")) {
					AnswerToken(request, response, path);
				} else if (request.HttpMethod == "POST" && path.StartsWith(API_PREFIX, StringComparison.Ordinal)) {
					AnswerApi(request, response, path.Substring(API_PREFIX.Length).Trim('/'));
				} else {
					AnswerFile(response, Uri.UnescapeDataString(path));
				}
			} catch (Exception e) {
				Console.WriteLine("[GameServer] " + request.HttpMethod + " /" + path + " failed: " + e.Message);
				response.StatusCode = 500;
			}
			response.Close();
		}

		/// <summary>
		/// An api call. AppHttpRequestBase sends "params" in the wire format and gets the answer in
		/// it; aeHttpRequestBase sends "param" as plain JSON and gets plain JSON. The answer is the
		/// api's data file, or a bare success when there is none; the purchase api is refused.
		/// </summary>
		void AnswerApi(HttpListenerRequest request, HttpListenerResponse response, string api)
		{
			Dictionary<string, string> form = ReadForm(request);
			string param;
			bool wire = form.TryGetValue("params", out param);
			IDictionary fields;
			try {
				fields = wire ? WireFormat.DecodeParams(param) as IDictionary
					: form.TryGetValue("param", out param) ? JsonSerializer.Deserialize<Dictionary<string, string>>(param) : null;
			} catch (Exception) {
				fields = null;
			}
			if (fields == null) {
				Console.WriteLine("[GameServer] POST /" + API_PREFIX + api + ": no readable params");
				response.StatusCode = 400;
				return;
			}

			string param_session = fields.Contains("session_id") ? fields["session_id"] as string : null;
			string session = Session(request, response, param_session);
			string file;
			JsonObject answer = Envelope(api, session, out file);
			Console.WriteLine("[GameServer] POST /" + API_PREFIX + api + " -> " + file);
			WriteText(response, wire ? WireFormat.Encode(answer) : answer.ToJsonString());
		}

		/// <summary> A token path: plain JSON both ways, as aeHttpRequestAuthBase sends and parses it. </summary>
		void AnswerToken(HttpListenerRequest request, HttpListenerResponse response, string path)
		{
			ReadForm(request);
			string session = Session(request, response, null);
			string file;
			JsonObject answer = Envelope(path, session, out file);
			Console.WriteLine("[GameServer] POST /" + path + " -> " + file);
			WriteText(response, answer.ToJsonString());
		}

		/// <summary> A download from the folder; one that is not there answers 404. </summary>
		void AnswerFile(HttpListenerResponse response, string relative)
		{
			string full = Path.GetFullPath(Path.Combine(m_files_dir, relative));
			if (!full.StartsWith(m_files_dir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full)) {
				Console.WriteLine("[GameServer] GET /" + relative + " -> 404");
				response.StatusCode = 404;
				return;
			}
			byte[] bytes = File.ReadAllBytes(full);
			Console.WriteLine("[GameServer] GET /" + relative + " -> " + bytes.Length + " bytes");
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// The answer's top level as the game reads it: the data file's object (or an empty one)
		/// with result_code, result, server_datetime and session_id added where the file leaves
		/// them out. The purchase api gets the refusal's result_code, whatever file there is.
		/// </summary>
		JsonObject Envelope(string api, string session, out string file)
		{
			string path = Path.GetFullPath(Path.Combine(m_data_dir, api + ".json"));
			JsonObject answer;
			if (api == PURCHASE_API) {
				answer = new JsonObject();
				answer["result_code"] = RESULT_PURCHASE_REFUSED;
				file = "refused";
			} else if (path.StartsWith(m_data_dir + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(path)) {
				answer = JsonNode.Parse(File.ReadAllText(path)).AsObject();
				file = Path.GetRelativePath(m_data_dir, path);
			} else {
				answer = new JsonObject();
				file = "bare success";
			}
			if (!answer.ContainsKey("result_code")) {
				answer["result_code"] = RESULT_SUCCESS;
			}
			if (!answer.ContainsKey("result")) {
				answer["result"] = new JsonObject();
			}
			if (!answer.ContainsKey("server_datetime")) {
				answer["server_datetime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			}
			if (!answer.ContainsKey("session_id")) {
				answer["session_id"] = session;
			}
			return answer;
		}

		/// <summary>
		/// The session: the cookie the client sends back, else the session_id of its params, else
		/// a new one. It goes out again as the cookie.
		/// </summary>
		static string Session(HttpListenerRequest request, HttpListenerResponse response, string param_session)
		{
			Cookie cookie = request.Cookies[SESSION_COOKIE];
			string session = cookie != null && cookie.Value.Length > 0 ? cookie.Value
				: !string.IsNullOrEmpty(param_session) ? param_session
				: Guid.NewGuid().ToString("N");
			response.AddHeader("Set-Cookie", SESSION_COOKIE + "=" + session + "; path=/");
			return session;
		}

		/// <summary> The url-encoded form of a POST. </summary>
		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				body = reader.ReadToEnd();
			}
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		static void WriteText(HttpListenerResponse response, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.ContentType = "text/plain; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
