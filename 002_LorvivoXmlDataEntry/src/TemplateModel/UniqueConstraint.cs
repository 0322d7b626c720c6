using System.Collections.Generic;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// An xs:key: the template item whose element declares it, and the items of its fields.
    /// </summary>
    public class UniqueConstraint
    {
        private readonly ITemplateModelItem _scope;
        private readonly List<ITemplateModelItem> _items = new List<ITemplateModelItem>();

        public UniqueConstraint(ITemplateModelItem scope)
        {
            _scope = scope;
        }

        public ITemplateModelItem Scope
        {
            get { return _scope; }
        }

        public IList<ITemplateModelItem> Items
        {
            get { return _items; }
        }
    }
}
