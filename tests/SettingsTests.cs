/*
 * Checks that RTTManagerSettings keeps parameters, accounts and time zones across a reload from
 * its settings file. Each test first calls TestData.NewFolder, which points the shared static
 * settings at a new temporary folder and loads them from there, so every test starts from the file
 * that LoadConfig creates. Some tests also edit that file directly to see how loading and saving
 * cope with content that can't be parsed.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using WealthLab;
using Xunit;

namespace MileVio.RTTManager.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ParametersAreSavedAndReadBackWithTheDefaultWhenAbsent()
        {
            TestData.NewFolder();
            RTTManagerSettings.SetParameter("Host", "localhost");
            RTTManagerSettings.SetParameter("Ratio", 1.5);
            RTTManagerSettings.SetParameter("Live", true);
            // The second value for Live replaces the first; the read below must return false.
            RTTManagerSettings.SetParameter("Live", false);

            // Reading only after a reload checks that the values came back from the file.
            RTTManagerSettings.LoadConfig();

            Assert.Equal("localhost", RTTManagerSettings.GetParameter("Host", "none"));
            Assert.Equal(1.5, RTTManagerSettings.GetParameter("Ratio", 0.0));
            // The default passed here is true, so getting false shows that the stored value wins
            // over the default.
            Assert.False(RTTManagerSettings.GetParameter("Live", true));
            // A key that was never set returns the caller's default, for strings and doubles
            // alike.
            Assert.Equal("none", RTTManagerSettings.GetParameter("Missing", "none"));
            Assert.Equal(7.0, RTTManagerSettings.GetParameter("Missing", 7.0));
        }

        [Fact]
        public void LoadConfigCreatesAMissingFileAndKeepsTheSettingsOnAMalformedOne()
        {
            string folder = TestData.NewFolder();
            // NewFolder already ran LoadConfig, so the file exists here even though nothing was
            // set.
            XElement root = XDocument.Load(TestData.SettingsFile(folder)).Root;
            Assert.Equal(RTTResources.DataFileRootName, root.Name.LocalName);
            Assert.NotNull(root.Element(RTTResources.DataFileAccounts));

            RTTManagerSettings.SetParameter("Kept", "yes");
            // The unclosed elements make this unparsable XML; loading it must not throw or drop
            // the in-memory value set just before.
            File.WriteAllText(TestData.SettingsFile(folder), "<RTTManager><Parameters>");
            RTTManagerSettings.LoadConfig();

            Assert.Equal("yes", RTTManagerSettings.GetParameter("Kept", "no"));
        }

        [Fact]
        public void AccountsFromTheTableGetBuyingPowerAndKeepStoredPositions()
        {
            TestData.NewFolder();
            RTTAccount stored = new RTTAccount { AccountNumber = "A1", AvailableCash = 100, MarginFactor = 1 };
            stored.Positions.Add(new AccountPosition { Symbol = "MSFT", Quantity = 10, EntryPrice = 5 });
            // Saving from a list stores A1 together with its MSFT position.
            RTTManagerSettings.ModifyAccounts(new List<Account> { stored });

            DataTable table = RTTManagerSettings.GetAccountsDataTable();
            Assert.Equal("A1", table.Rows[0][RTTResources.DataTableAccounts_ColumnAccountNumberName]);
            table.Rows[0][RTTResources.DataTableAccounts_ColumnAvailableCashName] = 10000.0;
            table.Rows[0][RTTResources.DataTableAccounts_ColumnMarginFactorName] = 2;
            // The row values are account number, available cash and margin factor, in column
            // order.
            table.Rows.Add("B2", 500.0, 4);
            RTTManagerSettings.ModifyAccounts(table);
            RTTManagerSettings.LoadConfig();

            List<Account> accounts = RTTManagerSettings.GetAccounts();
            Assert.Equal(2, accounts.Count);
            // Buying power is cash times margin factor: 10000 × 2 = 20000 for A1, and 500 × 4 =
            // 2000 for B2.
            Assert.Equal(20000, accounts[0].BuyingPower);
            Assert.Equal(2, ((RTTAccount)accounts[0]).MarginFactor);
            // The table rows carry no positions, yet A1 keeps the one saved from the list.
            Assert.Equal("MSFT", Assert.Single(accounts[0].Positions).Symbol);
            Assert.Equal(2000, accounts[1].BuyingPower);
            Assert.Empty(accounts[1].Positions);

            // A stored section that can't be read is not written over, so its positions stay.
            string file = TestData.SettingsFile(RTTManagerSettings.DataPath);
            // Only B2 was saved with a margin factor of 4, so this edit reaches its entry alone.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<MarginFactor>4<", "<MarginFactor>4.5<"));
            RTTManagerSettings.LoadConfig();
            // Saving the table then fails, and the check below shows that A1's position is still
            // in the file.
            Assert.ThrowsAny<System.Exception>(() => RTTManagerSettings.ModifyAccounts(table));
            Assert.Contains("<Symbol>MSFT</Symbol>", File.ReadAllText(file));
        }

        [Fact]
        public void TimeZonesAreReplacedAndLookedUpByMarket()
        {
            TestData.NewFolder();
            // In a new folder this table has no rows, so the count of two below shows that exactly
            // the added rows were stored.
            DataTable table = RTTManagerSettings.GetTimeZones();
            table.Rows.Add("NYSE", "America/New_York");
            table.Rows.Add("LSE", "Europe/London");
            RTTManagerSettings.ModifyTimeZone(table);
            RTTManagerSettings.LoadConfig();

            Assert.Equal(2, RTTManagerSettings.GetTimeZones().Rows.Count);
            Assert.Equal("Europe/London", RTTManagerSettings.GetTimeZone("LSE"));
            // An unknown market returns RTTResources.NoneString instead of failing.
            Assert.Equal(RTTResources.NoneString, RTTManagerSettings.GetTimeZone("TSE"));
        }
    }
}
