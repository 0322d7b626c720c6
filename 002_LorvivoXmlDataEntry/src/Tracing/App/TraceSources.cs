/*
 * Holds the application's trace source name as a constant.
 */
namespace Lorvivo.XmlDataEntry.Tracing.App
{
	public static class TraceSources
	{
		public const string ApplicationSource = "Application";
	}
}
