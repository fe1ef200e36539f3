/*
 * Starts the universal provider as the platform would, with one paper account PA1 in the settings,
 * and checks what reaches the platform through a recording broker host: routes, balances,
 * positions, order statuses and the figures the paper connector saves. The account XX9, which no
 * connector holds, shows how orders and queries that reach no connector are treated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PaperBroker;
using WealthLab;
using WealthLab.Backtest;
using Xunit;

namespace MileVio.RTTManager.Tests
{
    /// <summary>
    /// The provider as the platform starts it, routing to the paper connector built beside the
    /// test exe.
    /// </summary>
    public class BrokerProviderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty host; a
        /// test that calls Start twice shares the host and the authentication provider between both
        /// providers.
        /// </summary>
        private readonly RecordingHost host = new RecordingHost();
        private readonly AuthenticationProvider authProvider = new AuthenticationProvider();

        private ZUniversalRTTBrokerProvider Start(bool enabled)
        {
            this.authProvider.DataHost.BaseDataFolder = TestData.NewFolder();
            // Written before Initialize, since the connector's Enable and its accounts are read
            // from these settings.
            RTTManagerSettings.SetParameter(PaperBrokerProvider.EnableParameter, enabled);
            DataTable table = RTTManagerSettings.GetAccountsDataTable();
            // The last value acts as the margin factor: the tests later expect buying power of
            // twice the cash.
            table.Rows.Add("PA1", 10000.0, 2);
            RTTManagerSettings.ModifyAccounts(table);

            ZUniversalRTTBrokerProvider provider = new ZUniversalRTTBrokerProvider();
            provider.Initialize(this.host, this.authProvider);
            return provider;
        }

        private static Order NewOrder(string id, string account, string action, double shares, double price)
        {
            // Limit, because the paper connector refuses stop orders; one symbol for all orders,
            // so buys and sells land on one position.
            return new Order { OrderID = id, Account = account, Symbol = "MSFT", Action = action, Shares = shares, Price = price, OrderType = OrderType.Limit };
        }

        [Fact]
        public void InitializeLoadsOnlyEnabledConnectors()
        {
            Assert.Equal(new[] { "Paper" }, this.Start(true).Routes);
            Assert.True(this.authProvider.AllowAutoTrading);

            ZUniversalRTTBrokerProvider disabled = this.Start(false);
            // With the connector switched off there is neither a route nor an account.
            Assert.Empty(disabled.Routes);
            Assert.Empty(disabled.Accounts);
        }

        [Fact]
        public void AccountsAndTheirUpdatesReachTheBrokerHost()
        {
            ZUniversalRTTBrokerProvider provider = this.Start(true);
            Account account = Assert.Single(provider.Accounts);
            Assert.Equal("PA1", account.AccountNumber);

            // The connector reads its accounts again, so from here on the platform's account
            // changes only through the updates that the provider copies into it.
            provider.UpdateAccounts();
            // One balance update, since PA1 is the only account, still holding the 10000 from the
            // settings row.
            Assert.Equal(10000, Assert.Single(this.host.Balances).AvailableCash);

            provider.PlaceOrder(NewOrder("1", "PA1", "Buy", 10, 50));
            // 10000 less 10 shares at 50 gives 9500; the fill reaches the object that Accounts
            // returned earlier, and that same object is the host's latest position update.
            Assert.Equal(9500, account.AvailableCash);
            Assert.Equal(10, Assert.Single(account.Positions).Quantity);
            Assert.Same(account, this.host.Positions[this.host.Positions.Count - 1]);

            Account platformAccount = new Account { AccountNumber = "PA1" };
            platformAccount.Positions.Add(new AccountPosition { Symbol = "MSFT" });
            // A separate platform account is filled from the provider's figures: price 50 from the
            // one buy, cash 9500.
            provider.AccountPositionsMofidied(platformAccount);
            Assert.Equal(50, platformAccount.Positions[0].LastPrice);
            Assert.Equal(50, platformAccount.Positions[0].EntryPrice);
            Assert.Equal(9500, platformAccount.AvailableCash);
        }

        [Fact]
        public void OrdersGoToTheConnectorThatHoldsTheAccount()
        {
            ZUniversalRTTBrokerProvider provider = this.Start(true);
            provider.PlaceOrder(NewOrder("1", "PA1", "Buy", 10, 50));
            provider.PlaceOrder(new List<Order> { NewOrder("2", "PA1", "Sell", 4, 60) });
            Assert.Equal(new[] { "1 Filled 50 10", "2 Filled 60 4" }, this.host.Statuses);

            RTTManagerSettings.LoadConfig();
            Account saved = Assert.Single(RTTManagerSettings.GetAccounts());
            // The saved settings are read back: 10000 - 500 + 4 * 60 = 9740 cash, twice that
            // (19480) as buying power, and 10 - 4 = 6 shares.
            Assert.Equal(9740, saved.AvailableCash);
            Assert.Equal(19480, saved.BuyingPower);
            Assert.Equal(6, Assert.Single(saved.Positions).Quantity);

            this.host.Statuses.Clear();
            // Order 3 was never placed, so the connector cancels the copy it is given, Active by
            // default, and reports it with zero fill; order 1 is filled and gives no report.
            provider.CancelOrder(new List<Order> { NewOrder("3", "PA1", "Buy", 1, 40), NewOrder("1", "PA1", "Buy", 10, 50) });
            // XX9 belongs to no connector, so neither this order nor the next cancel gives a
            // status.
            provider.PlaceOrder(NewOrder("4", "XX9", "Buy", 1, 1));
            provider.CancelOrder(NewOrder("5", "XX9", "Buy", 1, 1));
            Assert.Equal(new[] { "3 Canceled 0 0" }, this.host.Statuses);
        }

        [Fact]
        public void StatusRequestsAreAnsweredThroughTheBrokerHost()
        {
            ZUniversalRTTBrokerProvider provider = this.Start(true);
            Order placed = NewOrder("1", "PA1", "Buy", 10, 50);
            provider.PlaceOrder(placed);
            this.host.Orders.Add(placed);
            // Order 2 exists only in the host's list, so its report shows that the poll is built
            // from the host's orders.
            this.host.Orders.Add(NewOrder("2", "PA1", "Buy", 1, 40));
            this.host.Statuses.Clear();

            provider.RequestOrderStatusUpdates(new Account { AccountNumber = "PA1" });
            Assert.Equal(new[] { "1 Filled 50 10", "2 Active 0 0" }, this.host.Statuses);

            this.host.Statuses.Clear();
            // With a null account, order 2 is still reached; only its presence is checked here.
            provider.RequestOrderStatusUpdates(null);
            Assert.Contains("2 Active 0 0", this.host.Statuses);

            // A later poll checks each order once again, not once per earlier poll.
            this.host.Statuses.Clear();
            provider.RequestOrderStatusUpdates(null);
            Assert.Equal(new[] { "1 Filled 50 10", "2 Active 0 0" }, this.host.Statuses);

            this.host.Statuses.Clear();
            provider.RequestOrderStatusUpdatesForOrders(new List<Order> { NewOrder("1", "PA1", "Buy", 10, 50), NewOrder("7", "XX9", "Buy", 1, 1) });
            // Order 7 is on XX9, so only order 1 is answered.
            Assert.Equal(new[] { "1 Filled 50 10" }, this.host.Statuses);
        }

        [Fact]
        public void RoutingRules()
        {
            ZUniversalRTTBrokerProvider provider = this.Start(true);
            Assert.Equal(new[] { "Paper" }, provider.RoutesForAccountNumber("PA1"));
            // An account that no connector holds gets the LOG route, which, unlike the paper
            // route, allows Stop orders.
            Assert.Equal(new[] { "LOG" }, provider.RoutesForAccountNumber("XX9"));
            Assert.True(provider.AllowOrderTypeForRoute("Paper", OrderType.Limit));
            Assert.False(provider.AllowOrderTypeForRoute("Paper", OrderType.Stop));
            Assert.True(provider.AllowOrderTypeForRoute("LOG", OrderType.Stop));
            Assert.Equal(new[] { "D", "GTC" }, provider.TifsAllowed("PA1", "Paper", "Limit"));
            // Time-in-force choices follow the account: XX9 gets none even when the route named is
            // Paper.
            Assert.Empty(provider.TifsAllowed("XX9", "Paper", "Limit"));
            Assert.Equal(new[] { string.Empty }, provider.AccountTradeTypesAllowed("PA1", "Buy"));
            Assert.Empty(provider.ExtendedOrderTypesAllowed("PA1", "Paper", "Buy"));
            Assert.Equal("LOG", provider.RouteForStrategyOrders(BarDataScale.Daily));
            Assert.Equal("D", provider.TifForStrategyOrders(BarDataScale.Daily));
            Assert.False(provider.AllowCancelReplace(NewOrder("1", "PA1", "Buy", 1, 1), string.Empty));
        }

        /// <summary>
        /// Records what the provider gives the platform.
        /// </summary>
        private class RecordingHost : IBrokerHost
        {
            public readonly List<Account> Positions = new List<Account>();
            public readonly List<Account> Balances = new List<Account>();
            public readonly List<string> Statuses = new List<string>();
            public readonly List<Order> Orders = new List<Order>();

            public object Settings
            {
                get { return null; }
            }

            public void AccountPositionsUpdate(Account account)
            {
                this.Positions.Add(account);
            }

            public void AccountBalanceUpdate(Account account)
            {
                this.Balances.Add(account);
            }

            public void OrderStatusUpdate(string orderId, OrderStatus status, DateTime timeStamp, double fillPrice, double fillQty, double value, string message)
            {
                // Keeps only id, status, fill price and quantity, as in "1 Filled 50 10"; the time
                // stamp, value and message are dropped.
                this.Statuses.Add(orderId + " " + status + " " + fillPrice + " " + fillQty);
            }

            public List<Order> GetOrders(Account account)
            {
                // Matches orders by account number; a null account would throw here.
                return this.Orders.FindAll(o => o.Account == account.AccountNumber);
            }
        }
    }
}
