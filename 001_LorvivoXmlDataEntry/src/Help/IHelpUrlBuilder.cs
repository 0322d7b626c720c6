/*
 * Declares one operation that builds a help URL for a user document model item.
 */
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Help
{
    public interface IHelpUrlBuilder
    {
        string BuildHelpUrl(UserDocumentModelItem element);

    }
}
