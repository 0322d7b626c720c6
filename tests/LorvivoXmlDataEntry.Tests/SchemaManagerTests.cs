/*
 * Checks that fetching a schema from an update URI writes a local copy under the per-user
 * application data folder, compiles the schema set and records the connection result, and that a
 * failed fetch falls back on that copy or throws. xUnit builds a fresh instance for each test, so
 * the constructor and Dispose bracket every test. The constructor copies the sample schema into a
 * unique temporary source folder and points the manager's update URIs at it. Dispose deletes that
 * folder and the record's copy folder, so runs never see each other's copies.
 */
using System;
using System.IO;
using Lorvivo.XmlDataEntry.Schema;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    /// <summary>
    /// Each test fetches from its own source folder into its own record's copy folder.
    /// </summary>
    public class SchemaManagerTests : IDisposable
    {
        /// <summary>
        /// A random record code gives each test its own copy folder, because CopyPath is built from
        /// it.
        /// </summary>
        private readonly string _recordCode = Guid.NewGuid().ToString("N");
        private readonly string _sourceFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _sourcePath;
        private readonly SchemaManager _manager = new SchemaManager();

        public SchemaManagerTests()
        {
            Directory.CreateDirectory(_sourceFolder);
            _sourcePath = Path.Combine(_sourceFolder, "SiteInspection.xsd");
            File.Copy(SampleRecord.SchemaPath, _sourcePath);
            _manager.RecordCode = _recordCode;
            // A file URI. Deleting the file at _sourcePath later is enough to make the next fetch
            // fail.
            _manager.UpdateUris = new[] { new Uri(_sourcePath) };
        }

        private string CopyPath
        {
            get
            {
                // Rebuilds the path where the tests expect the manager to put its copy. If the
                // manager's folder layout changes, both the assertions and the cleanup in Dispose
                // must change with it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "LORVIVO", "Data Entry", "Schemas", _recordCode, "SiteInspection.xsd");
            }
        }

        public void Dispose()
        {
            Directory.Delete(_sourceFolder, true);
            // A test whose fetch never succeeded leaves no copy folder, and Directory.Delete would
            // throw on a missing directory.
            if (Directory.Exists(Path.GetDirectoryName(CopyPath)))
            {
                Directory.Delete(Path.GetDirectoryName(CopyPath), true);
            }
        }

        [Fact]
        public void FetchWritesTheLocalCopyAndCompiles()
        {
            _manager.CheckForUpdates();

            Assert.True(File.Exists(CopyPath));
            Assert.Equal("OK", _manager.SchemaStates[0].LastConnectionResult);
            Assert.True(_manager.SchemaSet.IsCompiled);
            // The time must fall in the last minute, measured in UTC.
            Assert.InRange(_manager.LastSuccessfulConnection, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        }

        [Fact]
        public void FailedFetchFallsBackOnTheCopyAndItsFileTime()
        {
            _manager.CheckForUpdates();
            File.Delete(_sourcePath);
            var lastGood = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // After a failed fetch, LastSuccessfulConnection is expected to come from the copy's
            // write time, so pinning a known time makes that visible.
            File.SetLastWriteTimeUtc(CopyPath, lastGood);

            _manager.CheckForUpdates();

            Assert.NotEqual("OK", _manager.SchemaStates[0].LastConnectionResult);
            Assert.Equal(lastGood, _manager.LastSuccessfulConnection);
            Assert.True(_manager.SchemaSet.IsCompiled);
        }

        [Fact]
        public void FailedFetchWithNoCopyThrowsNamingTheUri()
        {
            File.Delete(_sourcePath);

            // ThrowsAny accepts any exception type, because only the message is checked.
            var error = Assert.ThrowsAny<Exception>(() => _manager.CheckForUpdates());

            Assert.Contains(new Uri(_sourcePath).ToString(), error.Message);
        }
    }
}
