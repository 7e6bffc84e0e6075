// Stand-in for the game's purchase server (the one ApiController talks to): receipt validation and bought reports over HTTP on localhost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	public string Url;

	HttpListener _listener;
	Thread _thread;
	List<string> _paid = new List<string>();

	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		Url = "http://localhost:" + port + "/";
		_listener = new HttpListener();
		_listener.Prefixes.Add(Url);
		_listener.Start();

		_thread = new Thread(Serve);
		_thread.IsBackground = true;
		_thread.Start();
	}

	public void Stop()
	{
		_listener.Close();
	}

	// The only way a receipt's product counts as paid: a test's own call.
	public void MarkPaidForTest(string productId)
	{
		lock (_paid)
			_paid.Add(productId);
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				// The listener was stopped.
				return;
			}
			Answer(context);
		}
	}

	void Answer(HttpListenerContext context)
	{
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		Dictionary<string, string> form = ReadForm(body);

		string path = context.Request.Url.AbsolutePath;
		string answer;
		if (context.Request.HttpMethod == "POST" && path == "/validate")
		{
			answer = IsValid(Field(form, "data"), Field(form, "signature")) ? "true" : "false";
		}
		else if (context.Request.HttpMethod == "POST" && path == "/bought")
		{
			Console.WriteLine("[server] bought " + Field(form, "id") + " " + Field(form, "price"));
			answer = "ok";
		}
		else
		{
			context.Response.StatusCode = 404;
			answer = "not found";
		}

		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		context.Response.ContentType = "text/plain";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	bool IsValid(string data, string signature)
	{
		byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(data));
		if (signature != Convert.ToBase64String(hash))
			return false;

		string productId;
		try
		{
			using (JsonDocument receipt = JsonDocument.Parse(data))
				productId = receipt.RootElement.GetProperty("productId").GetString();
		}
		catch (Exception)
		{
			// Not a receipt.
			return false;
		}

		lock (_paid)
			return _paid.Contains(productId);
	}

	static Dictionary<string, string> ReadForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			if (eq < 0)
				form[WebUtility.UrlDecode(pair)] = "";
			else
				form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return form;
	}

	static string Field(Dictionary<string, string> form, string name)
	{
		string value;
		if (form.TryGetValue(name, out value))
			return value;
		return "";
	}
}
