using System;
using System.Collections.Generic;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.Schema
{
    /// <summary>
    /// Fetches the record's schemas, keeps local copies to fall back on, and compiles them.
    /// </summary>
    public interface ISchemaManager
    {
        /// <summary>
        /// The record code; the local copies are kept per record code.
        /// </summary>
        string RecordCode { get; set; }

        IList<Uri> UpdateUris { get; set; }

        /// <summary>
        /// Fetches every update URI (falling back on its local copy), records a state for each and
        /// compiles the copies into SchemaSet. Throws when a schema has neither.
        /// </summary>
        void CheckForUpdates();

        XmlSchemaSet SchemaSet { get; }

        IList<SchemaState> SchemaStates { get; }

        /// <summary>
        /// UTC; the oldest of the states' last successful connections, DateTime.MinValue when none.
        /// </summary>
        DateTime LastSuccessfulConnection { get; }
    }
}
