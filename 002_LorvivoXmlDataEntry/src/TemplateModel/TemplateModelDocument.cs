using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// The record's shape: the root template item and the compiled schemas it was built from.
    /// </summary>
    public class TemplateModelDocument
    {
        private readonly ITemplateModelItem _root;
        private readonly XmlSchemaSet _schemaSet;

        public TemplateModelDocument(ITemplateModelItem root, XmlSchemaSet schemaSet)
        {
            _root = root;
            _schemaSet = schemaSet;
        }

        public ITemplateModelItem Root
        {
            get { return _root; }
        }

        public XmlSchemaSet SchemaSet
        {
            get { return _schemaSet; }
        }
    }
}
