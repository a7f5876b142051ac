// Stand-in for the checklist server: on 127.0.0.1 it answers GET /api/CheckLists/Get with the
// checklist records (an array of Classi/db/CheckList) held in the JSON file it is started with,
// read anew for each request; any other request gets 404.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace CheckListServer
{
    public static class Server
    {
        public static HttpListener Start(string file, int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() => Serve(listener, file)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, string file)
        {
            try
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    bool found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/api/CheckLists/Get";
                    byte[] body = found ? File.ReadAllBytes(file) : Array.Empty<byte>();
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
                // The listener was stopped.
            }
        }

        static void Main(string[] args)
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : 5080;
            Start(args[0], port);
            Console.WriteLine("Serving " + args[0] + " at http://127.0.0.1:" + port + "/api/CheckLists/Get");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
