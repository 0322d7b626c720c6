using System.Configuration;

namespace Lorvivo.XmlDataEntry.Configuration
{
    /// <summary>
    /// Presentation hints for every element of one name: its own help address, a CDATA wrapper
    /// when saving, the code-list format and the number of lines of a text field.
    /// </summary>
    public class Hint : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("helpUrl")]
        public string HelpUrl
        {
            get { return (string)this["helpUrl"]; }
        }

        [ConfigurationProperty("cdata", DefaultValue = false)]
        public bool CData
        {
            get { return (bool)this["cdata"]; }
        }

        [ConfigurationProperty("enumFormat", DefaultValue = EnumFormat.Default)]
        public EnumFormat EnumFormat
        {
            get { return (EnumFormat)this["enumFormat"]; }
        }

        [ConfigurationProperty("multiline", DefaultValue = 0)]
        public int Multiline
        {
            get { return (int)this["multiline"]; }
        }
    }

    [ConfigurationCollection(typeof(Hint))]
    public class HintCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new Hint();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Hint)element).Name;
        }

        /// <summary>
        /// The hint for an element name, or null when there is none.
        /// </summary>
        public Hint GetHint(string name)
        {
            return (Hint)BaseGet(name);
        }
    }
}
