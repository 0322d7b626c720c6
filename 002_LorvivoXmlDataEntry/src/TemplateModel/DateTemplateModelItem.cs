namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a date type.
    /// </summary>
    public class DateTemplateModelItem : TemplateModelItemBase
    {
        private readonly SchemaTypeInfo _typeInfo;

        public DateTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : base(parent, info, nullable)
        {
            _typeInfo = typeInfo;
        }

        protected override object ParseText(string value)
        {
            return _typeInfo.ParseValue(value);
        }
    }
}
