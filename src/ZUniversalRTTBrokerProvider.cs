using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WealthLab;
using WealthLab.Backtest;
using System.Windows.Forms;
using Fidelity.Components;

namespace MileVio.RTTManager
{
	[ProductionBrokerProvider()]
	public sealed class ZUniversalRTTBrokerProvider : BrokerProvider
	{
		List<RTTBrokerProvider> _brokerProviders;
		List<Account> _activeAccounts;
		List<string> _routes;
		List<string> _tifs;

		/// <summary>
		/// Constructor
		/// </summary>
		public ZUniversalRTTBrokerProvider()
		{
		}
		#region BrokerProvider implementation
		/// <summary>
		/// Initialize BrokerProvider based on IBrokerHost and AuthProvider args
		/// </summary>
		/// <param name="brokerHost"></param>
		/// <param name="authProvider"></param>
		public override void Initialize(IBrokerHost brokerHost, AuthenticationProvider authProvider)
		{
			_activeAccounts = new List<Account>();
            _tifs = new List<string>();
			base.Initialize(brokerHost, authProvider);
			 
			// Auto trading is switched on unconditionally once the base class holds the
			// authentication provider.
			base.AuthProvider.AllowAutoTrading = true; 

			// The data path must be set before LoadConfig so the manager settings come from the
			// host's data folder.
			RTTManagerSettings.DataPath = authProvider.DataHost.BaseDataFolder;

			// read the manager config settings 
			RTTManagerSettings.LoadConfig();
			AssemblyLoader aLoader = new AssemblyLoader();
			aLoader.BaseClass = "MileVio.RTTManager.RTTBrokerProvider";
			// Connector assemblies are searched for next to the running executable.
			aLoader.Path = Path.GetDirectoryName(Application.ExecutablePath);

			// load approved broker assemblies that are enabled in configs
			_brokerProviders = new List<RTTBrokerProvider>();
			_routes = new List<string>();
			foreach (Type t in aLoader.Types)
			{
				// The loader is given the RTTBrokerProvider base class name, so the cast here
				// relies on it returning only types derived from that class.
				RTTBrokerProvider bp = (RTTBrokerProvider)aLoader.CreateInstance(t);
				// Disabled connectors are skipped entirely: they get no settings host, no event
				// handlers and no route.
				if (bp.Enable)
				{
					bp.SettingsHost = brokerHost.Settings;
                    // event handlers for updates to accounts and orders
					bp.AccountsUpdateEvent += bp_AccountsUpdateEvent;
					bp.OrdersUpdateEvent += bp_OrdersUpdateEvent;

					_brokerProviders.Add(bp);
					// Routes are the provider names in load order; AllowOrderTypeForRoute looks
					// connectors up by this same name.
					_routes.Add(bp.ProviderName);
				}
			}
		}

		/// <summary>
		/// Routes event from Position and Balance updates
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bp_AccountsUpdateEvent(object sender, AccountsUpdateEventArgs e)
		{
			// Accounts is read through the base class; the cast only succeeds when it holds a
			// List<Account>, otherwise the update is dropped silently. Updates for account numbers
			// not yet in that list are also ignored.
			List<Account> accts = Accounts as List<Account>;
			if (accts != null)
			{
				Account wlAcct = accts.Find(a => a.AccountNumber == e.Account.AccountNumber);
				if (wlAcct != null)
				{
					// fire account position update to trigger basket trading display of newly fill symbols
					wlAcct.AccountValue = e.Account.AccountValue;
					wlAcct.AccountValueTimeStamp = e.Account.AccountValueTimeStamp;
					wlAcct.AvailableCash = e.Account.AvailableCash;
					wlAcct.BuyingPower = e.Account.BuyingPower;
					// Positions are replaced wholesale rather than merged, so a symbol missing
					// from the connector's update disappears from the host's account.
					wlAcct.Positions.Clear();
					wlAcct.Positions.AddRange(e.Account.Positions);

					BrokerHost.AccountPositionsUpdate(wlAcct);
					BrokerHost.AccountBalanceUpdate(wlAcct);
				}
			}
		}

		/// <summary>
		/// Get the trade types allowed based on account given route and action
		/// </summary>
		/// <param name="acctNumber"></param>
		/// <param name="action"></param>
		/// <returns></returns>
		public override List<string> AccountTradeTypesAllowed(string acctNumber, string action)
		{
			// A single empty trade type is returned for every account and action, whatever the
			// connector.
			return new List<string>() { string.Empty };
		}

		/// <summary>
		/// Get account names assigned in any provider launched as plug-in
		/// </summary>
		/// <returns></returns>
		protected override List<Account> GetAccounts()
		{
			// The shared list is cleared and refilled on every call, so a reference returned
			// earlier changes with the next call. An account offered by two connectors appears
			// twice.
			_activeAccounts.Clear();
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				_activeAccounts.AddRange(bp.GetAccounts());
			}
			return _activeAccounts;
		}

