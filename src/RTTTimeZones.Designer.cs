namespace MileVio.RTTManager
{
    public partial class RTTTimeZones
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView timeZonesGrid;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button restoreToDefaultButton;
        private System.Windows.Forms.BindingSource timeZoneNamesBindingSource;
        private System.Windows.Forms.BindingSource dataBindingSource;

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
            this.timeZonesGrid = new System.Windows.Forms.DataGridView();
            this.applyButton = new System.Windows.Forms.Button();
            this.restoreToDefaultButton = new System.Windows.Forms.Button();
            this.timeZoneNamesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)this.timeZonesGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.timeZoneNamesBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.dataBindingSource).BeginInit();
            this.SuspendLayout();

            // timeZonesGrid
            this.timeZonesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.timeZonesGrid.Location = new System.Drawing.Point(12, 12);
            this.timeZonesGrid.Name = "timeZonesGrid";
            this.timeZonesGrid.RowHeadersVisible = false;
            this.timeZonesGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.timeZonesGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.timeZonesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.timeZonesGrid.Size = new System.Drawing.Size(522, 217);
            this.timeZonesGrid.TabIndex = 0;

            // applyButton
            this.applyButton.Location = new System.Drawing.Point(378, 235);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.ApplyButtonClicked);

            // restoreToDefaultButton
            this.restoreToDefaultButton.Location = new System.Drawing.Point(459, 235);
            this.restoreToDefaultButton.Name = "restoreToDefaultButton";
            this.restoreToDefaultButton.Size = new System.Drawing.Size(75, 23);
            this.restoreToDefaultButton.TabIndex = 2;
            this.restoreToDefaultButton.Text = "Restore";
            this.restoreToDefaultButton.UseVisualStyleBackColor = true;
            this.restoreToDefaultButton.Click += new System.EventHandler(this.RestoreToDefaultButtonClicked);

            // RTTTimeZones
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 264);
            this.Controls.Add(this.restoreToDefaultButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.timeZonesGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RTTTimeZones";
            this.Text = "Time Zones";
            ((System.ComponentModel.ISupportInitialize)this.timeZonesGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.timeZoneNamesBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.dataBindingSource).EndInit();
            this.ResumeLayout(false);
        }
    }
}
