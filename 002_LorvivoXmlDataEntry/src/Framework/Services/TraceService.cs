using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Lorvivo.XmlDataEntry.Framework.Services
{
    /// <summary>
    /// Trace sources that all write to Log.txt in the program's data folder, which this service
    /// creates when it is missing (Purge expects it). Disposing closes the log.
    /// </summary>
    public class TraceService : ITraceService, IDisposable
    {
        private readonly Dictionary<string, TraceSource> _sources = new Dictionary<string, TraceSource>();
        private readonly TextWriterTraceListener _listener;

        public TraceService()
        {
            var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LORVIVO", "Data Entry");
            Directory.CreateDirectory(folderPath);
            // Each event reaches the file at once, so the log holds what happened before a crash;
            // another running copy of the program may write to the same log.
            var stream = new FileStream(Path.Combine(folderPath, "Log.txt"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            _listener = new TextWriterTraceListener(new StreamWriter(stream) { AutoFlush = true });
        }

        public TraceSource this[string name]
        {
            get
            {
                lock (_sources)
                {
                    TraceSource source;
                    if (!_sources.TryGetValue(name, out source))
                    {
                        source = new TraceSource(name, SourceLevels.All);
                        source.Listeners.Add(_listener);
                        _sources[name] = source;
                    }
                    return source;
                }
            }
        }

        public void Dispose()
        {
            _listener.Flush();
            _listener.Close();
        }
    }
}
