namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a date type.
    /// </summary>
    public class DateTemplateModelItem : TemplateModelItemBase
    {
        public DateTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable, typeInfo)
        {
        }
    }
}
