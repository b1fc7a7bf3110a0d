/*
 * Stand-in for the game's server: the HTTP side. Listens on 127.0.0.1 only and speaks the client's
 * protocol: POST <base>/User.asmx/<Name> or <base>/Battle.asmx/<Name> with the body
 * data=<url-escaped base64 of Aes.Encrypt(json)>, answered with Aes.Encrypt(json), through the
 * game's own Aes class. A GET of <anything>/Config/<Name>.txt answers the plain config text.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private HttpListener listener;
        private Thread thread;
        private Aes aes = new Aes();
        private string configDir;

        // Requests are served one at a time under lock(World); a reader from another thread takes the same lock.
        public World World { get; private set; }

        public void Start(int port, string dataDir)
        {
            World = new World(dataDir, port);
            configDir = Path.Combine(dataDir, "config");
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // the listener was closed
                    return;
                }
                try
                {
                    Handle(context);
                    context.Response.Close();
                }
                catch (Exception e)
                {
                    // A request that failed is answered 500; one whose answer can't be sent any more (its
                    // client gone, or Stop closing the listener meanwhile) is dropped. Nothing may escape this thread.
                    Console.Error.WriteLine(e);
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        context.Response.Abort();
                    }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string name = parts[parts.Length - 1];

            if (context.Request.HttpMethod == "GET")
            {
                string file = Path.Combine(configDir, name);
                if (parts.Length >= 2 && parts[parts.Length - 2] == "Config" && name.EndsWith(".txt") && File.Exists(file))
                {
                    Write(context, File.ReadAllText(file));
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                return;
            }

            if (context.Request.HttpMethod != "POST" || parts.Length < 2 || !parts[parts.Length - 2].EndsWith(".asmx"))
            {
                context.Response.StatusCode = 404;
                return;
            }

            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            if (body.StartsWith("data="))
            {
                body = body.Substring("data=".Length);
            }
            string json = aes.Decrypt(Uri.UnescapeDataString(body));

            // The lobby of server n lives under /S<n>/; anything else is the login service.
            int serverId = 0;
            if (parts.Length >= 3 && parts[parts.Length - 3].StartsWith("S"))
            {
                int.TryParse(parts[parts.Length - 3].Substring(1), out serverId);
            }

            string answer;
            lock (World)
            {
                answer = World.Handle(name, json, serverId);
            }
            Write(context, aes.Encrypt(answer));
        }

        private static void Write(HttpListenerContext context, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
