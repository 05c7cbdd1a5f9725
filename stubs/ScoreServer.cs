// Stand-in for the score server, which can't be had here: a loopback HttpListener on the port it is
// given that takes the form posted to /Score.asp, records and prints NickName and Score, and answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class ScoreServer
{
	public readonly List<string> posts = new List<string>();
	readonly HttpListener m_pListener = new HttpListener();

	public ScoreServer(int port)
	{
		m_pListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		m_pListener.Start();
		Task.Run(Serve);
	}

	void Serve()
	{
		while (m_pListener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = m_pListener.GetContext(); } catch (HttpListenerException) { return; }
			string answer = "not found";
			ctx.Response.StatusCode = 404;
			if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/Score.asp")
			{
				var form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
				string post = "NickName=" + form["NickName"] + " Score=" + form["Score"];
				lock (posts) posts.Add(post);
				Console.WriteLine("score server: " + post);
				ctx.Response.StatusCode = 200;
				answer = "OK";
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
	}

	public void Stop() { m_pListener.Close(); }
}
