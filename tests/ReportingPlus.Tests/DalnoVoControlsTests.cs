using DalnoVo.Controls;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DalnoVoControlsTests
    {
        [Fact]
        public void ClosingTheActiveTabActivatesTheFirstRemaining()
        {
            TabPageControl control = new TabPageControl();
            TabPageItem first = new TabPageItem("first"), second = new TabPageItem("second");
            control.Tabs.Add(first);
            control.Tabs.Add(second);
            control.ActiveTab = second;

            Assert.True(control.CloseTab(second, true));

            Assert.Same(first, control.ActiveTab);
            Assert.Equal(new[] { first }, control.Tabs);
        }

        [Fact]
        public void CancelledCloseKeepsTheTab()
        {
            TabPageControl control = new TabPageControl();
            TabPageItem tab = new TabPageItem("tab");
            control.Tabs.Add(tab);
            control.OnClosingTab += e => e.Cancel = true;

            Assert.False(control.CloseTab(tab, true));
            Assert.Contains(tab, control.Tabs);
        }
    }
}
