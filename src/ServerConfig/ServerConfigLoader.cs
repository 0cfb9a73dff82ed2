using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Xml;
using App.Browser;
using App.Http;
using Reporting;
using ax;
using ay;
using h;
using i;
using net.xhfz.common;

namespace ServerConfig
{
    /// <summary>
    /// Static helpers for reading the configuration, the server lists and checking for client updates.
    /// </summary>
    internal partial class ServerConfigLoader
    {
        private static object mirrorUrl1;
        private static object mirrorUrl2;
        private static object mirrorUrl3;
        private static object mirrorUrl4;
        private static object mirrorUrl5;
        private static object mirrorUrl6;
        private static object mirrorUrl7;
        private static object configData;         // decoded configuration bytes
        private static object configFileName;     // appended to each mirror URL

        private static float latestVersion;       // latest version number (parsed from remote file)
        private static object itemList;
        public static object ServerAddress;       // prefix for download base URL

        static ServerConfigLoader()
        {
            Bootstrapper.dwd();
            mirrorUrl1 = StringTable.dtl(25050);
            mirrorUrl2 = StringTable.dtl(25106);
            mirrorUrl3 = StringTable.dtl(25162);
            mirrorUrl4 = StringTable.dtl(25218);
            mirrorUrl5 = StringTable.dtl(25274);
            mirrorUrl6 = StringTable.dtl(25330);
            mirrorUrl7 = StringTable.dtl(25386);
            configData = null;
            configFileName = StringTable.dtl(25448);
            itemList = new ArrayList();
            ServerAddress = "";
        }

        public ServerConfigLoader()
        {
            Bootstrapper.dwd();
        }

        /// <summary>
        /// Reads the list of entries from the downloaded configuration.
        /// </summary>
        public static ArrayList ReadPageList()
        {
            ArrayList result = null;
            try
            {
                InitializeData();
                string xml = Encoding.UTF8.GetString((byte[])configData);
                result = new ArrayList();
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlNode root = doc.SelectSingleNode(StringTable.dtl(23612));
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    string path = node.Attributes[StringTable.dtl(23636)].Value;
                    result.Add(path);
                }
            }
            catch (Exception)
            {
                return new ArrayList();
            }
            return result;
        }

        /// <summary>
        /// Builds the server address if it is not set yet and reports whether any listed file is outdated or missing.
        /// </summary>
        public static bool ApplyServerConfig()
        {
            try
            {
                InitializeData();
                if (ServerAddress == null || (string)ServerAddress == "")
                {
                    ArrayList servers = ReadServerList();
                    ServerInfo server = (ServerInfo)servers[0];
                    ServerAddress = StringTable.dtl(23646) + server.ip + StringTable.dtl(23664) + server.port + StringTable.dtl(23670);
                }

                string xml = Encoding.UTF8.GetString((byte[])configData);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                XmlNode root = doc.SelectSingleNode(StringTable.dtl(23676));
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    string key = node.Attributes[StringTable.dtl(23718)].Value;
                    string ver = node.Attributes[StringTable.dtl(23728)].Value;
                    string required = node.Attributes[StringTable.dtl(23746)].Value;
                    string path = node.Attributes[StringTable.dtl(23766)].Value;
                    if (key == "")
                        continue;
                    if (IniProperties.getValue(StringTable.dtl(23786), key) != ver)
                        return true;
                    FileInfo fi = new FileInfo(StringTable.dtl(23802) + path);
                    if (!fi.Exists)
                        return true;
                }

                root = doc.SelectSingleNode(StringTable.dtl(23810) + (string)ClickUrlLoader.ConfigKeyTwo);
                for (int j = 0; j < root.ChildNodes.Count; j++)
                {
                    XmlNode node = root.ChildNodes[j];
                    string key = node.Attributes[StringTable.dtl(23840)].Value;
                    string ver = node.Attributes[StringTable.dtl(23850)].Value;
                    string required = node.Attributes[StringTable.dtl(23868)].Value;
                    string path = node.Attributes[StringTable.dtl(23888)].Value;
                    if (key == "")
                        continue;
                    if (IniProperties.getValue(StringTable.dtl(23908), key) != ver)
                        return true;
                    FileInfo fi = new FileInfo(StringTable.dtl(23924) + path);
                    if (!fi.Exists)
                        return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Checks the response header and decodes the configuration payload.
        /// </summary>
        private static void ProcessResponse(object response)
        {
            byte[] raw = ((HTTPResult)response).body;
            if (raw[0] != 10 || raw[1] != 19 || raw[2] != 23 || raw[3] != 56)
                throw new Exception();

            MemoryStream ms = new MemoryStream();
            ms.Write(raw, 4, raw.Length - 4);
            byte[] data = ms.ToArray();
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)(data[i] ^ 56);
            }
            configData = data;
        }

