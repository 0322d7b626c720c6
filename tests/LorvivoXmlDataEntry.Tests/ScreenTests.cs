/*
 * Drives the detail pane on a real shown form with a blank sample record. Pointing
 * UserDocumentModelItem at a group builds one DataInputContainerControl row per field, with an
 * inner input chosen by the field's type, plus AddElementButton links for groups that may still be
 * added. The tests then change the record through the model and check that rows, links, values,
 * errors and focus follow. Application.DoEvents runs queued UI work before rows are read. The
 * Screens collection stops these tests running in parallel with others in it, since they share the
 * TypeManager registration and the message loop. The last test exercises the whirlygig on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Controls;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    /// <summary>
    /// The detail pane on a shown form, fed a blank sample record, and the status strip's
    /// whirlygig.
    /// </summary>
    [Collection("Screens")]
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// The form must be shown so that controls get handles and focus works. Disposing it in
        /// Dispose also disposes the pane.
        /// </summary>
        private readonly Form _form = new Form();
        private readonly DetailControl _detail;
        private readonly UserDocumentModelItem _root;

        public ScreenTests()
        {
            // The layout takes the trace service when it is made and traces when it clears rows.
            if (TypeManager.Instance.GetService(typeof(ITraceService)) == null)
            {
                // TypeManager.Instance is shared by every test in the process, so the provider is
                // registered only when no trace service exists yet.
                TypeManager.Instance.RegisterProvider(typeof(ITraceService), typeof(TraceService));
            }
            _detail = new DetailControl();
            _root = UserDocument.CreateUserDocument(SampleRecord.BuildTemplate());
            _detail.Dock = DockStyle.Fill;
            _form.Controls.Add(_detail);
            // Show creates the handles, and DoEvents lets pending layout messages run before any
            // test reads the pane.
            _form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private UserDocumentModelItem Child(UserDocumentModelItem group, string name)
        {
            return group.Items.First(i => i.Name == name);
        }

        private List<DataInputContainerControl> Rows()
        {
            // Searches the pane's whole control tree. Several tests compare the result in order,
            // so the order of the rows matters.
            return ProgramTests.Find<DataInputContainerControl>(_detail).ToList();
        }

        private DataInputContainerControl Row(UserDocumentModelItem item)
        {
            // Single throws when no row, or more than one row, shows the item, so it also catches
            // duplicate rows.
            return Rows().Single(r => r.UserDocumentItem == item);
        }

        private List<string> Links()
        {
            return ProgramTests.Find<AddElementButton>(_detail).Select(l => l.Text).ToList();
        }

        [Fact]
        public void EachFieldGetsTheInputItsTypeAsksFor()
        {
            var site = Child(_root, "Site");
            _detail.UserDocumentModelItem = site;
            Application.DoEvents();

            var expected = new Dictionary<string, Type>
            {
                { "SiteName", typeof(DataInputTextBox) },
                { "Description", typeof(DataInputTextBox) },
                { "VisitDate", typeof(DataInputDataPicker) },
                { "StaffCount", typeof(DataInputIntegerTextControl) },
                { "AreaHectares", typeof(DataInputDecimalTextControl) },
                { "Accessible", typeof(DataInputBooleanCheckBoxControl) },
                { "Condition", typeof(DataInputEnumComboBox) },
                { "Phone", typeof(DataInputTextBox) },
            };
            // Assert.Equal compares the two sequences in order, so the rows must come in the
            // listed field order as well as with the listed input types.
            Assert.Equal(expected.Keys, Rows().Select(r => r.UserDocumentItem.Name));
            Assert.Equal(expected.Values, Rows().Select(r => r.InnerControl.GetType()));

            // The picker opens (its range is one it accepts) and a chosen date reaches the record.
            var visitDate = Child(site, "VisitDate");
            Row(visitDate).InnerControl.Value = new DateTime(2024, 3, 5);
            // The chosen DateTime reaches the model as year-month-day text, not as a DateTime.
            Assert.Equal("2024-03-05", visitDate.Value);

            // A blank record has no Finding, so one is added before its InspectorRef row can be
            // checked.
            var finding = _root.AddElement(SampleRecord.Find(_root.TemplateItem, "Finding"));
            _detail.UserDocumentModelItem = finding;
            // No DoEvents comes after switching the group, so the rows are expected to be built at
            // once.
            Assert.IsType<DataInputForeignKeyComboBox>(Row(Child(finding, "InspectorRef")).InnerControl);
        }

        [Fact]
        public void ATypedValueIsCheckedIntoTheRecord()
        {
            var site = Child(_root, "Site");
            var staffCount = Child(site, "StaffCount");
            _detail.UserDocumentModelItem = site;
            var box = (TextBox)Row(staffCount).InnerControl;

            box.Text = "many";
            // Text that is not an integer is still stored as typed, and the error shows both on
            // the model item and on the input.
            Assert.Equal("many", staffCount.Value);
            Assert.NotEmpty(staffCount.Errors);
            Assert.NotNull(Row(staffCount).InnerControl.Error);

            box.Text = "12";
            Assert.Equal("12", staffCount.Value);
            Assert.Empty(staffCount.Errors);
            Assert.Null(Row(staffCount).InnerControl.Error);

            var area = Row(Child(site, "AreaHectares")).InnerControl;
            ((TextBox)area).Text = "1.5";
            // The decimal input parses its text to a decimal, and empty text gives a null Value.
            Assert.Equal(1.5m, area.Value);
            ((TextBox)area).Text = "";
            Assert.Null(area.Value);
        }

        [Fact]
        public void RowsFollowAddedAndRemovedFields()
        {
            var site = Child(_root, "Site");
            _detail.UserDocumentModelItem = site;
            var before = Rows().Select(r => r.UserDocumentItem).ToList();

            var phone = site.AddElement(SampleRecord.Find(site.TemplateItem, "Phone"));
            // The new Phone row must appear at once, at the same place its item takes in
            // site.Items.
            Assert.Equal(site.Items.ToList(), Rows().Select(r => r.UserDocumentItem));

            // The removal is announced before it happens; the rows are rebuilt once it is done.
            phone.Remove();
            // The rebuild after the removal runs through the message loop, so DoEvents must come
            // before the rows are checked.
            Application.DoEvents();
            Assert.Equal(before, Rows().Select(r => r.UserDocumentItem));
            // A disposed row still in the tree would mean an old row was left behind rather than
            // replaced.
            Assert.DoesNotContain(Rows(), r => r.IsDisposed);
        }

        [Fact]
        public void LinksOfferTheGroupsTheSchemaStillAllows()
        {
            _detail.UserDocumentModelItem = _root;
            // At the root only the formVersion attribute is a field row. Site and Inspectors are
            // single groups, and Finding is the only group offered as a link.
            Assert.Equal(new[] { "Add a new Finding" }, Links());
            Assert.Equal(new[] { "formVersion" }, Rows().Select(r => r.UserDocumentItem.Name));

            _detail.UserDocumentModelItem = Child(_root, "Inspectors");
            Assert.Equal(new[] { "Add a new Inspector" }, Links());
            // Inspectors holds nothing but Inspector groups, so it has a link and no rows.
            Assert.Empty(Rows());

            // Site's only repeatable child, Phone, is a field: it gets a row, never a link.
            _detail.UserDocumentModelItem = Child(_root, "Site");
            Assert.Empty(Links());

            // With no group set, the pane shows neither rows nor links.
            _detail.UserDocumentModelItem = null;
            Assert.Empty(Links());
            Assert.Empty(Rows());
        }

        [Fact]
        public void AGroupLeftBehindNoLongerChangesThePane()
        {
            var site = Child(_root, "Site");
            _detail.UserDocumentModelItem = site;
            // Switching to the root must stop the pane listening to site, or adding a Phone below
            // would bring Site rows back.
            _detail.UserDocumentModelItem = _root;

            site.AddElement(SampleRecord.Find(site.TemplateItem, "Phone"));
            _root.AddElement(SampleRecord.Find(_root.TemplateItem, "Finding"));
            Application.DoEvents();

            Assert.Equal(new[] { "formVersion" }, Rows().Select(r => r.UserDocumentItem.Name));
            Assert.Equal(new[] { "Add a new Finding" }, Links());
        }

        [Fact]
        public void SelectedItemFocusesItsRow()
        {
            var site = Child(_root, "Site");
            _detail.UserDocumentModelItem = site;

            _detail.SelectedItem = Child(site, "Condition");
            Assert.Same(Row(Child(site, "Condition")), ActiveRow());

            _detail.SelectedItem = null;
            // With no item selected, focus goes to the first row.
            Assert.Same(Rows()[0], ActiveRow());
        }

        private DataInputContainerControl ActiveRow()
        {
            // Follows the ActiveControl chain down from the form to the control that really has
            // focus.
            Control control = _form;
            while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
            {
                control = ((ContainerControl)control).ActiveControl;
            }
            // The active row is the one that is, or contains, that focused control.
            return Rows().Single(r => r == control || r.Contains(control));
        }

        [Fact]
        public void WhirlygigShowsTheNewestPendingStatus()
        {
            var whirlygig = new ToolStripWhirlygigItem();
            // Any object can serve as the key that identifies who bumped.
            object reader = new object(), searcher = new object();

            whirlygig.Bump(reader, "Reading");
            whirlygig.Bump(searcher, "Searching");
            // Of two pending bumps, the newer one's text is shown.
            Assert.Equal("Searching", whirlygig.Text);

            whirlygig.Bump(reader, "Reading again");
            // Bumping again with the same key replaces its text and makes it the newest.
            Assert.Equal("Reading again", whirlygig.Text);

            whirlygig.UnBump(reader);
            // Removing the newest bump brings back the text of the one still pending.
            Assert.Equal("Searching", whirlygig.Text);

            whirlygig.UnBump(searcher);
            // The text is empty once no bumps remain.
            Assert.Equal(string.Empty, whirlygig.Text);
        }
    }
}
