using Lorvivo.XmlDataEntry.TemplateModel;

namespace Lorvivo.XmlDataEntry.RecordModel
{
    /// <summary>
    /// The record being entered: its code from the config and its name from the schema's root.
    /// </summary>
    public class Record
    {
        private readonly string _id;
        private readonly string _name;

        public Record(TemplateModelDocument template, string code)
        {
            _id = code;
            _name = template.Root.DisplayName;
        }

        public string Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
