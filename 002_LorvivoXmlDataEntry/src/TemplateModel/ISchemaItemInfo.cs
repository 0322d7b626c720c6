namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// What a template item needs from its schema element or attribute.
    /// </summary>
    public interface ISchemaItemInfo
    {
        string Name { get; }
        int MinOccurs { get; }
        int MaxOccurs { get; }

        /// <summary>
        /// The first documentation text of the declaration, or null.
        /// </summary>
        string Documentation { get; }
        TemplateModelItemType ItemType { get; }
    }
}
