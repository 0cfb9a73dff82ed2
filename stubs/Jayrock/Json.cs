// Stand-in for the Jayrock JSON library, which no registry here serves: the object and array
// types that the program reads, with their JSON text written by Newtonsoft.Json.
using System.Collections;
using System.Collections.Specialized;

namespace Jayrock.Json
{
    /// <summary>
    /// A JSON object: its indexer gives null for an absent key.
    /// </summary>
    public class JsonObject : OrderedDictionary
    {
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// A JSON array.
    /// </summary>
    public class JsonArray : CollectionBase
    {
        public object this[int index]
        {
            get { return List[index]; }
        }

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