        /// <summary>
        /// Downloads the configuration file once, trying each of the known mirrors in turn.
        /// </summary>
        internal static void InitializeData()
        {
            if (configData != null)
                return;

            WebClient web = new WebClient();
            lock (web)
            {
                try
                {
                    if (IniProperties.getValue(StringTable.dtl(23932), StringTable.dtl(23946)) != "")
                    {
                        try
                        {
                            ReportWriter.PublishSummary(StringTable.dtl(23970));
                            string url = IniProperties.getValue(StringTable.dtl(24002), StringTable.dtl(24016)) + configFileName + StringTable.dtl(24040) + DateUtil.getCurTime();
                            HTTPResult result = NetUtil.getStringFromUrl(url, "", false, true, null, null, new Hashtable());
                            ProcessResponse(result);
                            return;
                        }
                        catch { }
                    }

                    ReportWriter.PublishSummary(StringTable.dtl(24050));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl1 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24084), StringTable.dtl(24098), (string)mirrorUrl1);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24122));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl2 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24156), StringTable.dtl(24170), (string)mirrorUrl2);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24194));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl3 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24228), StringTable.dtl(24242), (string)mirrorUrl3);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24266));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl4 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24300), StringTable.dtl(24314), (string)mirrorUrl4);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24338));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl5 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24372), StringTable.dtl(24386), (string)mirrorUrl5);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24410));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl6 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24444), StringTable.dtl(24458), (string)mirrorUrl6);
                        return;
                    }
                    catch { }

                    ReportWriter.PublishSummary(StringTable.dtl(24482));
                    try
                    {
                        HTTPResult result = NetUtil.getStringFromUrl((string)mirrorUrl7 + (string)configFileName, "", false, false, null, null, new Hashtable());
                        ProcessResponse(result);
                        IniProperties.setValue(StringTable.dtl(24516), StringTable.dtl(24530), (string)mirrorUrl7);
                        return;
                    }
                    catch { }
                }
                catch { }
                ReportWriter.PublishSummary(StringTable.dtl(24554));
            }
        }

        /// <summary>
        /// Starts an asynchronous download of the latest client.
        /// </summary>
        public void CheckForUpdate()
        {
            try
            {
                WebClient web = new WebClient();
                InitializeData();
                string xml = Encoding.UTF8.GetString((byte[])configData);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlNode node = doc.SelectSingleNode(StringTable.dtl(24598));
                latestVersion = float.Parse(node.Attributes[StringTable.dtl(24626)].Value);

                float localVer = 0F;
                try
                {
                    localVer = float.Parse(IniProperties.getValue(StringTable.dtl(24670), StringTable.dtl(24686)));
                }
                catch { }

                FileInfo target = new FileInfo(StringTable.dtl(24726));
                if (localVer == latestVersion && target.Exists)
                    return;   // already up-to-date

                web.DownloadProgressChanged += OnDownloadProgressChanged;
                web.DownloadDataCompleted += OnDownloadDataCompleted;
                web.Credentials = CredentialCache.DefaultCredentials;

                web.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Default);

                web.DownloadDataAsync(new Uri(string.Concat(ServerAddress, StringTable.dtl(24750), DateUtil.getCurTime())));
            }
            catch { }
        }

        private void OnDownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                byte[] data = e.Result;
                FileInfo dest = new FileInfo(StringTable.dtl(24780));
                if (dest.Exists)
                    dest.Delete();

                using (FileStream fs = dest.OpenWrite())
                {
                    fs.Write(data, 0, data.Length);
                }
                try
                {
                    if (e.Error == null)
                    {
                        IniProperties.setValue(StringTable.dtl(24804), StringTable.dtl(24820), "" + latestVersion);
                    }
                }
                catch { }
            }
            catch (Exception)
            {
            }
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                ((MainForm)AppState.MainWindow).StatusStrip.Items[0].Text = StringTable.dtl(24860) + e.ProgressPercentage + StringTable.dtl(24902);
            }
            catch
            { }
        }

        /// <summary>
        /// Parses the server list from the downloaded configuration.
        /// </summary>
        public static ArrayList ReadServerList()
        {
            ArrayList result = null;
            try
            {
                InitializeData();
                string xml = Encoding.UTF8.GetString((byte[])configData);
                result = new ArrayList();
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlNode root = doc.SelectSingleNode(StringTable.dtl(24908));
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    ServerInfo info = new ServerInfo();
                    info.name = node.Attributes[StringTable.dtl(24946)].Value;
                    info.port = node.Attributes[StringTable.dtl(24958)].Value;
                    info.ip = node.Attributes[StringTable.dtl(24970)].Value;
                    result.Add(info);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Reads the server records from the downloaded configuration.
        /// </summary>
        public static ArrayList ReadRecordList()
        {
            ArrayList result = null;
            try
            {
                string xml = Encoding.UTF8.GetString((byte[])configData);
                result = new ArrayList();
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlNode root = doc.SelectSingleNode(StringTable.dtl(24978));
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    ServerRecord entry = new ServerRecord();
                    entry.pp = node.Attributes[StringTable.dtl(25016)].Value;
                    entry.pq = node.Attributes[StringTable.dtl(25028)].Value;
                    entry.pr = node.Attributes[StringTable.dtl(25040)].Value;
                    result.Add(entry);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }
    }
}
