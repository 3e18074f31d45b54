namespace ramen
{
    /// <summary>
    /// A name and a value, both strings: one XML attribute as EXMLObject reads it.
    /// </summary>
    public class KVPStr
    {
        public string Key;
        public string Value;

        public KVPStr(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
