namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// Ok and Unknown are one value: an item with no known fault.
    /// </summary>
    public enum ItemValidity
    {
        Unknown = 0,
        Ok = Unknown,
        Invalid = 1,
        Warning = 2
    }
}
