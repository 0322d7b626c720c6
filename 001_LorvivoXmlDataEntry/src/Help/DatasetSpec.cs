/*
 * Holds a dataset specification code and version number as two strings.
 */
namespace Lorvivo.XmlDataEntry.Help
{
    class DatasetSpec
    {
        public string DatasetSpecCode { get; set; }
        public string VersionNumber { get; set; }
    }
}
