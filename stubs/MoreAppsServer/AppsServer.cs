// Stand-in for the more-apps web service: serves, on 127.0.0.1, {"Data":[...]} with the apps of its
// data file (each with AppID, AppName, AppURL) other than the one whose AppID the query string names.
// Every path gives the same answer. Each app is sent as the data file writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace MoreAppsServer
{
    public class AppsServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<KeyValuePair<string, string>> apps = new List<KeyValuePair<string, string>>();

        public int Port { get; private set; }

        /// <summary>
        /// Starts serving on 127.0.0.1 at the port (0 picks a free one) from the data file (null: apps.json
        /// next to this assembly). Stop ends it.
        /// </summary>
        public static AppsServer Start(int port, string dataFile = null)
        {
            AppsServer server = new AppsServer();
            server.Load(dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(AppsServer).Assembly.Location), "apps.json"));
            server.Port = port != 0 ? port : FreePort();
            server.listener.Prefixes.Add("http://127.0.0.1:" + server.Port + "/");
            server.listener.Start();
            Thread thread = new Thread(server.Serve);
            thread.IsBackground = true;
            thread.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Load(string dataFile)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                foreach (JsonElement app in document.RootElement.EnumerateArray())
                {
                    JsonElement id = app.GetProperty("AppID");
                    string appId = id.ValueKind == JsonValueKind.String ? id.GetString() : id.GetRawText();
                    apps.Add(new KeyValuePair<string, string>(appId, app.GetRawText()));
                }
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string asking = context.Request.QueryString["AppID"];
                List<string> others = new List<string>();
                foreach (KeyValuePair<string, string> app in apps)
                {
                    if (app.Key != asking)
                    {
                        others.Add(app.Value);
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes("{\"Data\":[" + string.Join(",", others) + "]}");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
