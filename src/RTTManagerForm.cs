namespace MileVio.RTTManager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Fidelity.Components;

    public partial class RTTManagerForm : Form
    {
        /// <summary>
        /// The installed products, in the order the list box shows them.
        /// </summary>
        private List<RTTProductsHelper> products;

        public RTTManagerForm()
        {
            this.InitializeComponent();
            this.SetupProducts();
        }

        /// <summary>
        /// Lists the products found next to the running executable, as the broker provider finds
        /// its connectors, and shows the first one's settings.
        /// </summary>
        private void SetupProducts()
        {
            AssemblyLoader aLoader = new AssemblyLoader();
            aLoader.BaseClass = "MileVio.RTTManager.RTTProductsHelper";
            aLoader.Path = Path.GetDirectoryName(Application.ExecutablePath);

            this.products = new List<RTTProductsHelper>();
            foreach (Type t in aLoader.Types)
            {
                RTTProductsHelper product = (RTTProductsHelper)aLoader.CreateInstance(t);
                this.products.Add(product);
                this.productsList.Items.Add(product.ProductName + " " + product.Version);
            }

            if (this.products.Count > 0)
            {
                this.productsList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the chosen product's settings panel in the settings area.
        /// </summary>
        private void ProductsListSelectedIndexChanged(object sender, EventArgs e)
        {
            this.settingsArea.Controls.Clear();
            if (this.productsList.SelectedIndex >= 0)
            {
                this.settingsArea.Controls.Add(this.products[this.productsList.SelectedIndex].SettingsPanel);
            }
        }

        private void AccountsButtonClicked(object sender, EventArgs e)
        {
            using (RTTManagerAccounts accounts = new RTTManagerAccounts())
            {
                accounts.ShowDialog();
            }
        }

        private void TimeZonesButtonClicked(object sender, EventArgs e)
        {
            using (RTTTimeZones timeZones = new RTTTimeZones())
            {
                timeZones.ShowDialog();
            }
        }
    }
}
