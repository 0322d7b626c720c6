using System;

namespace Lorvivo.XmlDataEntry.Framework.Exceptions
{
    /// <summary>
    /// A condition outside of the program's abilities.
    /// </summary>
    public class CoverageException : Exception
    {
    }
}
