using System.Configuration;

namespace Lorvivo.XmlDataEntry.Configuration
{
    /// <summary>
    /// Where one schema of the record is fetched from: a local path or a URI.
    /// </summary>
    public class SchemaLocation : ConfigurationElement
    {
        [ConfigurationProperty("updateUri", IsRequired = true, IsKey = true)]
        public string UpdateUri
        {
            get { return (string)this["updateUri"]; }
        }
    }

    [ConfigurationCollection(typeof(SchemaLocation))]
    public class SchemaLocationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new SchemaLocation();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SchemaLocation)element).UpdateUri;
        }
    }
}
