using System.Collections.ObjectModel;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field whose type is a code list: one entry per enumeration facet, in schema order.
    /// </summary>
    public class EnumerationTemplateModelItem : TemplateModelItemBase
    {
        private readonly ReadOnlyCollection<SchemaEnumerationItem> _enumItems;

        public EnumerationTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
            _enumItems = DropDownTemplateModelItem.ExtractEnumerationItems(typeInfo);
        }

        public ReadOnlyCollection<SchemaEnumerationItem> EnumItems
        {
            get { return _enumItems; }
        }
    }
}
