// Stand-in for the ipinfo.io location service that LocationDetector asks: a tiny HTTP server on 127.0.0.1 answering GET / with this machine's made-up location.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace FurFight
{
    // Answer fields as LocationData reads them; from the settings FURFIGHT_COUNTRY (default "US"),
    // FURFIGHT_CITY (default "Springfield") and FURFIGHT_REGION (default "Local").
    public static class LocationService
    {
        private static readonly object Gate = new object();
        private static HttpListener listener;
        private static Thread thread;

        public static string Url { get; private set; }

        // Starts the server on a free port (once) and returns its base URL, e.g. "http://127.0.0.1:40123/".
        public static string Start()
        {
            lock (Gate)
            {
                if (listener != null)
                {
                    return Url;
                }
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                listener = new HttpListener();
                listener.Prefixes.Add(Url);
                listener.Start();
                var running = listener;
                thread = new Thread(() => Serve(running)) { IsBackground = true, Name = "LocationService" };
                thread.Start();
                return Url;
            }
        }

        public static void Stop()
        {
            lock (Gate)
            {
                if (listener == null)
                {
                    return;
                }
                listener.Close();
                listener = null;
                thread.Join(1000);
                thread = null;
                Url = null;
            }
        }

        // The JSON body GET / answers.
        public static string Answer()
        {
            // The ip, hostname, loc and org fields are fixed, where ipinfo.io returns the caller's
            // public address, network and coordinates.
            return JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "ip", "127.0.0.1" },
                { "hostname", "localhost" },
                { "city", Setting("FURFIGHT_CITY", "Springfield") },
                { "region", Setting("FURFIGHT_REGION", "Local") },
                { "country", Setting("FURFIGHT_COUNTRY", "US") },
                { "loc", "0.0000,0.0000" },
                { "org", "AS0 Local network" }
            });
        }

        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static void Serve(HttpListener http)
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    // Any other method or path gets a 404 here, whereas ipinfo.io also answers
                    // paths such as /json.
                    var found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/";
                    var body = Encoding.UTF8.GetBytes(found ? Answer() : "{\"error\":\"not found\"}");
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }
    }
}
