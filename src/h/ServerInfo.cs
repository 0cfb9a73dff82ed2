namespace h
{
    /// <summary>
    /// One entry of the configuration's server list.
    /// </summary>
    public class ServerInfo
    {
        public string name;
        public string port;
        public string ip;
    }
}
