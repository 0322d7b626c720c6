using System;

namespace Lorvivo.XmlDataEntry.Framework.Exceptions
{
    /// <summary>
    /// A condition the developer had not anticipated.
    /// </summary>
    public class UnexpectedException : Exception
    {
        public UnexpectedException() : base("An unexpected condition occurred.")
        {
        }
    }
}
