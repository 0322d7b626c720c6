using System;
using System.Linq;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A text field (any type without a kind of its own); its input length comes from the maxLength
    /// facet.
    /// </summary>
    public class TextTemplateModelItem : TemplateModelItemBase
    {
        private readonly int _maxLength;

        public TextTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
            var facet = typeInfo.GetFacets(typeof(XmlSchemaMaxLengthFacet)).FirstOrDefault();
            _maxLength = facet == null ? int.MaxValue : Convert.ToInt32(facet.Value);
        }

        /// <summary>
        /// The maxLength value; int.MaxValue when there is none.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
        }
    }
}
