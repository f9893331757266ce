// Stand-in for the Facebook C# SDK: a Graph API JSON reply as a string-keyed dictionary.
using System.Collections.Generic;

namespace Facebook
{
    public class JsonObject : Dictionary<string, object>
    {
        public JsonObject(IDictionary<string, object> values) : base(values)
        {
        }
    }
}
