/*
 * Downloads each schema listed in UpdateUris into a per-record local folder, falls back on the
 * stored copy when a download or write fails, and compiles all copies into one XmlSchemaSet.
 * RecordCode and UpdateUris must be set before CheckForUpdates, and SchemaSet stays null until a
 * check succeeds. Each check builds a fresh state list and schema set and publishes both only
 * after compiling. A check that throws therefore leaves the previous results in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.Schema
{
    /// <summary>
    /// Keeps a local copy of each schema in LocalApplicationData/LORVIVO/Data Entry/Schemas/&lt;RecordCode&gt;,
    /// a subfolder that Purge leaves alone. The copy's last-write time is the time of the last
    /// successful fetch, so it survives a restart.
    /// </summary>
    public class SchemaManager : ISchemaManager
    {
        private string _recordCode;
        private IList<Uri> _updateUris = new List<Uri>();
        private XmlSchemaSet _schemaSet;
        private IList<SchemaState> _schemaStates = new List<SchemaState>();

        public string RecordCode
        {
            get { return _recordCode; }
            set { _recordCode = value; }
        }

        public IList<Uri> UpdateUris
        {
            get { return _updateUris; }
            set { _updateUris = value; }
        }

        public XmlSchemaSet SchemaSet
        {
            get { return _schemaSet; }
        }

        public IList<SchemaState> SchemaStates
        {
            get { return _schemaStates; }
        }

        public DateTime LastSuccessfulConnection
        {
            // The oldest of the per-schema times, so one stale schema makes the whole record look
            // stale. Before any check it is DateTime.MinValue.
            get { return _schemaStates.Count == 0 ? DateTime.MinValue : _schemaStates.Min(s => s.LastSuccessfulConnection); }
        }

        /// <summary>
        /// The folder of this record's local copies.
        /// </summary>
        private string LocalFolder
        {
            get
            {
                // Path.Combine throws when the record code is null, so RecordCode has to be set
                // before this is read.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "LORVIVO", "Data Entry", "Schemas", _recordCode);
            }
        }

        public void CheckForUpdates()
        {
            var folder = LocalFolder;
            Directory.CreateDirectory(folder);
            var states = new List<SchemaState>();
            var schemaSet = new XmlSchemaSet();
            foreach (var uri in _updateUris)
            {
                // The file name is the URI's last segment unescaped, so .../Site%20Inspection.xsd
                // is stored as Site Inspection.xsd. Two URIs ending in the same name share one
                // copy.
                var copyPath = Path.Combine(folder, Uri.UnescapeDataString(uri.Segments.Last()));
                string result;
                try
                {
                    byte[] data;
                    using (var client = new WebClient())
                    {
                        data = client.DownloadData(uri);
                    }
                    File.WriteAllBytes(copyPath, data);
                    // Stamping the write time records when this fetch succeeded. A failed fetch
                    // leaves the earlier stamp, and that stamp is what the state reports.
                    File.SetLastWriteTimeUtc(copyPath, DateTime.UtcNow);
                    result = "OK";
                }
                catch (Exception ex)
                {
                    // Any failure to fetch or store falls back on the copy from an earlier fetch.
                    if (!File.Exists(copyPath))
                    {
                        throw new WebException(string.Format(
                            "The schema {0} could not be fetched and there is no local copy of it: {1}", uri, ex.Message), ex);
                    }
                    result = ex.Message;
                }
                states.Add(new SchemaState(uri, File.GetLastWriteTime(copyPath), File.GetLastWriteTimeUtc(copyPath), result));
                // A null target namespace lets the set take the namespace from the schema file
                // itself.
                schemaSet.Add(null, copyPath);
            }
            schemaSet.Compile();
            _schemaStates = states;
            _schemaSet = schemaSet;
        }
    }
}
