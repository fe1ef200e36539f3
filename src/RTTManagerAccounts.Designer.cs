namespace MileVio.RTTManager
{
    public partial class RTTManagerAccounts
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView accountsGrid;
        private System.Windows.Forms.Button restoreToDefaultButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.BindingSource bindingSource;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.accountsGrid = new System.Windows.Forms.DataGridView();
            this.restoreToDefaultButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)this.accountsGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.bindingSource).BeginInit();
            this.SuspendLayout();

            // accountsGrid
            this.accountsGrid.AllowUserToResizeColumns = false;
            this.accountsGrid.AllowUserToResizeRows = false;
            this.accountsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.accountsGrid.Location = new System.Drawing.Point(12, 12);
            this.accountsGrid.Name = "accountsGrid";
            this.accountsGrid.RowHeadersVisible = false;
            this.accountsGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.accountsGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.accountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.accountsGrid.Size = new System.Drawing.Size(623, 250);
            this.accountsGrid.TabIndex = 5;

            // restoreToDefaultButton
            this.restoreToDefaultButton.Location = new System.Drawing.Point(560, 268);
            this.restoreToDefaultButton.Name = "restoreToDefaultButton";
            this.restoreToDefaultButton.Size = new System.Drawing.Size(75, 23);
            this.restoreToDefaultButton.TabIndex = 7;
            this.restoreToDefaultButton.Text = "Restore";
            this.restoreToDefaultButton.UseVisualStyleBackColor = true;
            this.restoreToDefaultButton.Click += new System.EventHandler(this.RestoreToDefaultButtonClicked);

            // applyButton
            this.applyButton.Location = new System.Drawing.Point(479, 268);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 6;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.ApplyButtonClicked);

            // RTTManagerAccounts
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 298);
            this.Controls.Add(this.accountsGrid);
            this.Controls.Add(this.restoreToDefaultButton);
            this.Controls.Add(this.applyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RTTManagerAccounts";
            this.Text = "Accounts";
            ((System.ComponentModel.ISupportInitialize)this.accountsGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.bindingSource).EndInit();
            this.ResumeLayout(false);
        }
    }
}
