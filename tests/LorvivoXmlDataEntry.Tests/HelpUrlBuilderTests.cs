/*
 * Fetches the sample schema into a throwaway record folder and registers the manager on the shared
 * TypeManager. Then checks the help URL built for the whole record, a group and a field.
 */
using System;
using System.IO;
using System.Linq;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Help;
using Lorvivo.XmlDataEntry.Schema;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    public class HelpUrlBuilderTests
    {
        [Fact]
        public void BuildsDatasetGroupAndFieldUrlsFromTheSchemaAnnotation()
        {
            // A random record code gives a folder of its own, which finally removes.
            var manager = new SchemaManager { RecordCode = Guid.NewGuid().ToString("N"), UpdateUris = new[] { new Uri(SampleRecord.SchemaPath) } };
            try
            {
                manager.CheckForUpdates();
                TypeManager.Instance.RegisterProvider(typeof(ISchemaManager), manager);
                var builder = new HelpUrlBuilder("https://help.example", "{0}/{1}/{2}/{3}");
                var site = UserDocument.CreateUserDocument(SampleRecord.BuildTemplate()).Items.First(i => i.Name == "Site");

                // With no item the path part is empty, leaving a trailing slash. A group adds its
                // name, and a field adds its group and its own name.
                Assert.Equal("https://help.example/SITEINSP/1.2/", builder.BuildHelpUrl(null));
                Assert.Equal("https://help.example/SITEINSP/1.2/Site", builder.BuildHelpUrl(site));
                Assert.Equal("https://help.example/SITEINSP/1.2/Site/SiteName", builder.BuildHelpUrl(site.Items.First(i => i.Name == "SiteName")));
            }
            finally
            {
                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "LORVIVO", "Data Entry", "Schemas", manager.RecordCode), true);
            }
        }
    }
}
