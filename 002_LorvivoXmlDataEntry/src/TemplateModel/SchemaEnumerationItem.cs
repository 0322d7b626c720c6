using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// One entry of a code list: the code and its label (the facet's documentation, else the code).
    /// </summary>
    public class SchemaEnumerationItem
    {
        /// <summary>
        /// The blank entry; the controls recognise it by reference.
        /// </summary>
        public static readonly SchemaEnumerationItem Empty = new SchemaEnumerationItem(string.Empty, string.Empty);

        private readonly object _value;
        private readonly string _label;

        public SchemaEnumerationItem(XmlSchemaEnumerationFacet facet)
        {
            _value = facet.Value;
            _label = TemplateDocumentBuilder.GetDocumentation(facet.Annotation) ?? facet.Value;
        }

        private SchemaEnumerationItem(object value, string label)
        {
            _value = value;
            _label = label;
        }

        public object Value
        {
            get { return _value; }
        }

        public string Label
        {
            get { return _label; }
        }
    }
}
