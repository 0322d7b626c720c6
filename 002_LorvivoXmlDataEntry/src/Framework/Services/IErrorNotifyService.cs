using System;

namespace Lorvivo.XmlDataEntry.Framework.Services
{
    /// <summary>
    /// Shows a failure to the user.
    /// </summary>
    public interface IErrorNotifyService
    {
        void NotifyError(Exception error);
    }
}
