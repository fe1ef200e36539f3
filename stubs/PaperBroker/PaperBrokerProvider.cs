// Stand-in for a broker's connector, which talks to that broker's servers and can't be had here:
// a paper broker that fills each order at once at its price, on the accounts that the manager's
// Accounts dialog keeps.
namespace PaperBroker
{
    using System;
    using System.Collections.Generic;
    using MileVio.RTTManager;
    using WealthLab;

    public class PaperBrokerProvider : RTTBrokerProvider
    {
        /// <summary>
        /// The manager's parameter that switches the connector on and off.
        /// </summary>
        public const string EnableParameter = "PaperBrokerEnabled";

        private List<Account> accounts;

        public override event EventHandler<AccountsUpdateEventArgs> AccountsUpdateEvent;

        public override event EventHandler<OrdersUpdateEventArgs> OrdersUpdateEvent;

        public override string ProviderName
        {
            get { return "Paper"; }
        }

        public override bool Enable
        {
            get { return RTTManagerSettings.GetParameter(EnableParameter, true); }
        }

        public override List<Account> GetAccounts()
        {
            if (this.accounts == null)
            {
                this.accounts = RTTManagerSettings.GetAccounts();
            }

            return this.accounts;
        }

        public override void UpdateAccounts()
        {
            this.accounts = RTTManagerSettings.GetAccounts();
            foreach (Account account in this.accounts)
            {
                this.ReportAccount(account);
            }
        }

        /// <summary>
        /// Fills the order at its price: cash and the position change, and the accounts are saved.
        /// </summary>
        public override void PlaceOrder(Order order)
        {
            this.Orders.Add(order);
            Account account = this.GetAccounts().Find(a => a.AccountNumber == order.Account);
            double shares = order.Action == "Sell" ? -order.Shares : order.Shares;

            AccountPosition position = account.Positions.Find(p => p.Symbol == order.Symbol);
            if (position == null)
            {
                position = new AccountPosition { Symbol = order.Symbol };
                account.Positions.Add(position);
            }

            // Adding to a position averages its entry price; reducing it keeps the entry price.
            if (position.Quantity * shares >= 0)
            {
                position.EntryPrice = ((position.EntryPrice * position.Quantity) + (order.Price * shares)) / (position.Quantity + shares);
            }

            position.Quantity += shares;
            position.LastPrice = order.Price;
            if (position.Quantity == 0)
            {
                account.Positions.Remove(position);
            }

            account.AvailableCash -= shares * order.Price;
            account.BuyingPower = account.AvailableCash * ((RTTAccount)account).MarginFactor;
            account.AccountValue = account.AvailableCash;
            foreach (AccountPosition held in account.Positions)
            {
                account.AccountValue += held.Quantity * held.LastPrice;
            }

            account.AccountValueTimeStamp = DateTime.Now;
            RTTManagerSettings.ModifyAccounts(this.accounts);

            order.Status = OrderStatus.Filled;
            this.ReportOrder(order);
            this.ReportAccount(account);
        }

        public override void CancelOrder(Order order)
        {
            Order known = this.Find(order);
            if (known.Status != OrderStatus.Filled)
            {
                known.Status = OrderStatus.Canceled;
                this.ReportOrder(known);
            }
        }

        public override void OrderStatusUpdate(Order order)
        {
            this.ReportOrder(this.Find(order));
        }

        public override List<string> TifsAllowed(string acctNumber, string route, string orderType)
        {
            return new List<string> { "D", "GTC" };
        }

        /// <summary>
        /// Market and limit orders are filled at their price; stop orders are not taken.
        /// </summary>
        public override bool AllowOrderType(OrderType orderType)
        {
            return orderType == OrderType.Market || orderType == OrderType.Limit;
        }

        private Order Find(Order order)
        {
            return this.Orders.Find(o => o.OrderID == order.OrderID) ?? order;
        }

        private void ReportOrder(Order order)
        {
            bool filled = order.Status == OrderStatus.Filled;
            if (this.OrdersUpdateEvent != null)
            {
                this.OrdersUpdateEvent(this, new OrdersUpdateEventArgs(order.OrderID, order.Status, DateTime.Now, filled ? order.Price : 0, filled ? order.Shares : 0, order.Status.ToString()));
            }
        }

        /// <summary>
        /// Reports the account's figures in a new Account, as a broker's message would carry them.
        /// </summary>
        private void ReportAccount(Account account)
        {
            Account message = new Account
            {
                AccountNumber = account.AccountNumber,
                AccountValue = account.AccountValue,
                AccountValueTimeStamp = account.AccountValueTimeStamp,
                AvailableCash = account.AvailableCash,
                BuyingPower = account.BuyingPower,
                IsPaperAccount = true
            };
            foreach (AccountPosition position in account.Positions)
            {
                message.Positions.Add(new AccountPosition { Symbol = position.Symbol, Quantity = position.Quantity, EntryPrice = position.EntryPrice, LastPrice = position.LastPrice });
            }

            if (this.AccountsUpdateEvent != null)
            {
                this.AccountsUpdateEvent(this, new AccountsUpdateEventArgs(message));
            }
        }
    }
}
