namespace MileVio.RTTManager
{
    public partial class RTTManagerForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox productsList;
        private System.Windows.Forms.Panel settingsArea;
        private System.Windows.Forms.Button accountsButton;
        private System.Windows.Forms.Button timeZonesButton;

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
            this.productsList = new System.Windows.Forms.ListBox();
            this.settingsArea = new System.Windows.Forms.Panel();
            this.accountsButton = new System.Windows.Forms.Button();
            this.timeZonesButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // productsList
            this.productsList.Location = new System.Drawing.Point(12, 12);
            this.productsList.Name = "productsList";
            this.productsList.Size = new System.Drawing.Size(160, 180);
            this.productsList.TabIndex = 0;
            this.productsList.SelectedIndexChanged += new System.EventHandler(this.ProductsListSelectedIndexChanged);

            // settingsArea
            this.settingsArea.Location = new System.Drawing.Point(178, 12);
            this.settingsArea.Name = "settingsArea";
            this.settingsArea.Size = new System.Drawing.Size(411, 180);
            this.settingsArea.TabIndex = 1;

            // accountsButton
            this.accountsButton.Location = new System.Drawing.Point(12, 198);
            this.accountsButton.Name = "accountsButton";
            this.accountsButton.Size = new System.Drawing.Size(75, 23);
            this.accountsButton.TabIndex = 2;
            this.accountsButton.Text = "Accounts";
            this.accountsButton.UseVisualStyleBackColor = true;
            this.accountsButton.Click += new System.EventHandler(this.AccountsButtonClicked);

            // timeZonesButton
            this.timeZonesButton.Location = new System.Drawing.Point(93, 198);
            this.timeZonesButton.Name = "timeZonesButton";
            this.timeZonesButton.Size = new System.Drawing.Size(79, 23);
            this.timeZonesButton.TabIndex = 3;
            this.timeZonesButton.Text = "Time Zones";
            this.timeZonesButton.UseVisualStyleBackColor = true;
            this.timeZonesButton.Click += new System.EventHandler(this.TimeZonesButtonClicked);

            // RTTManagerForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 233);
            this.Controls.Add(this.productsList);
            this.Controls.Add(this.settingsArea);
            this.Controls.Add(this.accountsButton);
            this.Controls.Add(this.timeZonesButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RTTManagerForm";
            this.Text = "RTT Manager";
            this.ResumeLayout(false);
        }
    }
}
