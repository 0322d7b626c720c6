/*
 * Checks that TypeManager hands out services only once they are registered. Also checks that
 * ActionManager keeps bound menu items and buttons in step with an action's Enabled until the
 * manager is disposed.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Actions;
using Lorvivo.XmlDataEntry.Framework.Actions;
using Lorvivo.XmlDataEntry.Framework.Services;
using Xunit;

namespace Lorvivo.XmlDataEntry.Tests
{
    public class FrameworkServicesTests
    {
        [Fact]
        public void UnregisteredServiceIsNullAndSkipped_TypeRegisteredServiceIsOneInstance()
        {
            var types = new TypeManager();
            var called = false;

            // An unregistered service is null, and SafeInvoke then skips the delegate; the form
            // that returns a value returns null.
            Assert.Null(types.GetService(typeof(ITraceService)));
            types.SafeInvoke<ITraceService>(s => called = true);
            Assert.Null(types.SafeInvoke<ITraceService, TraceSource>(s => s["Application"]));
            Assert.False(called);

            types.RegisterProvider(typeof(IActionManager), typeof(ActionManager));
            Assert.IsType<ActionManager>(types.GetService(typeof(IActionManager)));
            // Registering by type creates one instance that every later lookup returns.
            Assert.Same(types.GetService(typeof(IActionManager)), types.GetService(typeof(IActionManager)));
        }

        [Fact]
        public void BoundControlsFollowTheActionUntilTheManagerIsDisposed()
        {
            var manager = new ActionManager();
            var action = new SubmitFileHelpAction();
            var item = new ToolStripMenuItem();
            var button = new ToolStripButton();
            manager.RegisterControls(new object[] { item, button }, action);

            action.Enabled = false;
            Assert.False(item.Enabled);
            Assert.False(button.Enabled);

            // After Dispose, enabling the action no longer reaches the controls, which keep their
            // last state.
            manager.Dispose();
            action.Enabled = true;
            Assert.False(item.Enabled);
            Assert.False(button.Enabled);
        }
    }
}
