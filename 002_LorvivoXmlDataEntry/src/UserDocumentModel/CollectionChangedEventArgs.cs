using System;

namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// Tells what changed in a UserDocumentModelItemCollection. An insert is raised after it
    /// happens and a removal before, so Index always points at the item in question.
    /// </summary>
    public class CollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Each change stands under two names, the ones the rows and the tree use.
        /// </summary>
        public enum ChangeTypes
        {
            None = 0,
            ItemAdded = 1,
            Added = ItemAdded,
            ItemRemoved = 2,
            Removed = ItemRemoved,
            Clear = 3,
            Reset = Clear,
            Changed = 4
        }

        private readonly ChangeTypes _changeType;
        private readonly int _index;

        public CollectionChangedEventArgs(ChangeTypes changeType, int index)
        {
            _changeType = changeType;
            _index = index;
        }

        public ChangeTypes ChangeType
        {
            get { return _changeType; }
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
