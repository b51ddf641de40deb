/*
 * Stand-in for the update server that Security.exe talks to, which is not part of this project.
 * It serves, on this machine only, the files of one folder:
 *   /version     the text of the file "version" in the folder
 *   /update.zip  the bytes of the file "update.zip" in the folder
 * Settings come from the environment: UPDATE_PORT (default 12345), UPDATE_DIR (default the
 * current folder) and UPDATE_TOKEN (when set, /update.zip needs ?token= with that value).
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class UpdateServer
{
	private readonly HttpListener listener = new HttpListener();

	private readonly string folder;

	private readonly string token;

	public UpdateServer(int port, string folder, string token)
	{
		this.folder = folder;
		this.token = token;
		this.listener.Prefixes.Add("http://localhost:" + port + "/");
		this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public static void Main()
	{
		var port = int.Parse(Environment.GetEnvironmentVariable("UPDATE_PORT") ?? "12345");
		var folder = Environment.GetEnvironmentVariable("UPDATE_DIR") ?? ".";
		var server = new UpdateServer(port, folder, Environment.GetEnvironmentVariable("UPDATE_TOKEN"));
		server.Start();
		Console.WriteLine("Serving " + Path.GetFullPath(folder) + " on port " + port + "; Ctrl+C stops.");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		this.listener.Start();
		this.listener.BeginGetContext(this.OnRequest, null);
	}

	public void Stop()
	{
		this.listener.Close();
	}

	private void OnRequest(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = this.listener.EndGetContext(result);
			this.listener.BeginGetContext(this.OnRequest, null);
		}
		catch (Exception)
		{
			return;
		}
		var response = context.Response;
		try
		{
			var path = context.Request.Url.AbsolutePath;
			if (path == "/version")
			{
				Reply(response, 200, File.ReadAllBytes(Path.Combine(this.folder, "version")));
			}
			else if (path != "/update.zip")
			{
				Reply(response, 404, Encoding.UTF8.GetBytes("not found"));
			}
			else if (!string.IsNullOrEmpty(this.token) && context.Request.QueryString["token"] != this.token)
			{
				Reply(response, 403, Encoding.UTF8.GetBytes("invalid token"));
			}
			else
			{
				Reply(response, 200, File.ReadAllBytes(Path.Combine(this.folder, "update.zip")));
			}
		}
		catch (IOException ex)
		{
			Reply(response, 500, Encoding.UTF8.GetBytes(ex.Message));
		}
	}

	private static void Reply(HttpListenerResponse response, int status, byte[] body)
	{
		response.StatusCode = status;
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}
}
