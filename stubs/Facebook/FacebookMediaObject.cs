// Stand-in for the Facebook C# SDK: a file sent as a multipart file part.
namespace Facebook
{
    public class FacebookMediaObject
    {
        public string ContentType { get; set; }

        public string FileName { get; set; }

        public byte[] Value { get; private set; }

        public FacebookMediaObject SetValue(byte[] value)
        {
            Value = value;
            return this;
        }
    }
}
