using System.Collections.Generic;
using Lorvivo.XmlDataEntry.Configuration;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// One element or attribute of the record's shape, as the schema gives it. Items with children
    /// are groups; items without are fields whose text is checked by ParseValue.
    /// </summary>
    public interface ITemplateModelItem
    {
        ITemplateModelItem Parent { get; }
        string Name { get; }
        string DisplayName { get; }
        bool HasChildren { get; }

        /// <summary>
        /// Children in schema order.
        /// </summary>
        IList<ITemplateModelItem> Items { get; }

        /// <summary>
        /// Children in template order, the order the tree groups its nodes by.
        /// </summary>
        IEnumerable<ITemplateModelItem> SortedItems { get; }

        int MinOccurs { get; }

        /// <summary>
        /// Unbounded is int.MaxValue.
        /// </summary>
        int MaxOccurs { get; }

        bool Nullable { get; }
        Hint Hint { get; }
        TemplateModelItemType ItemType { get; }

        /// <summary>
        /// The key that this field refers to, or null.
        /// </summary>
        UniqueConstraint ForeignKeyConstraint { get; }

        object ParseValue(string value);
    }
}
