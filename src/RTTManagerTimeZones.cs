/*
 * Edits the market time zone table from the settings in a grid. The market name is shown as text,
 * and the time zone is picked from a combo box listing every system time zone, sorted by display
 * name. The combo stores a zone's standard name in the table and shows its display name. Apply
 * saves the table through ModifyTimeZone; Restore reloads it from the settings and closes without
 * saving.
 */
namespace MileVio.RTTManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using Fidelity.Components;

    public partial class RTTTimeZones : Form
    {
        private List<TimeZoneName> timeZoneNames;
        private DataTable markets;

        public RTTTimeZones()
        {
            this.InitializeComponent();
            this.timeZonesGrid.AutoGenerateColumns = false;
          
            this.SetupTimeZoneNames();
            // The name list must be bound before SetupData, because the combo column takes its
            // items from this binding source.
            this.timeZoneNamesBindingSource.DataSource = timeZoneNames;

            this.SetupData();
        }

        private void SetupTimeZoneNames()
        {
            this.timeZoneNames = new List<TimeZoneName>();
            foreach (TimeZoneInformation information in TimeZoneInformation.TimeZones)
            {
                this.timeZoneNames.Add(new TimeZoneName(information.DisplayName, information.Name));
            }

            // CompareTo compares culture-sensitively, so the list follows the current culture's
            // ordering of display names.
            this.timeZoneNames.Sort(delegate(TimeZoneName left, TimeZoneName right) { return left.DisplayName.CompareTo(right.DisplayName); });
        }

        private void SetupData()
        {
            this.markets = RTTManagerSettings.GetTimeZones();
            this.dataBindingSource.DataSource = this.markets;
            this.timeZonesGrid.DataSource = this.dataBindingSource;
           
            DataGridViewTextBoxColumn marketColumn = new DataGridViewTextBoxColumn();         
            marketColumn.HeaderText = RTTResources.RTTManagerTimeZone_GridViewColumnMarketNameHeaderText;
            marketColumn.Width = 120;
            marketColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            marketColumn.DataPropertyName = RTTManagerSettings.DataTableMarketName;

            DataGridViewComboBoxColumn tzoneColumn = new DataGridViewComboBoxColumn();
            tzoneColumn.HeaderText = RTTResources.RTTManagerTimeZone_GridViewColumnTimezoneHeaderText;
            tzoneColumn.Width = 180;
            tzoneColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            tzoneColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            tzoneColumn.DataSource = this.timeZoneNamesBindingSource;
            // DisplayMember and ValueMember must name the DisplayName and StandartName properties
            // of TimeZoneName. A stored time zone that matches no standard name in the list makes
            // the combo cell raise the grid's DataError event.
            tzoneColumn.DataPropertyName = RTTManagerSettings.DataTableTimeZoneName;
            tzoneColumn.DisplayMember = RTTResources.DataTableTimezones_ColumnDisplayName;
            tzoneColumn.ValueMember = RTTResources.DataTableTimezones_ColumnStandartName;

            this.timeZonesGrid.Columns.Add(marketColumn);
            this.timeZonesGrid.Columns.Add(tzoneColumn);
         }

        private void RestoreToDefaultButtonClicked(object sender, EventArgs e)
        {
            // The columns are cleared first so that SetupData doesn't add a second pair; the
            // reloaded table drops every unapplied edit.
            this.timeZonesGrid.Columns.Clear();
            this.SetupData();

            this.Close();
        }

        private void ApplyButtonClicked(object sender, EventArgs e)
        {
            RTTManagerSettings.ModifyTimeZone(this.markets);

            this.Close();
        }
    }

    /// <summary>
    /// A display name and standard name pair that serves as one item of the time zone combo box.
    /// </summary>
    public sealed class TimeZoneName
    {
        private string _displayName;
        private string _standartName;

        public TimeZoneName(string displayName, string standartName)
        {
            this._displayName = displayName;
            this._standartName = standartName;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string StandartName
        {
            get { return _standartName; }
            set { _standartName = value; }
        }
    }
}
