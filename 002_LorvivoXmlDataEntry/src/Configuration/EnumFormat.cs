namespace Lorvivo.XmlDataEntry.Configuration
{
    /// <summary>
    /// How a code-list entry is shown: as its label, its code, or both.
    /// </summary>
    public enum EnumFormat
    {
        Default,
        ValueOnly,
        LabelOnly,
        CodeDashLabel
    }
}
