namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a decimal, float or double type.
    /// </summary>
    public class DecimalTemplateModelItem : TemplateModelItemBase
    {
        public DecimalTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
        }
    }
}
