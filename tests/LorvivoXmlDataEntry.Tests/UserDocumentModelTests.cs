/*
 * Tests the user document model, a tree of UserDocumentModelItem built from the template, either
 * blank or loaded from a file. It checks that values are checked against the template when set,
 * and that validity and dirty state are carried up to the root. It also covers adding and removing
 * elements within their occurrence bounds, numbering repeated groups in their labels, and a search
 * that ignores case. ValidRecord gives a record where every required field holds a good value, so
 * one later change can be seen flipping validity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    public class UserDocumentModelTests
    {
        private readonly TemplateModelDocument _template = SampleRecord.BuildTemplate();

        /// <summary>
        /// Finds a template item by name anywhere in the template tree.
        /// </summary>
        private ITemplateModelItem T(string name)
        {
            return SampleRecord.Find(_template.Root, name);
        }

        private UserDocumentModelItem Get(UserDocumentModelItem root, string name, int occurrence = 0)
        {
            // Returns the given occurrence, counted from zero, of that template item within root's
            // subtree. ElementAt throws if there are fewer occurrences.
            return root.GetItemsByTemplateModelItem(T(name)).ElementAt(occurrence);
        }

        /// <summary>
        /// Fills every required field of a blank record with a good value.
        /// </summary>
        private UserDocumentModelItem ValidRecord()
        {
            var doc = UserDocument.CreateUserDocument(_template);
            Get(doc, "SiteName").Value = "Northfield";
            Get(doc, "VisitDate").Value = "2024-05-01";
            Get(doc, "StaffCount").Value = "3";
            Get(doc, "Accessible").Value = "true";
            Get(doc, "Condition").Value = "G";
            Get(doc, "InspectorId").Value = "I1";
            Get(doc, "InspectorName").Value = "Ann";
            return doc;
        }

        [Fact]
        public void BlankRecord_HasEveryFieldOnceAndRequiredGroupsOnly_InvalidAndClean()
        {
            var doc = UserDocument.CreateUserDocument(_template);

            var site = Get(doc, "Site");
            // A blank Site holds one item for each of its template fields, optional ones included,
            // and all of them are null.
            Assert.Equal(T("Site").Items.Count, site.Items.Count);
            Assert.All(site.Items, i => Assert.Null(i.Value));
            Assert.Equal(1, doc.CountOf(T("formVersion")));
            Assert.Equal(1, Get(doc, "Inspectors").CountOf(T("Inspector")));
            // Inspector is required, so one is created along with its two fields. Finding is
            // optional and is not created.
            Assert.Equal(2, Get(doc, "Inspector").Items.Count);
            Assert.Equal(0, doc.CountOf(T("Finding")));

            Assert.NotEmpty(Get(doc, "SiteName").Errors);
            Assert.Empty(Get(doc, "Description").Errors);
            Assert.Equal(ItemValidity.Invalid, doc.Validity);
            // Building a blank record does not count as a change.
            Assert.False(doc.Dirty);
        }

        [Fact]
        public void Value_ChecksTheItem_CarriesValidityAndDirtyToTheRoot()
        {
            var doc = UserDocument.CreateUserDocument(_template);
            var changes = new List<string>();
            doc.DirtyChanged += (s, e) => changes.Add("dirty");
            doc.ValidityChanged += (s, e) => changes.Add("validity");
            var description = Get(doc, "Description");
            description.ValueChanged += (s, e) => changes.Add("value");

            description.Value = "";
            // Setting "" on a field that is still null raises no events and leaves the record
            // clean, so it is treated as no change.
            Assert.Empty(changes);
            Assert.False(doc.Dirty);

            var staff = Get(doc, "StaffCount");
            // Invalid text is still stored and marks the record dirty.
            staff.Value = "abc";
            Assert.NotEmpty(staff.Errors);
            Assert.True(doc.Dirty);
            Assert.True(Get(doc, "Site").Dirty);
            // Only the items on the path from the changed field up to the root become dirty.
            Assert.False(Get(doc, "Inspectors").Dirty);

            doc = ValidRecord();
            Assert.Empty(Get(doc, "StaffCount").Errors);
            Assert.Equal(ItemValidity.Ok, doc.Validity);
            Get(doc, "StaffCount").Value = "abc";
            Assert.Equal(ItemValidity.Invalid, Get(doc, "Site").Validity);
            Assert.Equal(ItemValidity.Invalid, doc.Validity);

            // MarkAsClean clears the dirty flag on the whole subtree, not only on the root.
            doc.MarkAsClean();
            Assert.False(doc.Dirty);
            Assert.False(Get(doc, "StaffCount").Dirty);
        }

        [Fact]
        public void AddElementAndRemove_RaiseAddedAfterAndRemovedBefore_AndKeepToTheOccurs()
        {
            var doc = UserDocument.CreateUserDocument(_template);
            var site = Get(doc, "Site");
            var seen = new List<Tuple<CollectionChangedEventArgs.ChangeTypes, UserDocumentModelItem, object>>();
            // The handler reads site.Items[e.Index] when the event fires. A removal is raised
            // before the item leaves the list, so the index still points at the removed item.
            site.Items.CollectionChanged += (s, e) => seen.Add(Tuple.Create(e.ChangeType, site.Items[e.Index], s));

            var phone2 = site.AddElement(T("Phone"));
            Assert.Equal(2, site.CountOf(T("Phone")));
            // The second Phone gives 2 here, so this count starts at one among Phones, not at
            // positions in site.Items.
            Assert.Equal(2, site.IndexOf(phone2));
            // A new occurrence is inserted right after the last existing one of its kind.
            Assert.Equal(site.Items.IndexOf(Get(doc, "Phone")) + 1, site.Items.IndexOf(phone2));
            Assert.Equal(Tuple.Create(CollectionChangedEventArgs.ChangeTypes.ItemAdded, phone2, (object)site.Items), seen.Single());
            Assert.True(doc.Dirty);

            site.AddElement(T("Phone"));
            // The third Phone reaches the maximum of 3, so one more is refused with
            // InvalidOperationException.
            Assert.False(site.CanAdd(T("Phone")));
            Assert.Throws<InvalidOperationException>(() => site.AddElement(T("Phone")));

            phone2.Remove();
            Assert.Equal(Tuple.Create(CollectionChangedEventArgs.ChangeTypes.ItemRemoved, phone2, (object)site.Items), seen.Last());
            // Three Phones become two. Parent still points at site after the removal.
            Assert.Equal(2, site.CountOf(T("Phone")));
            Assert.Same(site, phone2.Parent);

            var inspector = Get(doc, "Inspector");
            // Inspector needs at least one occurrence and only one exists, so it cannot be
            // removed.
            Assert.False(inspector.CanRemove());
            Assert.Throws<InvalidOperationException>(() => inspector.Remove());
        }

        [Fact]
        public void AddElementAndRemove_NumberGroupLabels_AndUpdateValidity()
        {
            var doc = ValidRecord();
            var inspectors = Get(doc, "Inspectors");
            var first = Get(doc, "Inspector");
            Assert.Equal("Inspector 1", first.Label);

            var second = inspectors.AddElement(T("Inspector"));
            // Repeated groups are labelled with their occurrence number, counted from one.
            Assert.Equal("Inspector 2", second.Label);
            // The new Inspector's required fields are empty, which makes the whole record invalid.
            Assert.Equal(ItemValidity.Invalid, doc.Validity);

            var labelChanged = false;
            second.LabelChanged += (s, e) => labelChanged = true;
            first.Remove();
            Assert.True(labelChanged);
            // Removing the first Inspector renumbers the second one and raises its LabelChanged.
            Assert.Equal("Inspector 1", second.Label);
            Assert.Equal(ItemValidity.Invalid, doc.Validity);
            // Get now finds the remaining Inspector's fields, because it is the only occurrence
            // left.
            Get(doc, "InspectorId").Value = "I2";
            Get(doc, "InspectorName").Value = "Bo";
            Assert.Equal(ItemValidity.Ok, doc.Validity);

            var finding = doc.AddElement(T("Finding"));
            Assert.Same(finding, doc.Items.Last());
            // A new Finding comes with its required FollowUp group, which already holds a
            // Completed field.
            Assert.Equal(1, Get(doc, "FollowUp").CountOf(T("Completed")));
            Assert.Equal(ItemValidity.Invalid, doc.Validity);
            finding.Remove();
            // Removing the only invalid group brings the record back to Ok.
            Assert.Equal(ItemValidity.Ok, doc.Validity);
        }

        [Fact]
        public void Open_FillsTheTreeFromTheFile_CleanWithItsErrors()
        {
            // StaffCount holds "abc" on purpose, so that errors are checked on a loaded file.
            var doc = Open(@"<SiteInspection formVersion='1.0'>
  <Site><SiteName>North</SiteName><VisitDate>2024-05-01</VisitDate><StaffCount>abc</StaffCount>
    <Accessible>true</Accessible><Condition>G</Condition><Phone>111</Phone><Phone>222</Phone></Site>
  <Inspectors><Inspector><InspectorId>I1</InspectorId><InspectorName>Ann</InspectorName></Inspector></Inspectors>
  <Finding><Summary>Leak</Summary><Severity>H</Severity><InspectorRef>I1</InspectorRef>
    <FollowUp><Completed>false</Completed></FollowUp></Finding>
</SiteInspection>");

            Assert.Equal("1.0", Get(doc, "formVersion").Value);
            Assert.Equal("North", Get(doc, "SiteName").Value);
            Assert.Equal(new[] { "111", "222" }, Get(doc, "Site").Items.Where(i => i.Name == "Phone").Select(i => i.Value));
            // Description is missing from the file, but it still exists in the tree with a null
            // value.
            Assert.Null(Get(doc, "Description").Value);
            Assert.Equal("Leak", Get(doc, "Summary").Value);
            // DueDate is missing from the file too, yet one DueDate is still expected under
            // FollowUp.
            Assert.Equal(1, Get(doc, "FollowUp").CountOf(T("DueDate")));
            Assert.Empty(Get(doc, "SiteName").Errors);
            Assert.NotEmpty(Get(doc, "StaffCount").Errors);
            Assert.Equal(ItemValidity.Invalid, doc.Validity);
            // Loading does not mark the record dirty, but field errors are worked out anyway.
            Assert.False(doc.Dirty);

            var ex = Assert.ThrowsAny<Exception>(() => Open("<Other/>"));
            // A file whose root element is wrong is refused, with a message naming the expected
            // root.
            Assert.Contains("SiteInspection", ex.Message);
        }

        private UserDocumentModelItem Open(string xml)
        {
            // The file is deleted before the returned tree is used, so the test relies on
            // OpenUserDocument having read all of it.
            var fileName = Path.GetTempFileName();
            try
            {
                File.WriteAllText(fileName, xml);
                return UserDocument.OpenUserDocument(_template, fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void Search_FindsFieldsByValueAndByLabel_IgnoringCase()
        {
            var doc = ValidRecord();
            var searcher = new UserDocumentSearcher();

            // "NORTH" matches the value "Northfield" although the case differs.
            searcher.Search(doc, "NORTH");
            Assert.Equal(new[] { Get(doc, "SiteName") }, searcher.Results.Select(r => r.Item));

            // No field's value contains "visit d", so this match must come from VisitDate's label.
            searcher.Search(doc, "visit d");
            Assert.Equal(new[] { Get(doc, "VisitDate") }, searcher.Results.Select(r => r.Item));
        }
    }
}
