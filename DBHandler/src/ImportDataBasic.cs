using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DBHandler
{
    /// <summary>
    /// An importer of one kind of stats file into the database. It claims its files by their
    /// extension, and keeps its enable flag in its own settings element (named by KeyName).
    /// </summary>
    public abstract class ImportDataBasic : INotifyPropertyChanged
    {
        private bool _isEnabled;
        private List<Transaction> _transactionImported = new List<Transaction>();

        protected DataPageDataContext DB { get; private set; }

        /// <summary>
        /// The extension of the files this importer reads, with its dot.
        /// </summary>
        protected abstract string FileExtension { get; }

        /// <summary>
        /// Reads the file and stores its transactions, adding each to TransactionImported.
        /// </summary>
        protected abstract void Import(string fileName);

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    SendPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// The name of this importer's settings element.
        /// </summary>
        public string KeyName
        {
            get { return GetType().Name; }
        }

        public XElement PropertiesElement { get; set; }

        /// <summary>
        /// The transactions stored by the last ImportAtOnce call.
        /// </summary>
        public List<Transaction> TransactionImported
        {
            get { return _transactionImported; }
        }

        public bool IsThisKindofFile(string fileName)
        {
            return string.Equals(Path.GetExtension(fileName), FileExtension, StringComparison.OrdinalIgnoreCase);
        }

        public void SetDB(DataPageDataContext db)
        {
            DB = db;
        }

        public void ImportAtOnce(string fileName)
        {
            _transactionImported = new List<Transaction>();
            Import(fileName);
        }

        /// <summary>
        /// Stores a transaction read from a file, whose part and variables are given by name and
        /// revision only: they are found in the database or added. The stored transaction is added
        /// to TransactionImported.
        /// </summary>
        protected void StoreTransaction(Transaction transaction)
        {
            transaction.Part = DB.RetrievePart(transaction.Part.Part_Name, transaction.Part.Part_Revision);
            foreach (TransactionValue value in transaction.Values)
            {
                Variable variable = value.Variable;
                value.Variable = DB.RetrieveVariable(transaction.Part, variable.Variable_Name, variable.Variable_Axis, variable.Nominal, variable.Plus_Tol, variable.Minus_Tol);
            }
            DB.InsertTransaction(transaction);
            TransactionImported.Add(transaction);
        }

        /// <summary>
        /// A measured value of the variable of that name and axis, for StoreTransaction.
        /// </summary>
        protected static TransactionValue NewValue(string name, string axis, double? nominal, double? plusTol, double? minusTol, double? measured)
        {
            return new TransactionValue()
            {
                Variable = new Variable() { Variable_Name = name, Variable_Axis = axis, Nominal = nominal, Plus_Tol = plusTol, Minus_Tol = minusTol },
                Measured = measured
            };
        }

        /// <summary>
        /// A number written with the invariant culture; a value that is not given (null or empty)
        /// reads as null.
        /// </summary>
        protected static double? ReadNumber(string value)
        {
            return string.IsNullOrEmpty(value) ? (double?)null : double.Parse(value, CultureInfo.InvariantCulture);
        }

        public void LoadProperties(XElement element)
        {
            IsEnabled = XMLFile.ReadAttributeValueAsBool(element, "IsEnabled", "Value", _isEnabled);
        }

        public void SaveProperties(XElement element)
        {
            XMLFile.RetrieveElement(element, "IsEnabled").SetAttributeValue("Value", _isEnabled.ToString());
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
