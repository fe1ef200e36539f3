// Does the trading platform's part in loading the plug-in, since the platform can't be had here:
// it starts the broker provider with a broker host that writes to the console, and puts the
// plug-in's menu entry on a main window.
namespace RTTManagerHost
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using log4net.Config;
    using MileVio.RTTManager;
    using WealthLab;

    public static class Program
    {
        /// <summary>
        /// The data folder is the first argument, or the exe's own folder.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            BasicConfigurator.Configure();
            string dataFolder = args.Length > 0 ? args[0] : Path.GetDirectoryName(Application.ExecutablePath);

            AuthenticationProvider authProvider = new AuthenticationProvider();
            authProvider.DataHost.BaseDataFolder = dataFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            ZUniversalRTTBrokerProvider provider = new ZUniversalRTTBrokerProvider();
            provider.Initialize(new ConsoleBrokerHost(), authProvider);
            foreach (Account account in provider.Accounts)
            {
                Console.WriteLine("Account {0}: cash {1}, buying power {2}, routes {3}", account.AccountNumber, account.AvailableCash, account.BuyingPower, string.Join(", ", provider.RoutesForAccountNumber(account.AccountNumber)));
            }

            Console.WriteLine("Routes: " + string.Join(", ", provider.Routes));

            Form mainForm = new Form();
            mainForm.Name = RTTResources.MainFormName;
            mainForm.Text = "RTT Manager Host";
            mainForm.IsMdiContainer = true;
            mainForm.Size = new Size(800, 600);
            MenuStrip menu = new MenuStrip();
            mainForm.MainMenuStrip = menu;
            mainForm.Controls.Add(menu);
            new RTTManagerInit().AddMenuItems(new MenuAdder(menu));
            Application.Run(mainForm);
        }
    }

    /// <summary>
    /// Puts one entry on the menu bar for each call.
    /// </summary>
    public class MenuAdder : IMenuItemAdder
    {
        private MenuStrip menu;

        public MenuAdder(MenuStrip menu)
        {
            this.menu = menu;
        }

        public void AddMenuItem(string text, string description, string name, ClickMenuItem click, Image image)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, new EventHandler(click));
            item.Name = name;
            item.ToolTipText = description;
            this.menu.Items.Add(item);
        }
    }

    /// <summary>
    /// Writes each update that the provider gives to the console; it holds no orders.
    /// </summary>
    public class ConsoleBrokerHost : IBrokerHost
    {
        public object Settings
        {
            get { return null; }
        }

        public void AccountPositionsUpdate(Account account)
        {
            Console.WriteLine("Positions of {0}: {1}", account.AccountNumber, account.Positions.Count);
        }

        public void AccountBalanceUpdate(Account account)
        {
            Console.WriteLine("Balance of {0}: cash {1}, buying power {2}", account.AccountNumber, account.AvailableCash, account.BuyingPower);
        }

        public void OrderStatusUpdate(string orderId, OrderStatus status, DateTime timeStamp, double fillPrice, double fillQty, double value, string message)
        {
            Console.WriteLine("Order {0}: {1} {2} at {3} ({4})", orderId, status, fillQty, fillPrice, message);
        }

        public List<Order> GetOrders(Account account)
        {
            return new List<Order>();
        }
    }
}
