using System;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Schema;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Help
{
    /// <summary>
    /// Contstruct a help URL from the domain and template and either the group or field from 
    /// the supplied UserDocumentModelItem.  When supplied with a UserDocumentModelItem with a
    /// null name it will return the help for the entire data set.
    /// <remarks>
    /// This is currently hard coded to the dataset specification code and version entry and will have
    /// to change when dates come into play.
    /// </remarks>
    /// </summary>
    public class HelpUrlBuilder : IHelpUrlBuilder
    {
        private readonly string _helpUrltemplate;
        private readonly string _domain;
        private DatasetSpec _datasetSpec;
        private readonly ISchemaManager _schemaManager;

        public HelpUrlBuilder(string domain, string helpUrlTemplate)
        {
            _helpUrltemplate = helpUrlTemplate;
            _domain = domain;
            _schemaManager = (ISchemaManager)TypeManager.Instance.GetService(typeof (ISchemaManager));
        }

        /// <summary>
        /// Builds one of three URLs: dataset-wide, a group by its name, or a field as
        /// "parent/name".
        /// </summary>
        public string BuildHelpUrl(UserDocumentModelItem element)
        {

            // The dataset spec is read from the schema once, on first use, and cached for all
            // later calls.
            if (_datasetSpec == null)
            {
                _datasetSpec = ExtractDatasetSpec();
            }
            // A null element or a null name gives the whole-dataset URL, with an empty fourth
            // template argument.
            if(element == null || element.Name == null)
            {
                return string.Format(_helpUrltemplate, _domain, _datasetSpec.DatasetSpecCode, _datasetSpec.VersionNumber, string.Empty);
            }
            // An item with children is a group, so its own name alone identifies the help page.
            if(element.TemplateItem.HasChildren)
            {
                return string.Format(_helpUrltemplate, _domain, _datasetSpec.DatasetSpecCode, _datasetSpec.VersionNumber, element.Name);
            }
            return string.Format(_helpUrltemplate, _domain, _datasetSpec.DatasetSpecCode, _datasetSpec.VersionNumber, element.Parent.Name + "/" + element.Name);
        }

        /// <summary>
        /// Reads the code and version from the first two attributes of the first appinfo markup in
        /// a schema's leading annotation.
        /// </summary>
        private DatasetSpec ExtractDatasetSpec()
        {

            // Ideally we wouldn't actually plunder around in the schema like this in our derived product.
            // but we wanted to avoid any further changes to the code and time was quite tight.
        
            foreach (var schema in _schemaManager.SchemaSet.Schemas())
            {
                var schemaAnnotation = ((System.Xml.Schema.XmlSchema)schema).Items[0] as System.Xml.Schema.XmlSchemaAnnotation;
                if(schemaAnnotation != null)
                {
                    var appInfo = schemaAnnotation.Items[0] as System.Xml.Schema.XmlSchemaAppInfo;
                    if(appInfo != null)
                    {
                        var attributes = appInfo.Markup[0]?.Attributes;
                        // Markup with no attributes is skipped, so later schemas are still tried.
                        if (attributes == null) continue;
                        return new DatasetSpec { DatasetSpecCode = attributes[0].Value, VersionNumber = attributes[1].Value };
                    }
                }
            }

            throw new Exception("Unable to determine dataset specification from schema");
        }

    }
}