		/// <summary>
		/// Update accounts through each provider
		/// </summary>
		public override void UpdateAccounts()
		{
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				bp.UpdateAccounts();
			}
		}

		/// <summary>
		/// Update the positions in the given account
		/// </summary>
		/// <param name="account"></param>
		public override void AccountPositionsMofidied(Account account)
		{
			// make persistent changes in existing account positions list
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				Account bpAcct = bp.GetAccounts().Find(a => a.AccountNumber == account.AccountNumber);
				if (bpAcct != null)
				{
					// fire account position update to trigger basket trading display of newly fill symbols
					account.AccountValue = bpAcct.AccountValue;
					account.AccountValueTimeStamp = bpAcct.AccountValueTimeStamp;
					account.AvailableCash = bpAcct.AvailableCash;
					account.BuyingPower = bpAcct.BuyingPower;
					// Only positions already in the host account are touched, and only their entry
					// and last prices; connector positions with no matching symbol are not added
					// here.
					for (int i = 0; i < account.Positions.Count; i++)
					{
						foreach (AccountPosition pos in bpAcct.Positions)
						{
							if (account.Positions[i].Symbol == pos.Symbol)
							{
								account.Positions[i].EntryPrice = pos.EntryPrice;
								account.Positions[i].LastPrice = pos.LastPrice;
								break;
							}
						}
					}
					BrokerHost.AccountPositionsUpdate(account);
					BrokerHost.AccountBalanceUpdate(account);
					// The first connector that knows the account number wins, so an account number
					// shared by two connectors is only refreshed from the earlier loaded one.
					break;
				}
			}
		}

		/// <summary>
		/// Get Routes assigned to the account
		/// </summary>
		/// <param name="acctNumber"></param>
		/// <returns></returns>
		public override IList<string> RoutesForAccountNumber(string acctNumber)
		{
			List<string> route = new List<string>();
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				Account acct = bp.GetAccounts().Find(a => a.AccountNumber == acctNumber);
				if (acct != null)
				{
					route.Add(bp.ProviderName);
					break;
				}
			}

            // no available account is found, but we are still seeking to log orders to WL
            if (route.Count == 0)
                route.Add("LOG");

			return route;
		}

		/// <summary>
		/// Routes updates to WealthLab broker host through the plug-in brokers.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bp_OrdersUpdateEvent(object sender, OrdersUpdateEventArgs e)
		{
			// The value passed as zero is fixed here; connector events carry no value for it.
			BrokerHost.OrderStatusUpdate(e.OrderID, e.OrderStatus, e.TimeStamp, e.FillPrice, e.FillQty, 0, e.Message);			
		}

        /// <summary>
        /// Places a list of orders
        /// </summary>
        /// <param name="orders">The List<Order> of orders to place</param>
        public override void PlaceOrder(IList<Order> orders)
		{
			foreach (Order order in orders)
			{
				PlaceOrder(order);
			}
		}

		/// <summary>
		/// Places an order.  This function simply routes orders to the correct broker plug-in based on account.
		/// </summary>
		/// <param name="order"></param>
		public override void PlaceOrder(Order order)
		{
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				Account acct = bp.GetAccounts().Find(a => a.AccountNumber == order.Account);
				// Enable is checked again although only enabled connectors were loaded, so a
				// connector switched off later stops receiving orders. If none matches, the order
				// is not sent anywhere and no status is reported.
				if ((acct != null) && (bp.Enable))
				{
					bp.PlaceOrder(order);
					break;
				}
			}
		}

        /// <summary>
        /// Cancels a list of orders
        /// </summary>
        /// <param name="orders">The List<Order> of orders to cancel</param>
        public override void CancelOrder(IList<Order> orders)
		{
			foreach (Order order in orders)
			{
				CancelOrder(order);
			}
		}

		/// <summary>
		/// Cancels an order
		/// </summary>
		/// <param name="order"></param>
		public override void CancelOrder(Order order)
		{
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				Account acct = bp.GetAccounts().Find(a => a.AccountNumber == order.Account);
				// As with placement, a cancel for an account no enabled connector holds is dropped
				// without any status update.
				if ((acct != null) && (bp.Enable))
				{
					bp.CancelOrder(order);
					break;
				}
			}
		}

        /// <summary>
        /// Obtains an order status update from both Broker and Backtester Orders
        /// </summary>
        public override void RequestOrderStatusUpdates(Account acct)
		{
			if (acct == null)
			{
				foreach (RTTBrokerProvider bp in _brokerProviders)
				{
					foreach (Account wlAcct in bp.GetAccounts())
					{
						// Host orders not yet in the connector's own list are appended to it, so
						// repeated calls status-check each order once per call.
						bp.Orders.AddRange(BrokerHost.GetOrders(wlAcct).FindAll(o => !bp.Orders.Contains(o)));
					}
					foreach (Order order in bp.Orders)
					{
						bp.OrderStatusUpdate(order);
					}
				}
			}
			else
			{
				foreach (RTTBrokerProvider bp in _brokerProviders)
				{
					Account wlAcct = bp.GetAccounts().Find(a => a.AccountNumber == acct.AccountNumber);
					if (wlAcct != null)
					{
						List<Order> orders = BrokerHost.GetOrders(wlAcct);
						foreach (Order order in orders)
						{
							bp.OrderStatusUpdate(order);
						}
						break;
					}
				}
			}
		}

        /// <summary>
        /// Obtains order status updates for the specific orders provided
        /// </summary>
        /// <param name="orders">The set of Order objects for which the status update is required</param>
		public override void RequestOrderStatusUpdatesForOrders(IList<Order> orders)
		{
			foreach (Order order in orders)
			{
				foreach (RTTBrokerProvider bp in _brokerProviders)
				{
					Account acct = bp.GetAccounts().Find(a => a.AccountNumber == order.Account);
					// An order whose account belongs to no connector gets no status request.
					if (acct != null)
					{
						bp.OrderStatusUpdate(order);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Get a list of Order Types allowed to be placed at point in time for specific route
		/// </summary>
		/// <param name="acctNum"></param>
		/// <param name="route"></param>
		/// <param name="action"></param>
		/// <returns></returns>
		public override List<string> ExtendedOrderTypesAllowed(string acctNum, string route, string action)
		{
			return new List<string>();
		}


        /// <summary>
        /// Identifies the route to use for orders for the scale of data being traded
        /// </summary>
        /// <param name="scale">The scale of the data being used to generate the orders</param>
        /// <returns></returns>
        public override string RouteForStrategyOrders(BarDataScale scale)
		{
			// Strategy orders always go to the LOG route, whatever the bar scale.
			return "LOG";
		}

        /// <summary>
        /// Get a list of routes available for the Broker Provider
        /// </summary>
        public override IList<string> Routes
		{
			get
			{
				return _routes;
			}
		}

        /// <summary>
        /// Retrieves the name and code for the time in force to be used for Strategy Generated Orders
        /// </summary>
        /// <param name="scale">The scale of the data being used to generate the orders</param>
        /// <returns></returns>
        public override string TifForStrategyOrders(BarDataScale scale)
		{
			// Strategy orders always use the "D" time in force code, whatever the bar scale.
			return "D";
		}

        /// <summary>
        /// Gets the list of tifs allowed for an account
        /// </summary>
        /// <param name="acctNumber"></param>
        /// <param name="route"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        public override List<string> TifsAllowed(string acctNumber, string route, string orderType)
		{
			// The shared list is cleared on every call, so a list returned earlier is emptied or
			// replaced by the next lookup. It stays empty when no connector holds the account.
			_tifs.Clear();
			foreach (RTTBrokerProvider bp in _brokerProviders)
			{
				Account acct = bp.GetAccounts().Find(a => a.AccountNumber == acctNumber);
				if (acct != null)
				{
					_tifs.AddRange(bp.TifsAllowed(acctNumber, route, orderType));
					break;
				}
			}
			return _tifs;
		}
		#endregion
		 
		#region Order Management Overrides

		/// <summary>
		/// Cancel/replace is not supported
		/// </summary>
		/// <param name="order"></param>
		/// <param name="bracketConditional"></param>
		/// <returns></returns>
		public override bool AllowCancelReplace(Order order, string bracketConditional)
		{
			// Cancel and replace is refused for every order, so changes must be sent as a cancel
			// and a new order.
			return false;
		}

		/// <summary>
		/// Allows for a route to reject a order type
		/// </summary>
		/// <param name="route"></param>
		/// <param name="orderType"></param>
		/// <returns></returns>
		public override bool AllowOrderTypeForRoute(string route, OrderType orderType)
		{
			// Routes that match no loaded connector, such as LOG, allow every order type.
			bool retVal = true;
			RTTBrokerProvider inst = _brokerProviders.Find(p => p.ProviderName == route);
			if (inst != null)
				retVal = inst.AllowOrderType(orderType);
			return retVal;
		}

		public override IList<string> CancelReplaceOrderTypesAllowed(Order order)
		{
			return base.CancelReplaceOrderTypesAllowed(order);
		}

		public override DateTime ConvertToMarketTimeZone(string symbol, DateTime dt)
		{
			return base.ConvertToMarketTimeZone(symbol, dt);
		}

		public override string GetPositionAccountTradeType(AccountPosition acctPos)
		{
			return base.GetPositionAccountTradeType(acctPos);
		}

		#endregion
	}
}
