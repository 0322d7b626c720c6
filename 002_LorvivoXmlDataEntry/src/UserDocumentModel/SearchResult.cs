namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// A field that matched a search. It always has a Parent, which the results list shows.
    /// </summary>
    public class SearchResult
    {
        private readonly UserDocumentModelItem _item;

        public SearchResult(UserDocumentModelItem item)
        {
            _item = item;
        }

        public UserDocumentModelItem Item
        {
            get { return _item; }
        }
    }
}
