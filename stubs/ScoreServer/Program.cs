// Stands in for the online profile server that OnlineProfileShooter posts scores to: listens on localhost at the
// port given, prints each score posted to it, and answers OK.
using System;
using System.IO;
using System.Net;
using System.Web;

HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://localhost:" + args[0] + "/");
listener.Start();
Console.WriteLine("score server on http://localhost:" + args[0] + "/");
while (true) {
	HttpListenerContext context = listener.GetContext();
	string form = new StreamReader(context.Request.InputStream).ReadToEnd();
	Console.WriteLine("score received: " + HttpUtility.ParseQueryString(form)["score"]);
	using (StreamWriter answer = new StreamWriter(context.Response.OutputStream)) {
		answer.Write("OK");
	}
}
