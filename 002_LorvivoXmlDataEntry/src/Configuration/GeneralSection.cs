using System.Configuration;

namespace Lorvivo.XmlDataEntry.Configuration
{
    /// <summary>
    /// The general section of the program's config file.
    /// </summary>
    public class GeneralSection : ConfigurationSection
    {
        public static GeneralSection Settings
        {
            get { return (GeneralSection)ConfigurationManager.GetSection("general"); }
        }

        [ConfigurationProperty("ui")]
        public UIElement UI
        {
            get { return (UIElement)this["ui"]; }
        }
    }

    public class UIElement : ConfigurationElement
    {
        /// <summary>
        /// Days a schema may go without a good fetch before it shows as out of date; 0 is unset.
        /// </summary>
        [ConfigurationProperty("connectionFailureGraceWindowDays", DefaultValue = 0)]
        public int ConnectionFailureGraceWindowDays
        {
            get { return (int)this["connectionFailureGraceWindowDays"]; }
        }

        /// <summary>
        /// A title format, {0} the record name, that replaces the program's own title.
        /// </summary>
        [ConfigurationProperty("branding")]
        public string Branding
        {
            get { return (string)this["branding"]; }
        }
    }
}
