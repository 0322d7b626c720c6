using System;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using Lorvivo.XmlDataEntry.TemplateModel;

namespace Lorvivo.XmlDataEntry.Tests
{
    /// <summary>
    /// The sample schema that ships with the program, as the tests load it.
    /// </summary>
    internal static class SampleRecord
    {
        public static string SchemaPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schemas", "SiteInspection.xsd"); }
        }

        public static XmlSchemaSet LoadSchemaSet()
        {
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(null, SchemaPath);
            schemaSet.Compile();
            return schemaSet;
        }

        public static TemplateModelDocument BuildTemplate()
        {
            return new TemplateDocumentBuilder().BuildDocument(LoadSchemaSet());
        }

        /// <summary>
        /// The first item of that name, depth-first; null when none.
        /// </summary>
        public static ITemplateModelItem Find(ITemplateModelItem root, string name)
        {
            if (root.Name == name)
            {
                return root;
            }
            return root.Items.Select(i => Find(i, name)).FirstOrDefault(i => i != null);
        }
    }
}
