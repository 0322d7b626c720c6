using System;

namespace Lorvivo.XmlDataEntry.Schema
{
    /// <summary>
    /// How the last check of one schema went.
    /// </summary>
    public class SchemaState
    {
        private readonly Uri _schemaUri;
        private readonly DateTime _lastUpdate;
        private readonly DateTime _lastSuccessfulConnection;
        private readonly string _lastConnectionResult;

        public SchemaState(Uri schemaUri, DateTime lastUpdate, DateTime lastSuccessfulConnection, string lastConnectionResult)
        {
            _schemaUri = schemaUri;
            _lastUpdate = lastUpdate;
            _lastSuccessfulConnection = lastSuccessfulConnection;
            _lastConnectionResult = lastConnectionResult;
        }

        public Uri SchemaUri
        {
            get { return _schemaUri; }
        }

        /// <summary>
        /// Local time the local copy was last written.
        /// </summary>
        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
        }

        /// <summary>
        /// UTC time of the last fetch that succeeded.
        /// </summary>
        public DateTime LastSuccessfulConnection
        {
            get { return _lastSuccessfulConnection; }
        }

        /// <summary>
        /// "OK", or the message of the failure.
        /// </summary>
        public string LastConnectionResult
        {
            get { return _lastConnectionResult; }
        }
    }
}
