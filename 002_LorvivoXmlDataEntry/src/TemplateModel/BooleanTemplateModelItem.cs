namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a boolean type.
    /// </summary>
    public class BooleanTemplateModelItem : TemplateModelItemBase
    {
        public BooleanTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
        }
    }
}
