using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// Reaching into a window as the tests drive it: its controls by name, its private fields, a tab.
    /// </summary>
    static class WindowDriver
    {
        public static T Find<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true).First();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static Control ShowTab(Form w, string page)
        {
            TabPage tb = Find<TabPage>(w, page);
            ((TabControl)tb.Parent).SelectedTab = tb;
            return tb;
        }
    }
}
