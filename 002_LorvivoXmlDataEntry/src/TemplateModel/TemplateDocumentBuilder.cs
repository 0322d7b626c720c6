/*
 * Turns a compiled schema set into a tree of template items in two passes. BuildDocument builds
 * the tree recursively from the first global element and collects every identity constraint
 * together with the item it was declared on. Once the whole tree exists, ResolveConstraints turns
 * keys and uniques into UniqueConstraint objects and points each keyref field at the key it names.
 * FindItem walks both selector and field paths over the built tree. SchemaItemInfo carries the
 * name, occurrence bounds and documentation each item is made from. The set must already be
 * compiled, because element types are read from ElementSchemaType.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Lorvivo.XmlDataEntry.Configuration;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    /// <summary>
    /// Builds the template from the first global element of a compiled schema set: a complex type
    /// becomes a group of its attributes and its sequence's elements, a simple type a field of the
    /// kind its built-in type asks for. xs:key and xs:keyref with simple paths become the fields'
    /// constraints.
    /// </summary>
    public class TemplateDocumentBuilder
    {
        /// <summary>
        /// Constraints gathered during the build are held until the tree is complete, because a
        /// keyref's selector and the key it refers to may sit on elements built later.
        /// </summary>
        private readonly List<KeyValuePair<ITemplateModelItem, XmlSchemaIdentityConstraint>> _constraints =
            new List<KeyValuePair<ITemplateModelItem, XmlSchemaIdentityConstraint>>();

        public TemplateModelDocument BuildDocument(XmlSchemaSet schemaSet)
        {
            // Cleared on each build, so one builder can make several documents without carrying
            // constraints over.
            _constraints.Clear();
            var element = schemaSet.Schemas()
                .Cast<XmlSchema>()
                .SelectMany(s => s.Items.OfType<XmlSchemaElement>())
                .First();
            var root = BuildElement(null, element);
            ResolveConstraints();
            return new TemplateModelDocument(root, schemaSet);
        }

        /// <summary>
        /// The text of an annotation's first documentation, or null.
        /// </summary>
        internal static string GetDocumentation(XmlSchemaAnnotation annotation)
        {
            if (annotation == null)
            {
                return null;
            }
            var documentation = annotation.Items.OfType<XmlSchemaDocumentation>().FirstOrDefault();
            if (documentation == null || documentation.Markup == null)
            {
                return null;
            }
            // The text of all markup nodes is joined and trimmed, so markup '  Site name ' gives
            // 'Site name'.
            return string.Concat(documentation.Markup.Select(n => n.InnerText)).Trim();
        }

        private ITemplateModelItem BuildElement(ITemplateModelItem parent, XmlSchemaElement element)
        {
            var info = new SchemaItemInfo(element);
            TemplateModelItemBase item;
            var simpleType = element.ElementSchemaType as XmlSchemaSimpleType;
            if (simpleType != null)
            {
                // A simple-typed element becomes a single field and has no children.
                item = CreateField(parent, info, element.IsNillable, simpleType);
            }
            else
            {
                item = new TemplateModelItemBase(parent, info, element.IsNillable);
                item.Hint = RecordSection.Settings.Hints.GetHint(info.Name);
                // Anything not simple is taken as complex. Only entries that are
                // XmlSchemaAttribute are read, so attribute group references are skipped.
                var complexType = (XmlSchemaComplexType)element.ElementSchemaType;
                foreach (var attribute in complexType.Attributes.OfType<XmlSchemaAttribute>())
                {
                    // Attributes never take nil, so their fields are built not nullable. They come
                    // before the child elements in the item list.
                    item.Items.Add(CreateField(item, new SchemaItemInfo(attribute), false, attribute.AttributeSchemaType));
                }
                var sequence = complexType.Particle as XmlSchemaSequence;
                // Only a sequence particle yields children. A choice or all content model leaves
                // the group with its attributes only.
                if (sequence != null)
                {
                    foreach (var child in sequence.Items.OfType<XmlSchemaElement>())
                    {
                        item.Items.Add(BuildElement(item, child));
                    }
                }
            }
            // Selector paths of these constraints are later followed starting from this item.
            foreach (XmlSchemaIdentityConstraint constraint in element.Constraints)
            {
                _constraints.Add(new KeyValuePair<ITemplateModelItem, XmlSchemaIdentityConstraint>(item, constraint));
            }
            return item;
        }

        /// <summary>
        /// Enumeration facets make a code list; otherwise the built-in type the simple type derives
        /// from chooses the kind, and anything without a kind of its own is text.
        /// </summary>
        private static TemplateModelItemBase CreateField(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, XmlSchemaSimpleType simpleType)
        {
            var typeInfo = new SchemaTypeInfo(simpleType);
            TemplateModelItemBase item;
            // Enumeration facets take priority over the base type, so an xs:int restricted to
            // listed values becomes a code list rather than an integer field.
            if (typeInfo.GetFacets(typeof(XmlSchemaEnumerationFacet)).Count > 0)
            {
                item = new EnumerationTemplateModelItem(parent, info, nullable, typeInfo);
            }
            else
            {
                // TypeCode gives the built-in type that a derived simple type comes from. For
                // example, a restriction of xs:unsignedShort reports UnsignedShort and becomes an
                // integer field. dateTime, time and other kinds not listed fall to text.
                switch (simpleType.Datatype.TypeCode)
                {
                    case XmlTypeCode.Integer:
                    case XmlTypeCode.NonPositiveInteger:
                    case XmlTypeCode.NegativeInteger:
                    case XmlTypeCode.Long:
                    case XmlTypeCode.Int:
                    case XmlTypeCode.Short:
                    case XmlTypeCode.Byte:
                    case XmlTypeCode.NonNegativeInteger:
                    case XmlTypeCode.UnsignedLong:
                    case XmlTypeCode.UnsignedInt:
                    case XmlTypeCode.UnsignedShort:
                    case XmlTypeCode.UnsignedByte:
                    case XmlTypeCode.PositiveInteger:
                        item = new IntegerTemplateModelItem(parent, info, nullable, typeInfo);
                        break;
                    case XmlTypeCode.Decimal:
                    case XmlTypeCode.Float:
                    case XmlTypeCode.Double:
                        item = new DecimalTemplateModelItem(parent, info, nullable, typeInfo);
                        break;
                    case XmlTypeCode.Date:
                        item = new DateTemplateModelItem(parent, info, nullable, typeInfo);
                        break;
                    case XmlTypeCode.Boolean:
                        item = new BooleanTemplateModelItem(parent, info, nullable, typeInfo);
                        break;
                    default:
                        item = new TextTemplateModelItem(parent, info, nullable, typeInfo);
                        break;
                }
            }
            // Hints are looked up by local name only, so same-named items in different groups get
            // the same hint.
            item.Hint = RecordSection.Settings.Hints.GetHint(info.Name);
            return item;
        }

        /// <summary>
        /// Keys first, so that each keyref finds the constraint it refers to by name.
        /// </summary>
        private void ResolveConstraints()
        {
            var keys = new Dictionary<string, UniqueConstraint>();
            // Every constraint that is not a keyref, xs:key and xs:unique alike, becomes a
            // UniqueConstraint keyed by its name. A later constraint with the same name replaces
            // an earlier one.
            foreach (var pair in _constraints.Where(p => !(p.Value is XmlSchemaKeyref)))
            {
                var uniqueConstraint = new UniqueConstraint(pair.Key);
                // The selector is followed from the declaring item and each field from the
                // selected item. For example, selector Inspector with field InspectorId gives the
                // InspectorId field of the first Inspector item.
                var selected = FindItem(pair.Key, pair.Value.Selector.XPath);
                foreach (XmlSchemaXPath field in pair.Value.Fields)
                {
                    uniqueConstraint.Items.Add(FindItem(selected, field.XPath));
                }
                keys[pair.Value.Name] = uniqueConstraint;
            }
            foreach (var pair in _constraints.Where(p => p.Value is XmlSchemaKeyref))
            {
                var selected = FindItem(pair.Key, pair.Value.Selector.XPath);
                foreach (XmlSchemaXPath field in pair.Value.Fields)
                {
                    var item = (TemplateModelItemBase)FindItem(selected, field.XPath);
                    // Only the referred key's local name is used. A keyref naming no constraint
                    // built in the first pass throws KeyNotFoundException.
                    item.ForeignKeyConstraint = keys[((XmlSchemaKeyref)pair.Value).Refer.Name];
                }
            }
        }

        /// <summary>
        /// Follows a simple path such as "a/b" or "./@c" down the children by name.
        /// </summary>
        private static ITemplateModelItem FindItem(ITemplateModelItem item, string path)
        {
            // './@c' splits into '.' and '@c', which trim to '.' and 'c'. The dot is skipped and c
            // is looked up among the children.
            foreach (var step in path.Split('/').Select(s => s.Trim().TrimStart('@')))
            {
                if (step.Length == 0 || step == ".")
                {
                    continue;
                }
                // Any prefix is dropped, so 'x:Name' matches a child named Name. First throws when
                // no child has that name, and an empty path returns the item itself.
                var name = step.Substring(step.IndexOf(':') + 1);
                item = item.Items.First(i => i.Name == name);
            }
            return item;
        }

        /// <summary>
        /// The name, occurs and documentation of a schema element or attribute.
        /// </summary>
        private class SchemaItemInfo : ISchemaItemInfo
        {
            private readonly string _name;
            private readonly int _minOccurs;
            private readonly int _maxOccurs;
            private readonly string _documentation;
            private readonly TemplateModelItemType _itemType;

            public SchemaItemInfo(XmlSchemaElement element)
            {
                _name = element.QualifiedName.Name;
                _minOccurs = (int)element.MinOccurs;
                // Unbounded is decimal.MaxValue in the schema object model.
                _maxOccurs = element.MaxOccurs >= int.MaxValue ? int.MaxValue : (int)element.MaxOccurs;
                _documentation = GetDocumentation(element.Annotation);
                _itemType = TemplateModelItemType.Element;
            }

            public SchemaItemInfo(XmlSchemaAttribute attribute)
            {
                _name = attribute.QualifiedName.Name;
                // An attribute occurs at most once: required gives bounds 1..1, and optional or
                // prohibited gives 0..1.
                _minOccurs = attribute.Use == XmlSchemaUse.Required ? 1 : 0;
                _maxOccurs = 1;
                _documentation = GetDocumentation(attribute.Annotation);
                _itemType = TemplateModelItemType.Attribute;
            }

            public string Name
            {
                get { return _name; }
            }

            public int MinOccurs
            {
                get { return _minOccurs; }
            }

            public int MaxOccurs
            {
                get { return _maxOccurs; }
            }

            public string Documentation
            {
                get { return _documentation; }
            }

            public TemplateModelItemType ItemType
            {
                get { return _itemType; }
            }
        }
    }
}
