namespace App.Http
{
    /// <summary>
    /// The outcome of a request.
    /// </summary>
    public class HTTPResult
    {
        public byte[] body;
    }
}
