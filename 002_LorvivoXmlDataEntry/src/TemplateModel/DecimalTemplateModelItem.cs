namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a decimal, float or double type.
    /// </summary>
    public class DecimalTemplateModelItem : TemplateModelItemBase
    {
        private readonly SchemaTypeInfo _typeInfo;

        public DecimalTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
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
