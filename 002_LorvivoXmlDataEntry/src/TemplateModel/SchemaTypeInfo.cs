using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// A simple type of the schema: its facets and the parsing of a value by its datatype.
    /// </summary>
    public class SchemaTypeInfo
    {
        private readonly XmlSchemaSimpleType _simpleType;

        public SchemaTypeInfo(XmlSchemaSimpleType simpleType)
        {
            _simpleType = simpleType;
        }

        /// <summary>
        /// The facets of the given facet type in the type's own restriction; none for a built-in
        /// type or one not derived by restriction.
        /// </summary>
        public ReadOnlyCollection<XmlSchemaFacet> GetFacets(Type facetType)
        {
            var restriction = _simpleType.Content as XmlSchemaSimpleTypeRestriction;
            if (restriction == null)
            {
                return new ReadOnlyCollection<XmlSchemaFacet>(new XmlSchemaFacet[0]);
            }
            return restriction.Facets
                .OfType<XmlSchemaFacet>()
                .Where(f => facetType.IsInstanceOfType(f))
                .ToList()
                .AsReadOnly();
        }

        /// <summary>
        /// Parses the text with the type's datatype, which also checks the facets; a bad value
        /// throws an XmlSchemaException saying why.
        /// </summary>
        public object ParseValue(string value)
        {
            return _simpleType.Datatype.ParseValue(value, new NameTable(), null);
        }
    }
}
