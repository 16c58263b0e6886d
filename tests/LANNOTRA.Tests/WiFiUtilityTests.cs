/*
 * Builds WiFi_Utility.Form1 without showing it and checks that its one ToolBar has buttons tagged
 * network, startsearch and stopsearch in that order, and that its one ListView has 10 columns.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LANNOTRA.Tests
{
    public class WiFiUtilityTests
    {
        [Fact]
        public void WindowHasToolbarAndModuleColumns()
        {
            using (Form form = new WiFi_Utility.Form1())
            {
                ToolBar bar = form.Controls.OfType<ToolBar>().Single();
                Assert.Equal(new object[] { "network", "startsearch", "stopsearch" }, bar.Buttons.Cast<ToolBarButton>().Select(b => b.Tag).ToArray());
                Assert.Equal(10, form.Controls.OfType<ListView>().Single().Columns.Count);
            }
        }
    }
}
