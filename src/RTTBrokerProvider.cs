/*
 * The contract between the universal provider and each broker connector. The connector answers
 * calls for accounts, order placement and cancelling, status requests and allowed order settings.
 * It reports changes back through two events, whose arguments carry either an account or one
 * order's status and fill. Each connector's orders live in a list that the base class creates once
 * and that derived classes fill, as the paper connector does on each PlaceOrder.
 */
using System;
using System.Collections.Generic;
using WealthLab;

namespace MileVio.RTTManager
{
    /// <summary>
    /// Base of the broker connectors that ZUniversalRTTBrokerProvider loads and routes to; a
    /// connector answers through AccountsUpdateEvent and OrdersUpdateEvent.
    /// </summary>
    public abstract class RTTBrokerProvider
    {
        private List<Order> _orders = new List<Order>();

        public abstract string ProviderName { get; }

        public abstract bool Enable { get; }

        public object SettingsHost { get; set; }

        public List<Order> Orders
        {
            get
            {
                return _orders;
            }
        }

        /// <summary>
        /// Virtual so that a connector can declare its own event, as the paper connector does; a
        /// handler added through a base reference then reaches the connector's event.
        /// </summary>
        public virtual event System.EventHandler<AccountsUpdateEventArgs> AccountsUpdateEvent;

        public virtual event System.EventHandler<OrdersUpdateEventArgs> OrdersUpdateEvent;

        public abstract List<Account> GetAccounts();

        public abstract void UpdateAccounts();

        public abstract void PlaceOrder(Order order);

        public abstract void CancelOrder(Order order);

        public abstract void OrderStatusUpdate(Order order);

        public abstract List<string> TifsAllowed(string acctNumber, string route, string orderType);

        public abstract bool AllowOrderType(OrderType orderType);
    }

    public class AccountsUpdateEventArgs : EventArgs
    {
        public AccountsUpdateEventArgs(Account account)
        {
            Account = account;
        }

        public Account Account { get; private set; }
    }

    public class OrdersUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Fill price and quantity are stored as given; the paper connector passes zero for both
        /// unless the order is filled.
        /// </summary>
        public OrdersUpdateEventArgs(string orderId, OrderStatus orderStatus, DateTime timeStamp, double fillPrice, double fillQty, string message)
        {
            OrderID = orderId;
            OrderStatus = orderStatus;
            TimeStamp = timeStamp;
            FillPrice = fillPrice;
            FillQty = fillQty;
            Message = message;
        }

        public string OrderID { get; private set; }

        public OrderStatus OrderStatus { get; private set; }

        public DateTime TimeStamp { get; private set; }

        public double FillPrice { get; private set; }

        public double FillQty { get; private set; }

        public string Message { get; private set; }
    }
}
