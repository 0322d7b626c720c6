using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Controls
{
    /// <summary>
    /// Status strip label for work in progress. Each sender has at most one pending status; the
    /// label shows the newest pending one, and nothing once none is pending. Called on the UI
    /// thread only.
    /// </summary>
    public class ToolStripWhirlygigItem : ToolStripStatusLabel
    {
        private readonly List<KeyValuePair<object, string>> _pending = new List<KeyValuePair<object, string>>();

        /// <summary>
        /// A second Bump from the same sender replaces its status and makes it the newest.
        /// </summary>
        public void Bump(object sender, string status)
        {
            _pending.RemoveAll(p => ReferenceEquals(p.Key, sender));
            _pending.Add(new KeyValuePair<object, string>(sender, status));
            UpdateText();
        }

        public void UnBump(object sender)
        {
            _pending.RemoveAll(p => ReferenceEquals(p.Key, sender));
            UpdateText();
        }

        private void UpdateText()
        {
            Text = _pending.Count > 0 ? _pending[_pending.Count - 1].Value : string.Empty;
        }
    }
}
