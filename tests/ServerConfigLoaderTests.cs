using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ax;
using ay;
using h;
using net.xhfz.common;
using ServerConfig;
using Xunit;

namespace Tests
{
    public class ServerConfigLoaderTests : WorkFolder
    {
        /// <summary>
        /// The first four bytes a response must start with. One test changes only the last byte.
        /// </summary>
        private static readonly byte[] Header = { 10, 19, 23, 56 };

        private readonly HttpListener listener = new HttpListener();
        private readonly Hashtable bodies = new Hashtable();           // path -> response body; other paths get 404
        private readonly ArrayList requests = ArrayList.Synchronized(new ArrayList());
        private readonly string url;

        public ServerConfigLoaderTests()
        {
            // Port 0 lets the system pick a free port. The probe is stopped so HttpListener can
            // bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            // Background, so the thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();

            IniProperties.setValue(D(23932), D(23946), "1");
            IniProperties.setValue(D(24002), D(24016), url + "config?");
            ServerConfigLoader.ServerAddress = "";
        }

        public override void Dispose()
        {
            listener.Close();
            base.Dispose();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Paths are recorded so tests can check which requests were made.
                    requests.Add(context.Request.Url.AbsolutePath);
                    byte[] body = (byte[])bodies[context.Request.Url.AbsolutePath];
                    if (body == null)
                        context.Response.StatusCode = 404;
                    else
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    // Closing sends the response, including the 404s.
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // the listener was closed
            }
        }

        /// <summary>
        /// Serves the configuration, encoded, behind the header, and forgets the one already read.
        /// </summary>
        private void ServeConfig(byte[] header, XElement root)
        {
            byte[] data = Encoding.UTF8.GetBytes(root.ToString());
            byte[] body = new byte[header.Length + data.Length];
            header.CopyTo(body, 0);
            // Only the payload is XORed with 56; the header stays as is. For example, '<' (60)
            // becomes 4.
            for (int i = 0; i < data.Length; i++)
            {
                body[header.Length + i] = (byte)(data[i] ^ 56);
            }
            bodies["/config"] = body;
            // Clearing the private static configData makes the next read use the body just set.
            typeof(ServerConfigLoader).GetField("configData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static XElement Entry(params object[] attributes)
        {
            XElement entry = new XElement("e");
            // Arguments alternate between a name id and a value. An odd count throws at i + 1.
            for (int i = 0; i < attributes.Length; i += 2)
            {
                entry.SetAttributeValue(D((int)attributes[i]), attributes[i + 1]);
            }
            return entry;
        }

        private static XElement FileList(string version)
        {
            // The first entry has an empty name and points at a file that does not exist. The
            // second describes main.dat at the given version.
            return new XElement(D(23676), Entry(23718, "", 23728, "9", 23746, "1", 23766, "absent"),
                Entry(23718, "main", 23728, version, 23746, "1", 23766, "main.dat"));
        }

        [Fact]
        public void ReadsTheConfigurationFromTheRememberedAddress()
        {
            ServeConfig(Header, new XElement(D(23612), Entry(23636, "first"), Entry(23636, "second")));

            Assert.Equal(new[] { "first", "second" }, ServerConfigLoader.ReadPageList().ToArray());
        }

        [Fact]
        public void RefusesAResponseWithAWrongHeaderByteAndTriesTheMirrors()
        {
            ServeConfig(new byte[] { 10, 19, 23, 57 }, new XElement(D(23612), Entry(23636, "first")));
            StringWriter output = new StringWriter();
            TextWriter previousOut = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Empty(ServerConfigLoader.ReadPageList());
            }
            finally
            {
                // Restored in finally, so a failed assert does not leave Console redirected.
                Console.SetOut(previousOut);
            }

            string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // The lines written are compared exactly, in order.
            Assert.Equal(new[] { D(23970), D(24050), D(24122), D(24194), D(24266), D(24338), D(24410), D(24482), D(24554) }, lines);
        }

        [Fact]
        public void ReadsTheServerAndRecordLists()
        {
            ServeConfig(Header, new XElement(D(24908), Entry(24946, "one", 24958, "81", 24970, "127.0.0.1"), Entry(24946, "two", 24958, "82", 24970, "127.0.0.2")));
            ArrayList servers = ServerConfigLoader.ReadServerList();
            Assert.Equal(2, servers.Count);
            ServerInfo second = (ServerInfo)servers[1];
            Assert.Equal(new[] { "two", "82", "127.0.0.2" }, new[] { second.name, second.port, second.ip });

            ServeConfig(Header, new XElement(D(24978), Entry(25016, "p", 25028, "q", 25040, "r")));
            ServerConfigLoader.InitializeData();
            ServerRecord record = (ServerRecord)ServerConfigLoader.ReadRecordList()[0];
            Assert.Equal(new[] { "p", "q", "r" }, new[] { record.pp, record.pq, record.pr });
        }

        [Fact]
        public void ApplyServerConfigReportsAnOutdatedOrMissingFile()
        {
            ServeConfig(Header, new XElement(D(24908), Entry(24946, "one", 24958, "81", 24970, "127.0.0.1")));
            ServerConfigLoader.ApplyServerConfig();
            // The address is built from the ip and port of the only server listed.
            Assert.Equal(D(23646) + "127.0.0.1" + D(23664) + "81" + D(23670), ServerConfigLoader.ServerAddress);

            ServeConfig(Header, FileList("2"));
            IniProperties.setValue(D(23786), "main", "1");
            File.WriteAllText(D(23802) + "main.dat", "");
            // Stored version 1 is below the listed version 2.
            Assert.True(ServerConfigLoader.ApplyServerConfig());

            IniProperties.setValue(D(23786), "main", "2");
            // Equal versions with the file present give false.
            Assert.False(ServerConfigLoader.ApplyServerConfig());

            File.Delete(D(23802) + "main.dat");
            // A missing file gives true even at the current version.
            Assert.True(ServerConfigLoader.ApplyServerConfig());
        }

        [Fact]
        public void CheckForUpdateDownloadsANewerClient()
        {
            // The update reports progress on the main window's status strip, so a form must be
            // registered.
            App.Browser.MainForm mainForm = new App.Browser.MainForm();
            AppState.MainWindow = mainForm;
            bodies["/client"] = new byte[] { 1, 2, 3 };
            ServeConfig(Header, new XElement(D(24598), new XAttribute(D(24626), "2.5")));
            IniProperties.setValue(D(24670), D(24686), "2");
            // Points the client download at the "/client" path served here.
            ServerConfigLoader.ServerAddress = url + "client?";

            new ServerConfigLoader().CheckForUpdate();
            // CheckForUpdate finishes in the background, so the test polls the stored version.
            WaitFor(() => IniProperties.getValue(D(24804), D(24820)) == "2.5");
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(D(24780)));
            Assert.Equal(D(24860) + "100" + D(24902), mainForm.StatusStrip.Items[0].Text);

            IniProperties.setValue(D(24670), D(24686), "2.5");
            File.WriteAllText(D(24726), "");
            requests.Clear();
            new ServerConfigLoader().CheckForUpdate();
            // With nothing to download there is no state to poll, so a fixed wait is used.
            Thread.Sleep(500);
            Assert.DoesNotContain("/client", requests.ToArray());
            mainForm.Dispose();
        }
    }
}
