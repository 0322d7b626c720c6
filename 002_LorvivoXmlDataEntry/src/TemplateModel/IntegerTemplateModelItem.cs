using System;
using System.Linq;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of an integer type; its input length comes from the totalDigits facet.
    /// </summary>
    public class IntegerTemplateModelItem : TemplateModelItemBase
    {
        private readonly int _maxLength;

        public IntegerTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
            var facet = typeInfo.GetFacets(typeof(XmlSchemaTotalDigitsFacet)).FirstOrDefault();
            _maxLength = facet == null ? int.MaxValue : Convert.ToInt32(facet.Value);
        }

        /// <summary>
        /// The totalDigits value; int.MaxValue when there is none.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
        }
    }
}
