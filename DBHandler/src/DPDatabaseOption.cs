using System.ComponentModel;

namespace DBHandler
{
    /// <summary>
    /// Which database the data goes to: its engine and its ADO.NET connection string.
    /// </summary>
    public partial class DPDatabaseOption : INotifyPropertyChanged
    {
        private DPDatabaseType _databaseType = DPDatabaseType.SQLServer;

        // The local SQL Express instance that the installer sets up.
        private string _connectionParam = @"Data Source=.\SQLEXPRESS;Initial Catalog=DataPage;Integrated Security=True";

        public DPDatabaseType DatabaseType
        {
            get { return _databaseType; }
            set
            {
                if (_databaseType != value)
                {
                    _databaseType = value;
                    SendPropertyChanged("DatabaseType");
                }
            }
        }

        public string ConnectionParam
        {
            get { return _connectionParam; }
            set
            {
                if (_connectionParam != value)
                {
                    _connectionParam = value;
                    SendPropertyChanged("ConnectionParam");
                }
            }
        }

        /// <summary>
        /// The connection parameter is the connection string itself.
        /// </summary>
        public string GetConnectionString()
        {
            return _connectionParam;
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
