using System.Configuration;

namespace Lorvivo.XmlDataEntry.Configuration
{
    /// <summary>
    /// The record section of the program's config file: which record this is, where its schemas
    /// come from, its help addresses and the hints for its elements.
    /// </summary>
    public class RecordSection : ConfigurationSection
    {
        public static RecordSection Settings
        {
            get { return (RecordSection)ConfigurationManager.GetSection("record"); }
        }

        [ConfigurationProperty("code", IsRequired = true)]
        public string Code
        {
            get { return (string)this["code"]; }
        }

        /// <summary>
        /// Name of the element the tree starts at; empty lets the tree skip wrapper levels.
        /// </summary>
        [ConfigurationProperty("root")]
        public string Root
        {
            get { return (string)this["root"]; }
        }

        [ConfigurationProperty("help")]
        public HelpElement Help
        {
            get { return (HelpElement)this["help"]; }
        }

        [ConfigurationProperty("schemaLocations")]
        public SchemaLocationCollection SchemaLocations
        {
            get { return (SchemaLocationCollection)this["schemaLocations"]; }
        }

        [ConfigurationProperty("hints")]
        public HintCollection Hints
        {
            get { return (HintCollection)this["hints"]; }
        }
    }

    /// <summary>
    /// Record is filled with {0} record id; Field with {0} record id, {1} element name and
    /// {2} parent name.
    /// </summary>
    public class HelpElement : ConfigurationElement
    {
        [ConfigurationProperty("record")]
        public string Record
        {
            get { return (string)this["record"]; }
        }

        [ConfigurationProperty("field")]
        public string Field
        {
            get { return (string)this["field"]; }
        }
    }
}
