/*
 * Runs the data-entry application as a single shared controller: Startup registers services with
 * the TypeManager, builds the main form and blocks in the Windows Forms message loop until that
 * form closes. When the form loads, the schemas are checked on a background worker and turned into
 * a template model, and handing that model to the DocumentManager creates the Record and a fresh
 * user document. Opening a document and searching also run on BackgroundWorkers and bracket their
 * work with status Bump/UnBump calls. Errors reach the controller's own NotifyError, which shows
 * ErrorDialog, and closing the form asks whether to save unsaved changes before cleanup.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Actions;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.Dialogs;
using Lorvivo.XmlDataEntry.Framework.Actions;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Schema;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.Tracing.App;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Lorvivo.XmlDataEntry.ExtensionMethods;

namespace Lorvivo.XmlDataEntry
{
    /// <summary>
    /// Acts as the IErrorNotifyService itself and owns the main form, which it disposes in Dispose.
    /// </summary>
    internal class ApplicationController : IErrorNotifyService, IDisposable
    {
        /// <summary>
        /// Created on the first read of Instance and kept for the life of the process.
        /// </summary>
        private static ApplicationController _instance;
        private readonly DocumentManager _documentManager = new DocumentManager();
        private MainForm _mainForm;
        private IStatusNotifyService _statusNotifyService;
        private IErrorNotifyService _errorNotifyService;
        private static TraceSource _trace;

        public static ApplicationController Instance
        {
            // The first read creates the controller, and every later read returns that same
            // object.
            get { return _instance ?? (_instance = new ApplicationController()); }
        }

        public DocumentManager DocumentManager
        {
            get { return _documentManager; }
        }

        public string UserDocumentsDirectory
        {
            get
            {
                // This builds Documents\LORVIVO\<Record.Id>, creating each level if missing.
                // Record exists only after a template model has been set, so reading this earlier
                // throws.
                var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                folderPath = Path.Combine(folderPath, "LORVIVO");
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                folderPath = Path.Combine(folderPath, _documentManager.Record.Id);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                return folderPath;
            }
        }

        /// <summary>
        /// The order matters here: the error and trace services are registered before the form
        /// exists, and the status service can only be registered once MainForm has been
        /// constructed.
        /// </summary>
        public void Startup()
        {
            TypeManager.Instance.RegisterProvider(typeof(ITraceService), typeof(TraceService));
            // This registers the controller instance itself, so the lookup just below resolves
            // error notification from the TypeManager.
            TypeManager.Instance.RegisterProvider(typeof(IErrorNotifyService), this);
            TypeManager.Instance.RegisterProvider(typeof(ISchemaManager), new SchemaManager());
            TypeManager.Instance.RegisterProvider(typeof(IActionManager), typeof(ActionManager));
            _errorNotifyService = (IErrorNotifyService)TypeManager.Instance.GetService(typeof(IErrorNotifyService));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // SafeInvoke may yield no TraceSource, which is why _trace is checked for null before
            // use.
            _trace = TypeManager.Instance.SafeInvoke<ITraceService, TraceSource>(s => s[TraceSources.ApplicationSource]);
            if (_trace != null)
            {
                _trace.TraceEvent(TraceEventType.Information, 0, "Application Startup @ {0}", DateTime.UtcNow);
            }
            // ThreadException covers exceptions on the UI message loop, and UnhandledException
            // covers exceptions from other threads; both show ErrorDialog.
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            _mainForm = new MainForm();
            _mainForm.Load += MainFormLoaded;
            _mainForm.Closing += MainFormClosing;
            _mainForm.Closed += MainFormClosed;
            // Until this point _statusNotifyService is null, and every status call guarded by a
            // null check is skipped.
            TypeManager.Instance.RegisterProvider(typeof(IStatusNotifyService), _mainForm);
            _mainForm.DocumentManager = DocumentManager;
            _statusNotifyService = (IStatusNotifyService)TypeManager.Instance.GetService(typeof(IStatusNotifyService));
            // Blocks until the main form closes, and MainFormClosed then runs Cleanup.
            Application.Run(_mainForm);
        }

        public void Shutdown()
        {
            // Close raises Closing, so the unsaved-changes prompt can still cancel the shutdown.
            _mainForm.Close();
        }

        public void Select(UserDocumentModelItem userDocumentModelItem, bool focus)
        {
            _mainForm.SelectItem(userDocumentModelItem, focus);
        }

        public void ShowHelp(UserDocumentModelItem userDocumentItem)
        {
            // A failure in BuildHelpUri (for example, Record still null because no template has
            // loaded) or in Process.Start is reported here; with no error service it is dropped.
            try
            {
                Process.Start(new ProcessStartInfo(BuildHelpUri(userDocumentItem)));
            }
            catch (Exception ex)
            {
                if (_errorNotifyService != null)
                {
                    _errorNotifyService.NotifyError(ex);
                }
            }
        }

        public void ShowSubmisionPage()
        {
            Process.Start(new ProcessStartInfo("https://submissions.example/"));
        }

        /// <summary>
        /// Returns at once, and the document is read on a worker thread. Because
        /// DocumentManager.OpenUserDocument assigns UserDocumentModel inside DoWork,
        /// UserDocumentChanged is raised on that worker thread.
        /// </summary>
        public void OpenUserDocument(string fileName)
        {
            try
            {
                if (_statusNotifyService != null)
                {
                    _statusNotifyService.Bump(this, string.Format("Reading and validating: {0}", fileName));
                }
                var worker = new BackgroundWorker();
                worker.DoWork += (sender, e) =>
                {
                    DocumentManager.OpenUserDocument(fileName);
                };
                // Each Bump is paired with an UnBump here. The catch below only covers starting
                // the worker; an exception while reading arrives in e.Error of this handler and is
                // reported there.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (_statusNotifyService != null)
                    {
                        _statusNotifyService.UnBump(this);
                    }
                    if (e.Error != null && _errorNotifyService != null)
                    {
                        _errorNotifyService.NotifyError(e.Error);
                    }
                };
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                if (_errorNotifyService != null)
                {
                    _errorNotifyService.NotifyError(ex);
                }
                else
                {
                    // With no error service to report to, a failure to start the worker reaches
                    // the caller.
                    throw;
                }
            }
        }

        public void SaveUserDocument(string fileName)
        {
            try
            {
                // Failures from building the XML, backing up or writing the file are all reported
                // here, and the document stays dirty because MarkAsClean is not reached.
                _documentManager.SaveUserDocument(fileName);
            }
            catch (Exception ex)
            {
                if (_errorNotifyService != null)
                {
                    _errorNotifyService.NotifyError(ex);
                }
                else
                {
                    throw;
                }
            }
        }

        public void Search(string text)
        {
            // Old results are hidden even when the text is empty, so an empty search just clears
            // the results.
            _mainForm.HideSearchResults();
            if (!string.IsNullOrEmpty(text))
            {
                if (_statusNotifyService != null)
                {
                    _statusNotifyService.Bump(this, string.Format("Searching for: {0}", text));
                }
                var worker = new BackgroundWorker();
                worker.DoWork += (sender, e) =>
                {
                    var searcher = new UserDocumentSearcher();
                    searcher.Search(_documentManager.UserDocumentModel, text);
                    e.Result = searcher.Results;
                };
                // Runs on the thread that started the worker. When the search throws, e.Error is
                // set and no results are shown.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    _statusNotifyService.UnBump(this);
                    if (e.Error == null)
                    {
                        var searchresults = (List<SearchResult>)e.Result;
                        if (searchresults != null)
                        {
                            _mainForm.ShowSearchResult(searchresults);
                        }
                    }
                };
                worker.RunWorkerAsync();
            }
        }

        public void SearchNext()
        {
            _mainForm.SearchNext();
        }

        public void SearchPrevious()
        {
            _mainForm.SearchPrevious();
        }

        public void AddSibling()
        {
            AddSibling(_mainForm.SelectedItem);
        }

        public void AddSibling(UserDocumentModelItem userDocumentModelItem)
        {
            // The new element goes under the selected item's parent and uses the selected item's
            // template. A root item has a null Parent, so AddItem adds nothing.
            AddItem(userDocumentModelItem.Parent, userDocumentModelItem.TemplateItem);
        }

        public void AddItem(UserDocumentModelItem userDocumentModelItem, ITemplateModelItem templateModelItem)
        {
            // AddElement returns the new child, which is then selected and focused.
            if (userDocumentModelItem != null)
            {
                var usermodelelement = userDocumentModelItem.AddElement(templateModelItem);
                Select(usermodelelement, true);
            }
        }

        private void MainFormLoaded(object sender, EventArgs e)
        {
            InitialiseSchemaManager();
        }

        private void MainFormClosing(object sender, CancelEventArgs e)
        {
            // The prompt appears only when a user document exists and has changes since its last
            // save or mark as clean.
            if (DocumentManager.UserDocumentModel != null && DocumentManager.UserDocumentModel.Dirty)
            {
                switch (MessageBox.Show(@"There are unsaved changes. Save Changes before exiting?", @"Unsaved Changes",
                    MessageBoxButtons.YesNoCancel))
                {
                    // Cancel keeps the form open, Yes saves and then closes, and No (the case with
                    // no branch) closes without saving.
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        new SaveFileAction().Execute();
                        break;

                }
            }
        }

        private void MainFormClosed(object sender, EventArgs e)
        {
            Cleanup();
        }

        /// <summary>
        /// Shows exceptions raised on the UI thread, including those thrown from BackgroundWorker
        /// completion handlers.
        /// </summary>
        private void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorDialog.ShowError(e.Exception);
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be any object, so only Exception instances are shown.
            if (e.ExceptionObject is Exception)
            {
                ErrorDialog.ShowError((Exception)e.ExceptionObject);
            }
        }

        private void Cleanup()
        {
            _mainForm.Closed -= MainFormClosed;
            // Unhooking first keeps Cleanup from running again. The trace service is disposed
            // through SafeInvoke, and Dispose then releases the main form.
            TypeManager.Instance.SafeInvoke<ITraceService>(s => ((IDisposable)s).Dispose());
            Dispose();
        }

        private void InitialiseSchemaManager()
        {
            var mgr = (ISchemaManager)TypeManager.Instance.GetService(typeof(ISchemaManager));
            var updateUris = new List<Uri>();
            foreach (SchemaLocation item in RecordSection.Settings.SchemaLocations)
            {
                // An UpdateUri naming an existing local file is turned into an absolute file URI,
                // because new Uri needs an absolute URI. Any other value must already be absolute,
                // or the constructor throws here in the Load handler.
                if (File.Exists(item.UpdateUri))
                {
                    updateUris.Add(new Uri(Path.GetFullPath(item.UpdateUri)));
                }
                else
                {
                    updateUris.Add(new Uri(item.UpdateUri));
                }
            }
            mgr.RecordCode = RecordSection.Settings.Code;
            mgr.UpdateUris = updateUris;
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                // The update check and the template build both run off the UI thread. The result
                // arrives in e.Result as a TemplateModelDocument.
                mgr.CheckForUpdates();
                var docbuilder = new TemplateDocumentBuilder();
                e.Result = docbuilder.BuildDocument(mgr.SchemaSet);
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    if (_errorNotifyService != null)
                    {
                        _errorNotifyService.NotifyError(e.Error);
                    }
                    else
                    {
                        // With no error service, the worker's exception is rethrown from the
                        // completion handler on the UI thread.
                        throw e.Error;
                    }
                }
                else
                {
                    // Assigning the template model makes DocumentManager build a new Record, reset
                    // its default path and create an empty user document.
                    _documentManager.TemplateModel = (TemplateModelDocument)e.Result;
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The IErrorNotifyService member: every NotifyError call that resolves to this controller
        /// ends in ErrorDialog.
        /// </summary>
        public void NotifyError(Exception error)
        {
            ErrorDialog.ShowError(error);
        }

        /// <summary>
        /// A named item uses its template hint's HelpUrl when one is set. Otherwise the Help.Field
        /// format is filled with {0} Record.Id, {1} item name and {2} parent name; for item
        /// "Amount" under "Invoice" in record "R1", that is ("R1", "Amount", "Invoice").
        /// </summary>
        private string BuildHelpUri(UserDocumentModelItem element)
        {
            string helpdoc;
            if (element != null && !string.IsNullOrEmpty(element.Name))
            {
                if (element.TemplateItem.Hint != null && !string.IsNullOrWhiteSpace(element.TemplateItem.Hint.HelpUrl))
                {
                    helpdoc = element.TemplateItem.Hint.HelpUrl;
                }
                else
                {
                    // A root item has no parent, so {2} is the empty string.
                    helpdoc = string.Format(
                        RecordSection.Settings.Help.Field,
                        _documentManager.Record.Id,
                        element.Name,
                        element.Parent == null ? string.Empty : element.Parent.Name);
                }
            }
            else
            {
                // With no item, or an item with no name, the record-level help format gets only
                // {0}, the Record.Id.
                helpdoc = string.Format(
                    RecordSection.Settings.Help.Record,
                    _documentManager.Record.Id);
            }
            return helpdoc;
        }

        #region IDisposable Members
        public void Dispose()
        {
            // The null check covers Dispose being called before Startup has created the form.
            _mainForm?.Dispose();
        }
        #endregion
    }

}
