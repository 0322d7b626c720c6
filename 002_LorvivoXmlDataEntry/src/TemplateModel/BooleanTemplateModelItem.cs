namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A field of a boolean type.
    /// </summary>
    public class BooleanTemplateModelItem : TemplateModelItemBase
    {
        private readonly SchemaTypeInfo _typeInfo;

        public BooleanTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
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
