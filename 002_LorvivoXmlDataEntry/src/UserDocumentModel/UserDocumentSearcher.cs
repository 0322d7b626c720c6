using System;
using System.Collections.Generic;

namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// Finds the fields whose value or label holds a text, ignoring case. It only reads the
    /// document, as it runs on a worker thread.
    /// </summary>
    public class UserDocumentSearcher
    {
        private List<SearchResult> _results = new List<SearchResult>();

        public List<SearchResult> Results
        {
            get { return _results; }
        }

        /// <summary>
        /// Replaces Results with every field under root that matches, in document order.
        /// </summary>
        public void Search(UserDocumentModelItem root, string text)
        {
            var results = new List<SearchResult>();
            Collect(root, text, results);
            _results = results;
        }

        private static void Collect(UserDocumentModelItem parent, string text, List<SearchResult> results)
        {
            foreach (var item in parent.Items)
            {
                if (item.TemplateItem.HasChildren)
                {
                    Collect(item, text, results);
                }
                else if (Contains(item.Value, text) || Contains(item.Label, text))
                {
                    results.Add(new SearchResult(item));
                }
            }
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
