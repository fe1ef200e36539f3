/*
 * Shows the stored accounts in an editable grid with three columns: account number, available cash
 * and margin factor. The grid is bound through a BindingSource to a DataTable loaded from the
 * settings, so edits land in that table. Apply hands the table to the settings, which rebuild and
 * save the accounts; Restore reloads the table from the settings and closes without saving.
 */
namespace MileVio.RTTManager
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    public partial class RTTManagerAccounts : Form
    {
        private DataTable accounts;

        public RTTManagerAccounts()
        {
            this.InitializeComponent();

            // This must be set before Setup binds the data source, or the grid would also generate
            // a column for each table column next to the three added by hand.
            this.accountsGrid.AutoGenerateColumns = false;
            this.Setup();
        }

        private void Setup()
        {
            this.accounts = RTTManagerSettings.GetAccountsDataTable();
            this.bindingSource.DataSource = this.accounts;
            this.accountsGrid.DataSource = this.bindingSource;

            DataGridViewTextBoxColumn accountColumn = new DataGridViewTextBoxColumn();
            accountColumn.HeaderText = RTTResources.RTTManagerAccounts_GridViewColumnAccountNumberHeaderText;
            accountColumn.Width = 140;
            accountColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // DataPropertyName must equal the column name that GetAccountsDataTable gives the
            // table, or the cell stays empty.
            accountColumn.DataPropertyName = RTTResources.DataTableAccounts_ColumnAccountNumberName;

            DataGridViewTextBoxColumn availableCashColumn = new DataGridViewTextBoxColumn();
            availableCashColumn.HeaderText = RTTResources.RTTManagerAccounts_GridViewColumnAvailableCashHeaderText;
            availableCashColumn.Width = 140;
            availableCashColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The cell value is parsed as a double, so text that doesn't parse makes the grid
            // reject the edit.
            availableCashColumn.ValueType = typeof(double);
            availableCashColumn.DataPropertyName = RTTResources.DataTableAccounts_ColumnAvailableCashName;

            DataGridViewTextBoxColumn marginColumn = new DataGridViewTextBoxColumn();
            marginColumn.HeaderText = RTTResources.RTTManagerAccounts_GridViewColumnMarginHeaderText;
            marginColumn.Width = 60;
            marginColumn.ValueType = typeof(int);
            marginColumn.DataPropertyName = RTTResources.DataTableAccounts_ColumnMarginFactorName;

            // Put the columns into the DataGridView.
            this.accountsGrid.Columns.Add(accountColumn);
            this.accountsGrid.Columns.Add(availableCashColumn);
            this.accountsGrid.Columns.Add(marginColumn);
        }

        /// <summary>
        /// Clearing the columns first stops Setup from adding a second set; the reloaded table
        /// drops every unapplied edit.
        /// </summary>
        private void RestoreToDefaultButtonClicked(object sender, EventArgs e)
        {
            this.accountsGrid.Columns.Clear();
            this.Setup();

            this.Close();
        }

        /// <summary>
        /// Positions are not in the table; ModifyAccounts carries them over from the stored
        /// accounts with the same number.
        /// </summary>
        private void ApplyButtonClicked(object sender, EventArgs e)
        {
            RTTManagerSettings.ModifyAccounts(this.accounts);

            this.Close();
        }
    }
}
