using Microsoft.Win32;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using System;

namespace DBHandler
{
    /// <summary>
    /// The local SQL Express instance, as SQL Server keeps it in the registry: the instance name
    /// SQLEXPRESS maps to an instance id, under which the TCP protocol is switched on or off.
    /// </summary>
    public partial class DPDatabaseOption
    {
        private const string SQLServerKeyInReg = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        private const string SQLExpressInstanceName = "SQLEXPRESS";

        public static bool SQLExpressIsInstalled()
        {
            try
            {
                return !string.IsNullOrEmpty(GetSQLExpressInstanceId());
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return false;
            }
        }

        public static bool SQLExpressIsSupportingTCPProtocol()
        {
            try
            {
                string instanceId = GetSQLExpressInstanceId();
                if (string.IsNullOrEmpty(instanceId))
                    return false;
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(GetTcpKeyInReg(instanceId)))
                {
                    return rk != null && Convert.ToInt32(rk.GetValue("Enabled", 0)) == 1;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return false;
            }
        }

        /// <summary>
        /// Turns TCP on for the SQLEXPRESS instance; the service takes it up on its next start.
        /// </summary>
        public static bool TryToEnableSQLExpressTCPSupport()
        {
            try
            {
                string instanceId = GetSQLExpressInstanceId();
                if (string.IsNullOrEmpty(instanceId))
                    return false;
                using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(GetTcpKeyInReg(instanceId)))
                {
                    rk.SetValue("Enabled", 1, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return false;
            }
        }

        private static string GetSQLExpressInstanceId()
        {
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(SQLServerKeyInReg + @"\Instance Names\SQL"))
            {
                return rk == null ? null : rk.GetValue(SQLExpressInstanceName) as string;
            }
        }

        private static string GetTcpKeyInReg(string instanceId)
        {
            return SQLServerKeyInReg + "\\" + instanceId + @"\MSSQLServer\SuperSocketNetLib\Tcp";
        }
    }
}
