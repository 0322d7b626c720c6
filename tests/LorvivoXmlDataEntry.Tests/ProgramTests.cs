/*
 * Runs the whole program inside the test process and drives it through ApplicationController. Run
 * hooks Application.Idle and starts the program. It executes a test's steps once the main form
 * shows a selected item, then selects the root, marks the record clean and shuts down. An
 * exception from the steps is kept and rethrown after the message loop ends. Error dialogs are
 * closed as they appear and counted, and the helpers find controls, status texts and record items
 * by walking the form and the document. The tests share the singleton controller and the per-user
 * data folder, so they sit in one xUnit collection and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Controls;
using Lorvivo.XmlDataEntry.Dialogs;
using Lorvivo.XmlDataEntry.Framework.Exceptions;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Schema;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    /// <summary>
    /// The program as Program.Main starts it: ApplicationController.Startup with the shipped config
    /// and schema, steps run once the blank record is on screen, then File > Exit.
    /// </summary>
    [Collection("Screens")]
    public class ProgramTests
    {
        /// <summary>
        /// The per-user folder where the program keeps Log.txt and the .xml.bak backups. The schema
        /// copies live in its Schemas subfolder.
        /// </summary>
        private static readonly string DataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LORVIVO", "Data Entry");

        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts with an empty list.
        /// </summary>
        private readonly List<ErrorDialog> _errors = new List<ErrorDialog>();

        private static ApplicationController Controller
        {
            // The same instance serves every test, so state left by one Run is seen by the next.
            get { return ApplicationController.Instance; }
        }

        /// <summary>
        /// Runs the program from the test output folder (the config names the schema relative to
        /// it). Error dialogs are closed as they open and kept in _errors.
        /// </summary>
        private void Run(Action<MainForm> steps)
        {
            Exception failure = null;
            var done = false;
            // Idle fires again and again while the loop runs. Error dialogs are closed on every
            // pass, and the done flag lets the steps run only on the first pass where the form has
            // a selected item.
            EventHandler idle = (sender, e) =>
            {
                CloseErrorDialogs();
                var form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (!done && form != null && form.SelectedItem != null)
                {
                    done = true;
                    try
                    {
                        steps(form);
                    }
                    catch (Exception ex)
                    {
                        // Kept rather than thrown, so a failure in the steps surfaces on the
                        // test's stack once Startup returns, and the program is still shut down.
                        failure = ex;
                    }
                    // The shown rows write their text back when the window closes, so the pane
                    // is moved to the record's root before it is marked clean.
                    Controller.Select(Controller.DocumentManager.UserDocumentModel, false);
                    Controller.DocumentManager.UserDocumentModel.MarkAsClean();
                    Controller.Shutdown();
                }
            };
            // The runner's context is set aside while the program runs and restored in finally, so
            // the message loop starts without the test host's context.
            var context = SynchronizationContext.Current;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            SynchronizationContext.SetSynchronizationContext(null);
            Application.Idle += idle;
            try
            {
                // The checks below read failure and done, which the idle handler set while Startup
                // ran.
                Controller.Startup();
            }
            finally
            {
                Application.Idle -= idle;
                SynchronizationContext.SetSynchronizationContext(context);
            }
            if (failure != null)
            {
                throw failure;
            }
            // Fails when the program stopped before a record was ever selected, so the steps never
            // ran.
            Assert.True(done, "The blank record never showed");
        }

        private void CloseErrorDialogs()
        {
            // The list is copied before closing, so closing a dialog does not change OpenForms
            // mid-loop. Only visible dialogs are taken, so each is counted once.
            foreach (var dialog in Application.OpenForms.OfType<ErrorDialog>().Where(d => d.Visible).ToList())
            {
                _errors.Add(dialog);
                dialog.Close();
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Messages are pumped while polling every 10 ms for up to 20 seconds, so the program
            // keeps working while the test waits. The condition is checked once more to give the
            // failure message.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition(), "Timed out");
        }

        internal static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            // Depth first: each child is yielded before its own descendants, and matches nested
            // inside a match are yielded too. The parent itself is never included.
            foreach (Control control in parent.Controls)
            {
                if (control is T)
                {
                    yield return (T)control;
                }
                foreach (var inner in Find<T>(control))
                {
                    yield return inner;
                }
            }
        }

        private static List<string> StatusTexts(MainForm form)
        {
            // Single throws unless the form has exactly one status strip.
            return Find<StatusStrip>(form).Single().Items.Cast<ToolStripItem>().Select(i => i.Text).ToList();
        }

        private static UserDocumentModelItem Item(string path)
        {
            var item = Controller.DocumentManager.UserDocumentModel;
            foreach (var name in path.Split('/'))
            {
                // The first child with each name is taken, so 'Inspectors/Inspector' is the first
                // inspector. An unknown name throws.
                item = item.Items.First(i => i.Name == name);
            }
            return item;
        }

        [Fact]
        public void StartShowsTheBlankRecord_ExitPurgesBackupsAndKeepsTheLog()
        {
            string title = null;
            List<string> status = null;
            List<string> groups = null;
            Run(form =>
            {
                title = form.Text;
                status = StatusTexts(form);
                // Nodes[0] is the record's root node, and its children are the top-level groups.
                groups = Find<TreeView>(form).Single().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                // A stray backup written while the program runs, which exit has to remove.
                File.WriteAllText(Path.Combine(DataFolder, "old-" + Guid.NewGuid() + ".xml.bak"), "<x/>");
            });

            Assert.Equal("LORVIVO Xml Data Entry Tool - Site inspection", title);
            Assert.Contains("Validation: Errors", status);
            Assert.Contains(status, s => s.StartsWith("Schemas: Last update check"));
            Assert.Equal(new[] { "Site", "Inspectors" }, groups);
            // GetFiles lists only files, so the Schemas subfolder does not count against the
            // single Log.txt.
            Assert.Equal(new[] { "Log.txt" }, Directory.GetFiles(DataFolder).Select(Path.GetFileName));
            // Opened with ReadWrite sharing, so the read works even if the log is still open for
            // writing.
            using (var log = new StreamReader(new FileStream(Path.Combine(DataFolder, "Log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("Application Startup @", log.ReadToEnd());
            }
            Assert.Empty(_errors);
        }

        [Fact]
        public void ATypedValueIsCheckedAndMarksTheRecordUnsaved()
        {
            Run(form =>
            {
                Controller.Select(Item("Site/StaffCount"), true);
                var row = Find<DataInputContainerControl>(form).Single(r => r.UserDocumentItem.Name == "StaffCount");
                ((TextBox)row.InnerControl).Text = "x1";

                Assert.Contains(Find<Label>(row), l => l.Text == "✘");
                Assert.EndsWith("(Unsaved changes)", form.Text);
                Assert.Contains("Validation: Errors", StatusTexts(form));

                // Moving to another group first takes the StaffCount row off screen, so its x1
                // text is not written back over the values set below.
                Controller.Select(Item("Inspectors"), true);
                foreach (var field in new[] { "Site/SiteName", "Site/VisitDate", "Site/StaffCount", "Site/Accessible", "Site/Condition" })
                {
                    // Each field gets a value its type accepts: a date in yyyy-MM-dd form, a
                    // boolean, the listed code G, and 7 for the rest.
                    Item(field).Value = field == "Site/VisitDate" ? "2024-03-05" : field == "Site/Accessible" ? "true" : field == "Site/Condition" ? "G" : "7";
                }
                Item("Inspectors/Inspector/InspectorId").Value = "I1";
                Item("Inspectors/Inspector/InspectorName").Value = "Ann";
                Assert.Contains("Validation: OK", StatusTexts(form));
            });
        }

        [Fact]
        public void AddSiblingRepeatsTheChosenGroupInTheTree()
        {
            Run(form =>
            {
                Controller.Select(Item("Inspectors/Inspector"), true);
                // Adds a second Inspector after the chosen one and selects it, as the selected
                // label Inspector 2 confirms.
                Controller.AddSibling();

                // Nodes[0].Nodes[1] is the Inspectors group, the second top-level group.
                var inspectors = Find<TreeView>(form).Single().Nodes[0].Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text);
                Assert.Equal(new[] { "Inspector 1", "Inspector 2" }, inspectors);
                Assert.Equal("Inspector 2", form.SelectedItem.Label);

                // A tree with nothing chosen, as before the record is on screen, removes nothing.
                using (var tree = new UserDocumentTreeControl())
                {
                    Assert.False(tree.IsDeletable());
                    Assert.False(tree.TryDelete());
                }
            });
        }

        [Fact]
        public void SaveBacksUpTheFileItOverwrites_LeavesBlankOptionalsOut_AndWrapsCData()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(fileName, "<old/>");
            try
            {
                Run(form =>
                {
                    // Old backups of a file whose name ends in this one's are not this file's.
                    var others = Enumerable.Range(0, 2).Select(i => Path.Combine(DataFolder, "x" + Path.GetFileNameWithoutExtension(fileName) + "-" + Guid.NewGuid() + ".xml.bak")).ToList();
                    others.ForEach(other => File.WriteAllText(other, "<x/>"));
                    // Dated an hour back, so they are older than the backup the save is about to
                    // make.
                    others.ForEach(other => File.SetLastWriteTimeUtc(other, DateTime.UtcNow.AddHours(-1)));
                    Item("Site/SiteName").Value = "Mill Lane";
                    Item("Site/Description").Value = "Gate < 2m";
                    // Saving over an existing file first copies its old content to a backup named
                    // after the file.
                    Controller.SaveUserDocument(fileName);

                    var backups = Directory.GetFiles(DataFolder, Path.GetFileNameWithoutExtension(fileName) + "-*.xml.bak");
                    Assert.Equal("<old/>", File.ReadAllText(backups.Single()));
                    Assert.All(others, other => Assert.True(File.Exists(other)));
                    Assert.DoesNotContain("(Unsaved changes)", form.Text);

                    // A new template brings a new blank record, which is not saved over this file.
                    Controller.DocumentManager.TemplateModel = SampleRecord.BuildTemplate();
                    Assert.NotEqual(fileName, Controller.DocumentManager.Filepath);
                });

                // Read after the run, once the program has exited. The saved record holds the
                // typed site name, wraps the text containing '<' in CDATA, and leaves out the
                // blank optional AreaHectares.
                var saved = File.ReadAllText(fileName);
                Assert.Contains("<SiteName>Mill Lane</SiteName>", saved);
                Assert.Contains("<![CDATA[Gate < 2m]]>", saved);
                Assert.DoesNotContain("AreaHectares", saved);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void OpenShowsTheFilesValuesInTheTreeAndFields()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var badFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(fileName,
                "<SiteInspection><Site><SiteName>Quarry</SiteName><StaffCount>4</StaffCount></Site>" +
                "<Inspectors><Inspector><InspectorId>I1</InspectorId></Inspector><Inspector><InspectorId>I2</InspectorId></Inspector></Inspectors>" +
                "<Finding><Summary>Loose rail</Summary><InspectorRef>I2</InspectorRef></Finding></SiteInspection>");
            try
            {
                Run(form =>
                {
                    // A file that fails to read is reported, and the path still names the record shown.
                    var path = Controller.DocumentManager.Filepath;
                    // An unclosed root element, so reading the file fails.
                    File.WriteAllText(badFileName, "<SiteInspection>");
                    using (var closer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        // Mono raises no Idle in a dialog opened while WaitFor pumps messages.
                        closer.Tick += (sender, e) => CloseErrorDialogs();
                        closer.Start();
                        Controller.OpenUserDocument(badFileName);
                        // The timer's handler closes the error dialog, which adds it to _errors.
                        WaitFor(() => _errors.Count == 1);
                    }
                    Assert.Equal(path, Controller.DocumentManager.Filepath);

                    var blank = Controller.DocumentManager.UserDocumentModel;
                    Controller.OpenUserDocument(fileName);
                    // The open completes on later messages, so the wait is for a new model with
                    // its root selected.
                    WaitFor(() => Controller.DocumentManager.UserDocumentModel != blank && form.SelectedItem == Controller.DocumentManager.UserDocumentModel);

                    var nodes = Find<TreeView>(form).Single().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text);
                    // The two inspectors stay inside their group, while the single Finding gets
                    // its own numbered node.
                    Assert.Equal(new[] { "Site", "Inspectors", "Finding 1" }, nodes);
                    Controller.Select(Item("Site/SiteName"), true);
                    var row = Find<DataInputContainerControl>(form).Single(r => r.UserDocumentItem.Name == "SiteName");
                    Assert.Equal("Quarry", row.InnerControl.Value);
                    Assert.DoesNotContain("(Unsaved changes)", form.Text);
                });
            }
            finally
            {
                File.Delete(fileName);
                File.Delete(badFileName);
            }
        }

        [Fact]
        public void FindListsMatchingFields_StepsThroughThem_AndAnEmptySearchBringsTheTreeBack()
        {
            Run(form =>
            {
                Item("Site/SiteName").Value = "Mill Lane";
                Item("Inspectors/Inspector/InspectorName").Value = "Ann Miller";
                var results = Find<SearchResultsControl>(form).Single();

                // Lower-case mill matches both the site name and the inspector's name, so matching
                // ignores case. The results fill in later, hence the wait.
                Controller.Search("mill");
                WaitFor(() => results.Visible && results.Results != null);
                Assert.Equal(2, results.Results.Count);

                // Each step selects the group holding the next match: Site for SiteName, then
                // Inspector for InspectorName.
                Controller.SearchNext();
                Assert.Equal("Site", form.SelectedItem.Name);
                Controller.SearchNext();
                Assert.Equal("Inspector", form.SelectedItem.Name);

                Controller.Search("");
                Assert.False(results.Visible);
                Assert.True(Find<UserDocumentTreeControl>(form).Single().Visible);

                // F3 and Shift+F3 over an empty result list stay put.
                Controller.Search("zzz");
                WaitFor(() => results.Visible && results.Results.Count == 0);
                Controller.SearchNext();
                Controller.SearchPrevious();
            });
        }

        [Fact]
        public void ValidationReportListsTheSchemasMessagesForTheRecord()
        {
            Run(form =>
            {
                // A message naming VisitDate is among those reported for the blank record.
                var errors = Controller.DocumentManager.ValidateDocument();
                Assert.Contains(errors, e => e.Message.Contains("VisitDate"));
                using (var dialog = new ValidationErrorsDialog())
                {
                    // The list view gets one row per error, and setting null empties it.
                    dialog.ValidationErrors = errors;
                    dialog.Show();
                    Assert.Equal(errors.Count, Find<ListView>(dialog).Single().Items.Count);
                    dialog.ValidationErrors = null;
                    Assert.Empty(Find<ListView>(dialog).Single().Items);
                }
            });
        }

        [Fact]
        public void SchemaStatusListsEachSchemaAndGoesOutOfDateAfterTheGraceWindow()
        {
            // The record's folder is seeded with a copy dated eight days back, and the URI points
            // at a file that does not exist. The download therefore fails and the copy keeps its
            // old time.
            var manager = new SchemaManager { RecordCode = Guid.NewGuid().ToString("N") };
            var folder = Path.Combine(DataFolder, "Schemas", manager.RecordCode);
            Directory.CreateDirectory(folder);
            var copy = Path.Combine(folder, "SiteInspection.xsd");
            File.Copy(SampleRecord.SchemaPath, copy);
            File.SetLastWriteTimeUtc(copy, DateTime.UtcNow.AddDays(-8));
            manager.UpdateUris = new List<Uri> { new Uri(Path.Combine(Path.GetTempPath(), "unreachable", "SiteInspection.xsd")) };
            // Runs before the program starts, so the manager already holds the fallback state when
            // it is registered.
            manager.CheckForUpdates();
            try
            {
                Run(form =>
                {
                    TypeManager.Instance.RegisterProvider(typeof(ISchemaManager), manager);
                    // A new template is set after registering, so the status is worked out with
                    // this manager.
                    Controller.DocumentManager.TemplateModel = SampleRecord.BuildTemplate();
                    WaitFor(() => StatusTexts(form).Contains("Schemas: Out of date"));

                    using (var dialog = new SchemaStatusDialog())
                    {
                        dialog.SchemaStates = manager.SchemaStates;
                        var row = Find<ListView>(dialog).Single().Items.Cast<ListViewItem>().Single();
                        Assert.Equal("SiteInspection.xsd", row.Text);
                        // The fourth column holds the fetch result, here the download's error
                        // message rather than OK.
                        Assert.NotEqual("OK", row.SubItems[3].Text);
                    }
                    // An empty state list must still copy to the clipboard without error.
                    using (var dialog = new SchemaStatusDialog { SchemaStates = new List<SchemaState>() })
                    {
                        dialog.Show();
                        Find<Button>(dialog).Single(b => b.Text == "Copy to Clipboard").PerformClick();
                    }
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void HelpOpensItsUrl_WhichUnderMonoEndsInTheErrorDialog()
        {
            Run(form =>
            {
                // Both the record-level help and a field's help end in an error dialog here,
                // giving the two entries counted below.
                Controller.ShowHelp(null);
                Controller.ShowHelp(Item("Site/Condition"));
            });

            Assert.Equal(2, _errors.Count);
        }

        [Fact]
        public void ErrorDialogWordsItsExplanationByTheKindOfFailure()
        {
            var manager = new SchemaManager
            {
                RecordCode = Guid.NewGuid().ToString("N"),
                UpdateUris = new List<Uri> { new Uri(Path.Combine(Path.GetTempPath(), "unreachable", "Missing.xsd")) }
            };
            // With no local copy to fall back on, the check throws.
            var failure = Assert.ThrowsAny<Exception>(() => manager.CheckForUpdates());

            var explanations = new[] { failure, new UnexpectedException(), new CoverageException() }.Select(exception =>
            {
                using (var dialog = new ErrorDialog { Exception = exception })
                {
                    var boxes = Find<TextBox>(dialog).ToList();
                    Assert.Equal(exception.Message, dialog.Message);
                    // Each dialog holds the message in one text box and the explanation in the
                    // other. The explanation is the box whose text differs from the message.
                    return boxes.Single(b => b.Text != exception.Message).Text;
                }
            }).ToList();

            Assert.Contains("Missing.xsd", failure.Message);
            Assert.StartsWith("The error occurred to a condition that is beyond the control", explanations[0]);
            Assert.StartsWith("The error occurred to a condition that the developer had not anticipated", explanations[1]);
            Assert.StartsWith("The error occurred to a condition that is outside of the application's abilities", explanations[2]);
        }
    }
}
