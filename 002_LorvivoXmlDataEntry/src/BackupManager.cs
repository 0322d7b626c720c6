/*
 * Keeps timestamped copies of saved files in a per-user folder and thins them out by age. The
 * constructor turns a sorted preservation policy into consecutive age ranges (Buckets). BackupFile
 * copies the file under a GUID-suffixed name and then purges. Purge sorts every earlier backup of
 * the same file name into the first bucket whose range covers its age. Each bucket then deletes
 * its oldest files until no more than its lower bound's Max remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.ExtensionMethods;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Tracing.App;

namespace Lorvivo.XmlDataEntry
{
    public class BackupManager
    {
        /// <summary>
        /// One policy step: a minimum backup age, and how many backups may be kept from that age
        /// until the next step.
        /// </summary>
        private class PreservationItem
        {
            public PreservationItem( TimeSpan age, int max )
            {
                _age = age;
                _max = max;
            }

            private TimeSpan _age;

            private int _max;

            public TimeSpan Age
            {
                get { return _age; }
            }

            public int Max
            {
                get { return _max; }
            }
        }

        /// <summary>
        /// Covers the half-open age range [lower.Age, upper.Age) and enforces lower.Max on the
        /// files in it. Bucket does not override Equals, so it acts as a dictionary key by
        /// reference.
        /// </summary>
        private class Bucket
        {
            private readonly PreservationItem _lower;

            private readonly PreservationItem _upper;

            private readonly System.Diagnostics.TraceSource _trace;

            public Bucket( PreservationItem lower, PreservationItem upper )
            {
                _trace = TypeManager.Instance.SafeInvoke<ITraceService, System.Diagnostics.TraceSource>( s => s[ TraceSources.ApplicationSource ] );
                _lower = lower;
                _upper = upper;
            }

            public bool Encompasses( FileInfo info )
            {
                // Age is measured from the file's last write time. File.Copy keeps the source's
                // write time, so a backup's age counts from when the original was last written.
                var diff = DateTime.UtcNow - info.LastWriteTimeUtc;
                if ( diff >= _lower.Age &&
                     diff < _upper.Age )
                {
                    return true;
                }
                return false;
            }

            public void Purge( List< FileInfo > infos )
            {
                var cnt = infos.Count;

                // Example: with Max 1 and three files, the list is sorted oldest first, and the
                // loop deletes indices 0 and 1, leaving the newest.
                if ( cnt > _lower.Max )
                {
                    infos.Sort( ( a, b ) => a.LastWriteTimeUtc.CompareTo( b.LastWriteTimeUtc ) );

                    var idx = 0;
                    while ( cnt > _lower.Max )
                    {
                        try
                        {
                            var info = infos[ idx ];

                            _trace.SafeInvoke( s => s.TraceEvent( System.Diagnostics.TraceEventType.Information, 0, "Purging backup file: {0}; age={1}", info.FullName, DateTime.UtcNow - info.LastWriteTimeUtc ) );

                            File.Delete( info.FullName );
                        }
                        catch
                        { } // swallow

                        idx++;
                        cnt--;
                    }
                }
            }
        }

        /// <summary>
        /// The single entry keeps at most one backup that is 10 minutes old or older.
        /// </summary>
        private static readonly PreservationItem[] _policy =
        {
            new PreservationItem( new TimeSpan( 000, 000, 010, 000 ), 1 ),
        };

        private readonly List< Bucket > _buckets;

        /// <summary>
        /// With the policy above, the steps become [0 s, max int.MaxValue], [10 min, max 1] and
        /// [TimeSpan.MaxValue, max 0]. That gives two buckets: under 10 minutes, where nothing is
        /// purged, and 10 minutes or older, where only the newest is kept.
        /// </summary>
        public BackupManager()
        {
            // Start with the default policy

            var policy = new List< PreservationItem >( _policy );

            // Sort the list with the youngest item first

            policy.Sort( ( a, b ) => a.Age.CompareTo( b.Age ) );

            // Create the backup management policy

            _buckets = new List< Bucket >();

            if ( policy.Count == 0 )
            {
                policy.Add( new PreservationItem( new TimeSpan( 000, 000, 000, 000 ), int.MaxValue ) );
                policy.Add( new PreservationItem( new TimeSpan( 001, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 002, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 003, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 004, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 005, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 006, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 007, 000, 000, 000 ), 1 ) );
                policy.Add( new PreservationItem( new TimeSpan( 028, 000, 000, 000 ), 1 ) ); // ~ 1 month
                policy.Add( new PreservationItem( new TimeSpan( 182, 000, 000, 000 ), 1 ) ); // ~ 6 months
                policy.Add( new PreservationItem( new TimeSpan( 365, 000, 000, 000 ), 1 ) );
            }
            else
            {
                // Add the first item if not already there

                if ( Math.Abs( policy.First().Age.TotalSeconds ) > 0.00001 )
                {
                    // A zero-age step with no limit makes the youngest bucket start at age zero,
                    // so recent backups always fall in a range.
                    policy.Insert( 0, new PreservationItem( new TimeSpan( 000, 000, 000, 000 ), int.MaxValue ) );
                }

                // Add the last item if not already there

                if ( policy.Last().Age != TimeSpan.MaxValue )
                {
                    // The MaxValue end step closes the last range; its Max of 0 is never used,
                    // because only a bucket's lower step limits files.
                    policy.Add( new PreservationItem( TimeSpan.MaxValue, 0 ) );
                }
            }

            // Convert this into buckets

            for ( var i = 0; i < policy.Count - 1; i++ )
            {
                var p0 = policy[ i ];
                var p1 = policy[ i + 1 ];

                _buckets.Add( new Bucket( p0, p1 ) );
            }
        }

        public void BackupFile( string filePath )
        {
            // Buid the name of the backup file

            var filename = Path.GetFileNameWithoutExtension( filePath );
            var extension = Path.GetExtension( filePath );

            // For "report.xml", the name is "report-<guid>.xml.bak". The new GUID keeps names
            // unique, so File.Copy never meets an existing target.
            var bakname = Path.Combine( BackupFolder, string.Format( "{0}-{1}{2}.bak", filename, Guid.NewGuid(), extension ) );

            // When the target does not exist yet (a first save), there is nothing to copy, but old
            // backups of that name are still purged.
            if ( File.Exists( filePath ) )
            {
                File.Copy( filePath, bakname );
            }

            // Purge old files

            Purge( filename, extension );
        }

        public string BackupFolder
        {
            // Resolved on every read, and the folder is created if it is missing.
            get
            {
                var folderPath = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );
                folderPath = Path.Combine( folderPath, "LORVIVO", "Data Entry" );

                if ( !Directory.Exists( folderPath ) )
                {
                    Directory.CreateDirectory( folderPath );
                }

                return folderPath;
            }
        }

        private void Purge( string filename, string extension )
        {
            // The extension includes its dot, so the leading backslash escapes it. The 36
            // characters match a GUID in its default dashed form. The name is matched whole, so
            // "ba.xml" backups are not taken for "a.xml" ones.
            var regex = new Regex( "^" + Regex.Escape( filename ) + @"-[0-9a-f\-]{36,36}\" + extension + @"\.bak$" );

            // Lists are created only for buckets that receive a file, so empty buckets are never
            // purged.
            var filebuckets = new Dictionary< Bucket, List< FileInfo > >();

            // Bucket possible files

            foreach ( var file in Directory.GetFiles( BackupFolder ) )
            {
                if ( regex.IsMatch( Path.GetFileName( file ) ) )
                {
                    var info = new FileInfo( file );

                    // Find a bucket

                    foreach ( var bucket in _buckets )
                    {
                        if ( bucket.Encompasses( info ) )
                        {
                            List< FileInfo > inf;

                            if ( !filebuckets.TryGetValue( bucket, out inf ) )
                            {
                                inf = new List< FileInfo >();
                                filebuckets.Add( bucket, inf );
                            }

                            inf.Add( info );
                            // The buckets are ordered and do not overlap, so the first match is
                            // the only match.
                            break;
                        }
                    }
                }
            }

            // Purge

            foreach ( var v in filebuckets )
            {
                v.Key.Purge( v.Value );
            }
        }
    }
}
