/*
 * Checks the template model built from the sample schema. It tests which item class each element
 * or attribute becomes, and the tree shape with its occurrence bounds. It also covers the display
 * names, lengths, enumerations and hints read from the schema, how ParseValue accepts or rejects
 * text, and how a key reference links to its key fields. Each test gets a fresh template and finds
 * items by name anywhere in the tree.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using Lorvivo.XmlDataEntry.TemplateModel;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    public class TemplateModelTests
    {
        private readonly TemplateModelDocument _template = SampleRecord.BuildTemplate();

        private ITemplateModelItem Find(string name)
        {
            return SampleRecord.Find(_template.Root, name);
        }

        /// <summary>
        /// FollowUp is a group, so it is expected to get the plain base class rather than a typed
        /// field class.
        /// </summary>
        [Theory]
        [InlineData("SiteName", typeof(TextTemplateModelItem))]
        [InlineData("VisitDate", typeof(DateTemplateModelItem))]
        [InlineData("StaffCount", typeof(IntegerTemplateModelItem))]
        [InlineData("AreaHectares", typeof(DecimalTemplateModelItem))]
        [InlineData("Accessible", typeof(BooleanTemplateModelItem))]
        [InlineData("Condition", typeof(EnumerationTemplateModelItem))]
        [InlineData("formVersion", typeof(TextTemplateModelItem))]
        [InlineData("FollowUp", typeof(TemplateModelItemBase))]
        public void BuilderChoosesTheKindFromTheSimpleType(string name, Type kind)
        {
            Assert.Equal(kind, Find(name).GetType());
        }

        [Fact]
        public void BuilderFollowsTheSchemaShape()
        {
            var root = _template.Root;
            Assert.Equal(new[] { "formVersion", "Site", "Inspectors", "Finding" }, root.Items.Select(i => i.Name));
            Assert.Equal(TemplateModelItemType.Attribute, root.Items[0].ItemType);
            // The formVersion attribute is optional, so its MinOccurs is 0.
            Assert.Equal(0, root.Items[0].MinOccurs);
            // An unbounded maximum is expected as int.MaxValue.
            Assert.Equal(int.MaxValue, Find("Inspector").MaxOccurs);
            Assert.Equal(1, Find("Inspector").MinOccurs);
            Assert.Equal(3, Find("Phone").MaxOccurs);
            Assert.Equal("Number of staff", Find("StaffCount").DisplayName);
            Assert.Equal("Site inspection", new RecordModel.Record(_template, "INSPECT").Name);
            Assert.Equal(50, ((TextTemplateModelItem)Find("SiteName")).MaxLength);
            // A field with no length limit reports int.MaxValue.
            Assert.Equal(int.MaxValue, ((TextTemplateModelItem)Find("InspectorName")).MaxLength);
            // StaffCount is expected to report a MaxLength of 3, which fits the TotalDigits
            // rejection of "1000" further down.
            Assert.Equal(3, ((IntegerTemplateModelItem)Find("StaffCount")).MaxLength);
            var condition = ((EnumerationTemplateModelItem)Find("Condition")).EnumItems;
            // Each enumeration entry has both a value and a label, kept in schema order.
            Assert.Equal(new[] { "G - Good", "F - Fair", "P - Poor" }, condition.Select(e => e.Value + " - " + e.Label));
            Assert.True(Find("Description").Hint.CData);
            // Hint is null when the schema gives the field none.
            Assert.Null(Find("SiteName").Hint);
        }

        [Theory]
        [InlineData("SiteName", "", "Required")]
        [InlineData("SiteName", "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx", "MaxLength")]
        [InlineData("StaffCount", "1000", "TotalDigits")]
        [InlineData("Condition", "X", "Enumeration")]
        [InlineData("VisitDate", "2024-13-45", "not a valid Date")]
        public void ParseValueRefusesBadText(string name, string value, string reason)
        {
            // ParseValue is expected to throw XmlSchemaException with a message naming the failed
            // rule. Example: empty text for the required SiteName fails with "Required", and
            // "1000" for StaffCount fails with "TotalDigits".
            var error = Assert.Throws<XmlSchemaException>(() => Find(name).ParseValue(value));
            Assert.Contains(reason, error.Message);
        }

        [Fact]
        public void ParseValueAcceptsGoodAndOptionalBlankText()
        {
            // Null on the optional Description gives null rather than an error.
            Assert.Null(Find("Description").ParseValue(null));
            // Convert.ToDecimal is used because the numeric type ParseValue returns is not pinned
            // down here.
            Assert.Equal(12m, Convert.ToDecimal(Find("StaffCount").ParseValue("12")));
            Assert.Equal(true, Find("Accessible").ParseValue("true"));
            Assert.Equal("G", Find("Condition").ParseValue("G"));
        }

        [Fact]
        public void KeyRefPointsAtTheKeyFieldsUnderItsScope()
        {
            var constraint = Find("InspectorRef").ForeignKeyConstraint;
            // The key reference's scope is the template root, and its Items are the key fields it
            // points at.
            Assert.Same(_template.Root, constraint.Scope);
            Assert.Same(Find("InspectorId"), constraint.Items.Single());
            // The key field itself carries no foreign key constraint.
            Assert.Null(Find("InspectorId").ForeignKeyConstraint);
        }
    }
}
