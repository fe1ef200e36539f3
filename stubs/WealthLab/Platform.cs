// Stand-in for the trading platform's API, which can't be had here: only the members that the
// plug-in calls, with plain bodies, so that the plug-in builds and runs as the platform loads it.
namespace WealthLab
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using WealthLab.Backtest;

    public delegate void ClickMenuItem(object sender, EventArgs e);

    /// <summary>
    /// Puts one entry into the platform's menu for each call.
    /// </summary>
    public interface IMenuItemAdder
    {
        void AddMenuItem(string text, string description, string name, ClickMenuItem click, Image image);
    }

    /// <summary>
    /// A plug-in's hook into the platform's menu.
    /// </summary>
    public abstract class MenuItemHook
    {
        public abstract void AddMenuItems(IMenuItemAdder adder);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProductionBrokerProviderAttribute : Attribute
    {
    }

    /// <summary>
    /// The platform's side of a broker provider: it takes the updates and holds the orders.
    /// </summary>
    public interface IBrokerHost
    {
        object Settings { get; }

        void AccountPositionsUpdate(Account account);

        void AccountBalanceUpdate(Account account);

        void OrderStatusUpdate(string orderId, OrderStatus status, DateTime timeStamp, double fillPrice, double fillQty, double value, string message);

        List<Order> GetOrders(Account account);
    }

    public class DataHost
    {
        public string BaseDataFolder { get; set; }
    }

    public class AuthenticationProvider
    {
        public AuthenticationProvider()
        {
            this.DataHost = new DataHost();
        }

        public bool AllowAutoTrading { get; set; }

        public DataHost DataHost { get; set; }
    }

    public class Account
    {
        public Account()
        {
            this.Positions = new List<AccountPosition>();
        }

        public string AccountNumber { get; set; }

        public double AccountValue { get; set; }

        public DateTime AccountValueTimeStamp { get; set; }

        public double AvailableCash { get; set; }

        public double BuyingPower { get; set; }

        public bool IsPaperAccount { get; set; }

        public List<AccountPosition> Positions { get; set; }
    }

    public class AccountPosition
    {
        public string Symbol { get; set; }

        public double Quantity { get; set; }

        public double EntryPrice { get; set; }

        public double LastPrice { get; set; }
    }

    public enum OrderType
    {
        Market,
        Limit,
        Stop,
        StopLimit
    }

    public enum OrderStatus
    {
        Active,
        Filled,
        Canceled
    }

    public class Order
    {
        public string OrderID { get; set; }

        public string Account { get; set; }

        public string Symbol { get; set; }

        /// <summary>
        /// "Buy" or "Sell".
        /// </summary>
        public string Action { get; set; }

        public double Shares { get; set; }

        public double Price { get; set; }

        public OrderType OrderType { get; set; }

        public OrderStatus Status { get; set; }
    }

    /// <summary>
    /// A broker provider as the platform calls it; Accounts is what GetAccounts gives at the first
    /// read.
    /// </summary>
    public abstract class BrokerProvider
    {
        private IList<Account> accounts;

        protected IBrokerHost BrokerHost { get; private set; }

        protected AuthenticationProvider AuthProvider { get; private set; }

        public IList<Account> Accounts
        {
            get
            {
                if (this.accounts == null)
                {
                    this.accounts = this.GetAccounts();
                }

                return this.accounts;
            }
        }

        public abstract IList<string> Routes { get; }

        public virtual void Initialize(IBrokerHost brokerHost, AuthenticationProvider authProvider)
        {
            this.BrokerHost = brokerHost;
            this.AuthProvider = authProvider;
        }

        protected abstract List<Account> GetAccounts();

        public abstract void UpdateAccounts();

        public abstract void AccountPositionsMofidied(Account account);

        public abstract List<string> AccountTradeTypesAllowed(string acctNumber, string action);

        public abstract IList<string> RoutesForAccountNumber(string acctNumber);

        public abstract void PlaceOrder(IList<Order> orders);

        public abstract void PlaceOrder(Order order);

        public abstract void CancelOrder(IList<Order> orders);

        public abstract void CancelOrder(Order order);

        public abstract void RequestOrderStatusUpdates(Account acct);

        public abstract void RequestOrderStatusUpdatesForOrders(IList<Order> orders);

        public abstract List<string> ExtendedOrderTypesAllowed(string acctNum, string route, string action);

        public abstract string RouteForStrategyOrders(BarDataScale scale);

        public abstract string TifForStrategyOrders(BarDataScale scale);

        public abstract List<string> TifsAllowed(string acctNumber, string route, string orderType);

        public abstract bool AllowCancelReplace(Order order, string bracketConditional);

        public abstract bool AllowOrderTypeForRoute(string route, OrderType orderType);

        public virtual IList<string> CancelReplaceOrderTypesAllowed(Order order)
        {
            return new List<string>();
        }

        public virtual DateTime ConvertToMarketTimeZone(string symbol, DateTime dt)
        {
            return dt;
        }

        public virtual string GetPositionAccountTradeType(AccountPosition acctPos)
        {
            return string.Empty;
        }
    }
}

namespace WealthLab.Backtest
{
    public enum BarDataScale
    {
        Minute,
        Daily
    }
}
