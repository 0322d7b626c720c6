/*
 * Describes a template item whose value can come from two schema types. The enumeration type
 * supplies the drop-down choices, and the text type supplies free-text parsing and a length limit.
 * The constructor reads the enumeration facets into a read-only list of items and reads the text
 * type's max-length facets, so later reads of EnumItems and MaxLength use those stored lists.
 * Values are parsed by passing them to the ParseValue of whichever type matches the kind of input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.TemplateModel
{
    public class DropDownTemplateModelItem : TemplateModelItemBase
    {
        private readonly SchemaTypeInfo _enumerationTypeInfo;
        private readonly SchemaTypeInfo _textTypeInfo;
        private readonly ReadOnlyCollection<SchemaEnumerationItem> _enumItems;
        private readonly ReadOnlyCollection<XmlSchemaFacet> _maxLengthFacets;

        public DropDownTemplateModelItem(ITemplateModelItem parent, ISchemaItemInfo info, bool nullable, SchemaTypeInfo
            enumerationTypeInfo, SchemaTypeInfo textTypeInfo) : base(parent, info, nullable)
        {
            _enumerationTypeInfo = enumerationTypeInfo;
            _textTypeInfo = textTypeInfo;
            _enumItems = ExtractEnumerationItems(enumerationTypeInfo);
            _maxLengthFacets = textTypeInfo.GetFacets(typeof (XmlSchemaMaxLengthFacet));
        }

        public ReadOnlyCollection<SchemaEnumerationItem> EnumItems
        {
            get { return _enumItems; }
        }

        internal static ReadOnlyCollection<SchemaEnumerationItem> ExtractEnumerationItems(SchemaTypeInfo enumerationTypeInfo)
        {
            // Each enumeration facet becomes one item, in the order GetFacets returns them; a type
            // with no enumeration facets gives an empty list.
            return
                enumerationTypeInfo.GetFacets(typeof (XmlSchemaEnumerationFacet))
                    .Cast<XmlSchemaEnumerationFacet>()
                    .Select(
                        e => new SchemaEnumerationItem(e))
                    .ToList()
                    .AsReadOnly();
        }

        public int MaxLength
        {
            get
            {
                int maxLength = int.MaxValue;

                // No facet means no limit (int.MaxValue), and one facet with value "35" gives 35.
                // More than one facet is treated as unexpected and throws.
                switch (_maxLengthFacets.Count)
                {
                    case 0:
                        maxLength = int.MaxValue;
                        break;
                    case 1:
                        maxLength = Convert.ToInt32(_maxLengthFacets[0].Value);
                        break;
                    default:
                        throw new Framework.Exceptions.UnexpectedException();

                }
                
                return maxLength;
            }
        }

        public object ParseEnumerationValue(string value)
        {
            return _enumerationTypeInfo.ParseValue(value);
        }

        public object ParseTextValue(string value)
        {
            return _textTypeInfo.ParseValue(value);
        }
    }
}
