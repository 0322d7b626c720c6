using System;

namespace Lorvivo.XmlDataEntry.ExtensionMethods
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Calls the action on the target, or does nothing when the target is null.
        /// </summary>
        public static void SafeInvoke<T>(this T target, Action<T> action) where T : class
        {
            if (target != null)
            {
                action(target);
            }
        }
    }
}
