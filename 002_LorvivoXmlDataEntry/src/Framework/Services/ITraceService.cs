using System.Diagnostics;

namespace Lorvivo.XmlDataEntry.Framework.Services
{
    /// <summary>
    /// Gives the program's trace sources by name.
    /// </summary>
    public interface ITraceService
    {
        TraceSource this[string name] { get; }
    }
}
