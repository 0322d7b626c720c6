using System.IO;
using System.Xml;
using Lorvivo.XmlDataEntry.TemplateModel;

namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// Makes user documents: a blank one, or one read from a file. Either way it has every field
    /// at least once and every required group MinOccurs times, its errors are checked, and it is
    /// clean.
    /// </summary>
    public static class UserDocument
    {
        /// <summary>
        /// A blank document. Optional groups are left for the user to add.
        /// </summary>
        public static UserDocumentModelItem CreateUserDocument(TemplateModelDocument template)
        {
            var root = new UserDocumentModelItem(null, template.Root);
            root.AddRequiredChildren();
            root.Check();
            return root;
        }

        /// <summary>
        /// Reads an XML file written with plain (unqualified) names. Elements the template does not
        /// know are ignored.
        /// </summary>
        /// <exception cref="InvalidDataException">The file's root element is not the record's.</exception>
        public static UserDocumentModelItem OpenUserDocument(TemplateModelDocument template, string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);

            var element = document.DocumentElement;
            if (element.LocalName != template.Root.Name)
            {
                throw new InvalidDataException(string.Format(
                    "The file {0} holds a {1} record, not a {2} record.", fileName, element.LocalName, template.Root.Name));
            }

            var root = new UserDocumentModelItem(null, template.Root);
            Fill(root, element);
            root.Check();
            return root;
        }

        /// <summary>
        /// Adds to item, in schema order, an item per matching attribute or child element of
        /// element, then tops each template up to what a blank document has.
        /// </summary>
        private static void Fill(UserDocumentModelItem item, XmlElement element)
        {
            foreach (var template in item.TemplateItem.Items)
            {
                if (template.ItemType == TemplateModelItemType.Attribute)
                {
                    var attribute = element.GetAttributeNode(template.Name);
                    if (attribute != null)
                    {
                        item.AppendNew(template).LoadValue(attribute.Value);
                    }
                }
                else
                {
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        var child = node as XmlElement;
                        if (child != null && child.LocalName == template.Name)
                        {
                            var childItem = item.AppendNew(template);
                            if (template.HasChildren)
                            {
                                Fill(childItem, child);
                            }
                            else
                            {
                                childItem.LoadValue(child.InnerText);
                            }
                        }
                    }
                }
                item.AddRequired(template);
            }
        }
    }
}
