/*
 * Builds the plugin's windows in code, shows them and drives them through their named controls,
 * then checks the effect on RTTManagerSettings. Find looks a control up anywhere in a form's
 * control tree. TypeRow adds rows straight to the DataTable behind a grid. MenuAdder captures the
 * menu text and click handler that RTTManagerInit registers, so the tests can invoke that handler
 * directly. Each test starts from a new settings folder, and the accounts and time zone tests open
 * a second window to see what was saved.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WealthLab;
using Xunit;

namespace MileVio.RTTManager.Tests
{
    /// <summary>
    /// The windows built by their own constructors and used through their controls.
    /// </summary>
    public class WindowTests
    {
        /// <summary>
        /// The search covers nested controls, and Single fails the test unless exactly one control
        /// has the name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Adds a row to the table that the grid edits in place, as typing into its new row does.
        /// </summary>
        private static void TypeRow(Form form, string gridName, params object[] values)
        {
            ((DataView)((BindingSource)Find<DataGridView>(form, gridName).DataSource).List).Table.Rows.Add(values);
        }

        [Fact]
        public void MenuEntryOpensOneManagerWindowInsideTheMainWindow()
        {
            TestData.NewFolder();
            MenuAdder adder = new MenuAdder();
            // The adder records the text and click handler it is given, so the click can be
            // invoked without a real menu.
            new RTTManagerInit().AddMenuItems(adder);
            Assert.Equal(RTTResources.MenuItemName, adder.Text);

            // A form with the main window's name that can host MDI children, for the click handler
            // to open the manager inside.
            using (Form mainForm = new Form { Name = RTTResources.MainFormName, IsMdiContainer = true })
            {
                mainForm.Show();
                adder.Click(null, EventArgs.Empty);
                Form first = Assert.Single(mainForm.MdiChildren);
                Assert.IsType<RTTManagerForm>(first);

                // A second click while the manager is open adds no new child; the same window
                // stays.
                adder.Click(null, EventArgs.Empty);
                Assert.Same(first, Assert.Single(mainForm.MdiChildren));

                // After the window is closed, a click opens a new instance.
                first.Close();
                adder.Click(null, EventArgs.Empty);
                Assert.NotSame(first, Assert.Single(mainForm.MdiChildren));
            }
        }

        [Fact]
        public void ManagerWindowListsProductsAndShowsTheChosenSettings()
        {
            TestData.NewFolder();
            using (RTTManagerForm form = new RTTManagerForm())
            {
                form.Show();
                ListBox products = Find<ListBox>(form, "productsList");
                // The first product is selected on opening, and the settings area holds exactly
                // one RTTSettingsPanel for it.
                Assert.Equal("Paper Broker 1.0", products.SelectedItem);
                Assert.IsAssignableFrom<RTTSettingsPanel>(Assert.Single(Find<Panel>(form, "settingsArea").Controls.Cast<Control>()));
            }
        }

        [Fact]
        public void AccountsAreAppliedToTheFileAndRestoreDropsEdits()
        {
            TestData.NewFolder();
            RTTManagerAccounts accounts = new RTTManagerAccounts();
            accounts.Show();
            // The row is account PA1 with 10000 cash and a margin factor of 3; after Apply its
            // buying power reads 10000 × 3 = 30000.
            TypeRow(accounts, "accountsGrid", "PA1", 10000.0, 3);
            Find<Button>(accounts, "applyButton").PerformClick();
            Assert.Equal(30000, Assert.Single(RTTManagerSettings.GetAccounts()).BuyingPower);

            accounts = new RTTManagerAccounts();
            accounts.Show();
            TypeRow(accounts, "accountsGrid", "PA2", 50.0, 1);
            // Restore throws away the unapplied PA2 row, so the next window shows only PA1.
            Find<Button>(accounts, "restoreToDefaultButton").PerformClick();

            accounts = new RTTManagerAccounts();
            accounts.Show();
            Assert.Equal("PA1", Find<DataGridView>(accounts, "accountsGrid").Rows[0].Cells[0].Value);
            // The stored table also still holds just the one account.
            Assert.Single(RTTManagerSettings.GetAccountsDataTable().Rows);
            accounts.Close();
        }

        [Fact]
        public void TimeZonesOfferTheMachineZonesAndAreApplied()
        {
            TestData.NewFolder();
            RTTTimeZones timeZones = new RTTTimeZones();
            timeZones.Show();
            // Column 1 is the zone picker, which offers one entry for each time zone installed on
            // the machine.
            DataGridViewComboBoxColumn zoneColumn = (DataGridViewComboBoxColumn)Find<DataGridView>(timeZones, "timeZonesGrid").Columns[1];
            Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Count, ((BindingSource)zoneColumn.DataSource).Count);
            TypeRow(timeZones, "timeZonesGrid", "NYSE", "America/New_York");
            Find<Button>(timeZones, "applyButton").PerformClick();

            timeZones = new RTTTimeZones();
            timeZones.Show();
            // The reopened window loads the applied row from the settings.
            Assert.Equal("NYSE", Find<DataGridView>(timeZones, "timeZonesGrid").Rows[0].Cells[0].Value);
            Assert.Equal("America/New_York", RTTManagerSettings.GetTimeZone("NYSE"));
            timeZones.Close();
        }

        /// <summary>
        /// Keeps only the most recent item added; each call overwrites both fields.
        /// </summary>
        private class MenuAdder : IMenuItemAdder
        {
            public string Text;
            public ClickMenuItem Click;

            public void AddMenuItem(string text, string description, string name, ClickMenuItem click, Image image)
            {
                this.Text = text;
                this.Click = click;
            }
        }
    }
}
