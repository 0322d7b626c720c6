/*
 * Whether a template item came from a schema element or an attribute.
 */
namespace Lorvivo.XmlDataEntry.TemplateModel
{
    public enum TemplateModelItemType
    {
        Element,
        Attribute
    }
}
