namespace ay
{
    /// <summary>
    /// One entry of the configuration's record list.
    /// </summary>
    public class ServerRecord
    {
        public string pp;
        public string pq;
        public string pr;
    }
}
