namespace Lorvivo.XmlDataEntry.Framework.Services
{
    /// <summary>
    /// Shows a pending status per sender until that sender takes it back.
    /// </summary>
    public interface IStatusNotifyService
    {
        void Bump(object sender, string status);
        void UnBump(object sender);
    }
}
