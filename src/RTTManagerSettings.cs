/*
 * Keeps the plug-in's settings in one XML file, with three sections under a root element: named
 * parameters, market time zones and accounts. LoadConfig must run before any other member, since
 * every method reads or edits the static document it loads and would otherwise work on a null
 * document. Accounts pass between the XML and typed lists by serializing them through strings with
 * XmlSerializer, and are offered to the account grid as a DataTable. Time zones are copied element
 * by element to and from a two-column DataTable. Every write edits the in-memory document and then
 * saves the whole file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Data;
using log4net;
using WealthLab;
using Fidelity.Components;
using System.Xml;

namespace MileVio.RTTManager
{
    public static class RTTManagerSettings
    {
        /// <summary>
        /// The one in-memory settings document that all methods share; it stays null until
        /// LoadConfig succeeds.
        /// </summary>
        private static XDocument doc;
        private static string _dataPath;

        private readonly static ILog Log = LogManager.GetLogger(typeof(RTTManagerSettings));

        /// <summary>
        /// These two names let the time zone grid bind its columns to the table that GetTimeZones
        /// builds.
        /// </summary>
        public static string DataTableMarketName
        {
            get
            {
                return RTTResources.DataTableMarketsInfo_ColumnMarketName;
            }
        }

       public static string DataTableTimeZoneName
       {
           get
           {
               return RTTResources.DataTableMarketsInfo_ColumnTimezone;
           }
       } 

        /// <summary>
        /// The file path is made by plain concatenation with the file name, so any separator must
        /// already end this value.
        /// </summary>
        public static string DataPath
        {
            get 
            { 
                return _dataPath; 
            }
            set 
            { 
                _dataPath = value; 
            }
        }

        /// <summary>
        /// Loading again replaces the document with a new one and discards any edits to the old one
        /// that were not saved; exceptions other than the two caught here go to the caller.
        /// </summary>
        public static void LoadConfig()
        {
            try
            {
                doc = XDocument.Load(_dataPath + RTTResources.RTTManagerDataFileName);
            }
            catch (XmlException ex)
            {
                // On malformed XML the error is logged and doc keeps its previous value; at the
                // first load there is none, so the error goes on to the caller.
                Log.Error(RTTResources.MessageErrorXMLFormat + ex.Message);
                if (doc == null)
                {
                    throw;
                }
            }
            catch (FileNotFoundException)
            {
                // A missing file is replaced by a skeleton holding the three empty sections that
                // the other methods look up, and it is saved at once.
                XDeclaration declaration = new XDeclaration(RTTResources.SettingsDefaultXmlVersion, RTTResources.SettingsDefaultXmlEncodingValue, RTTResources.SettingsDefaultXmlStandaloneValue);

                // Create new XML file
                doc = new XDocument(declaration,
                    new XElement(RTTResources.DataFileRootName,
                    new XElement(RTTResources.DataFileParametersElementName),
                    new XElement(RTTResources.DataFileTimezonesElementName),
                    new XElement(RTTResources.DataFileAccounts)));

                lock (doc)
                {
                    doc.Save(_dataPath + RTTResources.RTTManagerDataFileName);
                }
            }
        }

        /// <summary>
        /// Builds an account table with three columns named as the grid expects, then fills one row
        /// per stored account. If the accounts can't be read, for example before LoadConfig or when
        /// the section is missing, the error is only logged and the table comes back empty.
        /// </summary>
        public static DataTable GetAccountsDataTable()
        {            
            // Create New DataTable and DataSource objects.
            DataTable dataTableAccounts = new DataTable(RTTResources.DataTableAccounts_TableName);

            // Declare DataColumn variable.
            DataColumn column;

            column = new DataColumn();
            column.DataType = Type.GetType(RTTResources.RTTManagerAccounts_GridViewColumnAccountNumberType);
            column.ColumnName = RTTResources.DataTableAccounts_ColumnAccountNumberName;
            dataTableAccounts.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType(RTTResources.AccountAvailableCashPropertyType); // WL.Account/AvailableCash
            column.ColumnName = RTTResources.DataTableAccounts_ColumnAvailableCashName;
            dataTableAccounts.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType(RTTResources.RTTManagerAccounts_GridViewColumnMarginType); // WL.Account/MarginFactor
            column.ColumnName = RTTResources.DataTableAccounts_ColumnMarginFactorName;
            dataTableAccounts.Columns.Add(column);

            // The Accounts element is written to a string and deserialized from it, so its content
            // must have the shape that XmlSerializer gives a List of RTTAccount.
            XmlSerializer serializer = new XmlSerializer(typeof(List<RTTAccount>));
            List<RTTAccount> accountsList = new List<RTTAccount>();

            try
            {
                using (StringWriter sWriter = new StringWriter())
                {
                    // Get element of XML tree - 'Accounts'
                    doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileAccounts).Save(sWriter);

                    using (StringReader sReader = new StringReader(sWriter.ToString()))
                    {
                        // Deserialize object only of Accounts element
                        accountsList.AddRange((List<RTTAccount>)serializer.Deserialize(sReader));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message);
            }

            foreach (RTTAccount account in accountsList)
            {
                DataRow row = dataTableAccounts.NewRow();

                row[RTTResources.DataTableAccounts_ColumnAccountNumberName] = account.AccountNumber;
                row[RTTResources.DataTableAccounts_ColumnAvailableCashName] = account.AvailableCash;
                row[RTTResources.DataTableAccounts_ColumnMarginFactorName] = account.MarginFactor;

                dataTableAccounts.Rows.Add(row);
            }
             
            return dataTableAccounts;
        }
        /// <summary>
        /// Reads the stored accounts the same way, but returns them whole, positions included,
        /// typed as their Account base; on any failure the list is empty.
        /// </summary>
        public static List<Account> GetAccounts()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<RTTAccount>));
            List<RTTAccount> accountsList = new List<RTTAccount>();

            try
            {
                using (StringWriter sWriter = new StringWriter())
                {
                    doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileAccounts).Save(sWriter);

                    using (StringReader sReader = new StringReader(sWriter.ToString()))
                    {
                         accountsList.AddRange((List<RTTAccount>)serializer.Deserialize(sReader));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message);
            }

            List<Account> list = new List<Account>();
            foreach (RTTAccount rttAccount in accountsList)
            {
                list.Add(rttAccount);
            }

            return list;
        }

        /// <summary>
        /// Replaces the stored accounts with one account per table row; the grid edits only number,
        /// cash and margin, so the other fields are rebuilt here.
        /// </summary>
        public static void ModifyAccounts(DataTable accounts)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<RTTAccount>));
            List<RTTAccount> accountsList = new List<RTTAccount>();

            #region GetAccounts
            // The stored accounts are read first, only to carry their positions over; if they
            // can't be read, nothing is written, so their positions are not lost.
            try
            {
                using (StringWriter sWriter = new StringWriter())
                {
                    doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileAccounts).Save(sWriter);

                    using (StringReader sReader = new StringReader(sWriter.ToString()))
                    {
                        accountsList.AddRange((List<RTTAccount>)serializer.Deserialize(sReader));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message);
                throw;
            }
            #endregion

            // Each row becomes a fresh paper account; an empty cash or margin cell makes the
            // conversion throw before anything is saved.
            List<RTTAccount> accountsListModified = new List<RTTAccount>();
            RTTAccount modAccount;

            // Create list of accounts
            foreach (DataRow tableRow in accounts.Rows)
            {
                modAccount = new RTTAccount();

                modAccount.AccountNumber = Convert.ToString(tableRow[RTTResources.DataTableAccounts_ColumnAccountNumberName]);
                modAccount.AvailableCash = Convert.ToDouble(tableRow[RTTResources.DataTableAccounts_ColumnAvailableCashName]);
                modAccount.MarginFactor = Convert.ToInt32(tableRow[RTTResources.DataTableAccounts_ColumnMarginFactorName]);
                // Buying power is cash times margin factor: 10000 cash with margin 2 gives 20000.
                modAccount.BuyingPower = Convert.ToDouble(tableRow[RTTResources.DataTableAccounts_ColumnAvailableCashName]) * Convert.ToDouble(tableRow[RTTResources.DataTableAccounts_ColumnMarginFactorName]);
                modAccount.AccountValue = 0;
                modAccount.AccountValueTimeStamp = DateTime.Now;
                modAccount.IsPaperAccount = true;
                modAccount.Positions = new List<AccountPosition>();

                accountsListModified.Add(modAccount);
            }


            // Copy positions from old accounts list to newly created list 
            // (the cause is that data table doesn't contains positions column)
            foreach (RTTAccount oldAccount in accountsList)
            {
                // Matching is by exact account number. A new account whose number matches no
                // stored account keeps its empty list; with duplicate stored numbers, the last
                // one's positions win. Two new rows with the same number share one list object.
                foreach (RTTAccount newAccount in accountsListModified)
                {
                    if (oldAccount.AccountNumber == newAccount.AccountNumber)
                    {
                        newAccount.Positions = oldAccount.Positions;
                    }
                }
            }

            WriteAccounts(accountsListModified);
        }
        
        /// <summary>
        /// Writes the accounts, with their positions, in place of the stored ones and saves the
        /// file.
        /// </summary>
        public static void ModifyAccounts(List<Account> accounts)
        {
            List<RTTAccount> accountsList = new List<RTTAccount>();
            RTTAccount rttAccount;
            foreach (Account account in accounts)
            {
                // Each item must be an RTTAccount; any other kind makes the cast yield null, and
                // the next line then throws.
                rttAccount = account as RTTAccount;
                rttAccount.MarginFactor.ToString();
                accountsList.Add(rttAccount);
            }

            WriteAccounts(accountsList);
        }

        /// <summary>
        /// Serializes the list, swaps the result in for the Accounts element and saves. The
        /// serialized root must be named like the Accounts section, or later lookups of that
        /// section find nothing.
        /// </summary>
        private static void WriteAccounts(List<RTTAccount> accountsListModified)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<RTTAccount>));

            // Write accounts back to the settings file
            XElement element;
            using (StringWriter sWriter = new StringWriter())
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to the empty namespace keeps XmlSerializer from adding
                // its default namespace declarations to the root.
                ns.Add(string.Empty, string.Empty);

                serializer.Serialize(sWriter, accountsListModified, ns);
                using (StringReader sReader = new StringReader(sWriter.ToString()))
                {
                    element = XElement.Load(sReader);
                }
            }

            // If the Accounts section is missing, Element returns null and this line throws before
            // anything is saved.
            doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileAccounts).Remove();
            doc.Element(RTTResources.DataFileRootName).Add(element);

            lock (doc)
            {
                doc.Save(_dataPath + RTTResources.RTTManagerDataFileName);
            }
        }

        /// <summary>
        /// Builds a two-column table of market name and time zone, with one row per child of the
        /// Timezones section.
        /// </summary>
        public static DataTable GetTimeZones()
        {
            DataTable datatable = new DataTable(RTTResources.DataFileTimezonesElementName);

            // Declare DataColumn and DataRow variables.
            DataColumn column = new DataColumn();
            // Both columns take their type from the account number type, the same type used for
            // the account column.
            column.DataType = Type.GetType(RTTResources.RTTManagerAccounts_GridViewColumnAccountNumberType);
            column.ColumnName = RTTResources.DataTableMarketsInfo_ColumnMarketName;
            datatable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType(RTTResources.RTTManagerAccounts_GridViewColumnAccountNumberType);
            column.ColumnName = RTTResources.DataTableMarketsInfo_ColumnTimezone;
            datatable.Columns.Add(column);

            // Create new DataRow objects and add to DataTable.
            DataRow row;
            // Each child must hold both a market and a time zone element; a child missing either
            // makes the value lookup throw.
            var tzones = doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileTimezonesElementName).Elements();

            foreach (XElement element in tzones)
            {
                row = datatable.NewRow();

                row[RTTResources.DataTableMarketsInfo_ColumnMarketName] = element.Element(RTTResources.DataTableMarketsInfo_ColumnMarketName).Value;
                row[RTTResources.DataTableMarketsInfo_ColumnTimezone] = element.Element(RTTResources.DataTableMarketsInfo_ColumnTimezone).Value;

                datatable.Rows.Add(row);
            }

            return datatable;
        }

        /// <summary>
        /// Returns the time zone of the first entry whose market name equals the argument exactly,
        /// case included; when none matches, the NoneString resource is returned.
        /// </summary>
        public static string GetTimeZone(string marketName)
        {
            string result = RTTResources.NoneString;

            var data = doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileTimezonesElementName).Elements();
            foreach (XElement xml in data)
            {
                if (marketName == xml.Element(RTTResources.DataTableMarketsInfo_ColumnMarketName).Value)
                {

                    result = xml.Element(RTTResources.DataTableMarketsInfo_ColumnTimezone).Value;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the Timezones section from the table rows in their current order, replacing
        /// every earlier entry, then saves.
        /// </summary>
        public static void ModifyTimeZone(DataTable marketInfo)
        {
            doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileTimezonesElementName).RemoveNodes();

            XElement x;
            
            foreach (DataRow row in marketInfo.Rows)
            {
                 // A row whose market or time zone cell is empty holds DBNull, and the string cast
                 // then throws; by then the old entries are already removed in memory.
                 x = new XElement(RTTResources.ModifyTimeZonesRootXElementName,
                    new XElement(RTTResources.DataTableMarketsInfo_ColumnMarketName, (string)row[RTTResources.DataTableMarketsInfo_ColumnMarketName]),
                    new XElement(RTTResources.DataTableMarketsInfo_ColumnTimezone, (string)row[RTTResources.DataTableMarketsInfo_ColumnTimezone]));

                 doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileTimezonesElementName).Add(x);
            }
                        
            lock (doc)
            {
                doc.Save(_dataPath + RTTResources.RTTManagerDataFileName);
            }
        }

        /// <summary>
        /// Each setter stores the value as element text under Parameters and saves the file at
        /// once.
        /// </summary>
        public static void SetParameter(string parameter, string value)
        {
            SetValueInternal(parameter, value);
        }

        public static void SetParameter(string parameter, double value)
        {
            // ToString uses the current culture, so 1.5 is written as 1,5 under a culture with a
            // comma decimal separator; GetParameter parses with the current culture too.
            SetValueInternal(parameter, value.ToString());
        }

        public static void SetParameter(string parameter, bool value)
        {
            SetValueInternal(parameter, value.ToString());
        }

        /// <summary>
        /// The default is returned only when the element is absent; a present element gives its
        /// text, even when that text is empty.
        /// </summary>
        public static string GetParameter(string parameter, string defaultValue)
        {
            return GetValueInternal(parameter, defaultValue);
        }

        public static double GetParameter(string parameter, double defaultValue)
        {
            return Convert.ToDouble(GetValueInternal(parameter, defaultValue.ToString()));
        }

        public static bool GetParameter(string parameter, bool defaultValue)
        {
            // Convert.ToBoolean accepts only True or False, in any letter case, as written by
            // bool.ToString.
            return Convert.ToBoolean(GetValueInternal(parameter, defaultValue.ToString()));
        }

        /// <summary>
        /// The key is used as an XML element name directly under Parameters, so keys and elements
        /// map one to one.
        /// </summary>
        private static string GetValueInternal(string key, string defaultValue)
        {
            XElement element = doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileParametersElementName).Element(key);

            return element != null ? (string)element : defaultValue;
        }

        private static void SetValueInternal(string key, string value)
        {
            // Find
            XElement element = doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileParametersElementName).Element(key);

            // Check for exist
            if (element != null)
            {
                element.Value = value;
            }
            // Otherwise, create new element
            else
            {
                // The key becomes an element name, so a key that is not a valid XML name throws
                // here.
                element = new XElement(key, value);
                doc.Element(RTTResources.DataFileRootName).Element(RTTResources.DataFileParametersElementName).Add(element);
            }

            // The save happens on every call, so setting several parameters writes the file once
            // for each of them.
            lock (doc)
            {
                // Save
                doc.Save(_dataPath + RTTResources.RTTManagerDataFileName);
            }
        }
    }
}
