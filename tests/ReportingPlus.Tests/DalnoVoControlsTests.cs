/*
 * Checks tab handling in two controls: closing the active tab of a TabPageControl moves activation
 * to the first tab left, and a handler that sets Cancel on OnClosingTab makes CloseTab return
 * false and keep the tab. A multi-select TabBarControl adds to its selection when Select is given
 * true, but replaces the selection on a plain Select.
 */
using System.Windows.Forms;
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

        [Fact]
        public void MultiSelectTabBarExtendsOnMultiSelectAndReplacesOnPlainSelect()
        {
            TabBarControl bar = new TabBarControl { MultiSelect = true };
            TabBarItem a = new TabBarItem(new Panel(), "a"), b = new TabBarItem(new Panel(), "b"), c = new TabBarItem(new Panel(), "c");
            bar.Add(a);
            bar.Add(b);
            bar.Add(c);

            bar.Select(a);
            // Passing true extends the selection to a then b; the plain Select(c) below drops both
            // of them.
            bar.Select(b, true);
            Assert.Equal(new[] { a, b }, bar.SelectedItems);

            bar.Select(c);
            Assert.Equal(new[] { c }, bar.SelectedItems);
        }
    }
}
