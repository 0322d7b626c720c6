using System.Collections.Generic;
using System.Xml.Schema;
using Lorvivo.XmlDataEntry.Configuration;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A template item built from a schema element or attribute. Used as is for groups; the leaf
    /// kinds derive from it and parse their text by their simple type.
    /// </summary>
    public class TemplateModelItemBase : ITemplateModelItem
    {
        private readonly ITemplateModelItem _parent;
        private readonly ISchemaItemInfo _info;
        private readonly bool _nullable;
        private readonly SchemaTypeInfo _typeInfo;
        private readonly List<ITemplateModelItem> _items = new List<ITemplateModelItem>();
        private Hint _hint;
        private UniqueConstraint _foreignKeyConstraint;

        public TemplateModelItemBase(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable)
        {
            _parent = parent;
            _info = info;
            _nullable = nullable;
        }

        /// <summary>
        /// A field: its text is parsed by its simple type.
        /// </summary>
        protected TemplateModelItemBase(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo typeInfo)
            : this(parent, info, nullable)
        {
            _typeInfo = typeInfo;
        }

        public ITemplateModelItem Parent
        {
            get { return _parent; }
        }

        public string Name
        {
            get { return _info.Name; }
        }

        /// <summary>
        /// The declaration's documentation, else the name.
        /// </summary>
        public string DisplayName
        {
            get { return string.IsNullOrEmpty(_info.Documentation) ? _info.Name : _info.Documentation; }
        }

        public bool HasChildren
        {
            get { return _items.Count > 0; }
        }

        public IList<ITemplateModelItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The template order is the schema order.
        /// </summary>
        public IEnumerable<ITemplateModelItem> SortedItems
        {
            get { return _items; }
        }

        public int MinOccurs
        {
            get { return _info.MinOccurs; }
        }

        public int MaxOccurs
        {
            get { return _info.MaxOccurs; }
        }

        public bool Nullable
        {
            get { return _nullable; }
        }

        public Hint Hint
        {
            get { return _hint; }
            internal set { _hint = value; }
        }

        public TemplateModelItemType ItemType
        {
            get { return _info.ItemType; }
        }

        public UniqueConstraint ForeignKeyConstraint
        {
            get { return _foreignKeyConstraint; }
            internal set { _foreignKeyConstraint = value; }
        }

        /// <summary>
        /// Null or empty text is refused ("Required") when the item must occur and is not
        /// nillable, and gives null otherwise. Other text is parsed by the field's simple type; a
        /// group keeps the text as it is.
        /// </summary>
        public object ParseValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                if (MinOccurs > 0 && !Nullable)
                {
                    throw new XmlSchemaException("Required");
                }
                return null;
            }
            return _typeInfo == null ? value : _typeInfo.ParseValue(value);
        }
    }
}
