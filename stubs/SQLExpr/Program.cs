// Stand-in for SQL Express's setup (SQLExpr.exe), which cannot be had here. It installs no server: it
// registers the instance SQLEXPRESS in the registry as the setup does, under the next free instance id
// (MSSQL.1, MSSQL.2, ...), with the TCP protocol off as SQL Express ships. An instance SQLEXPRESS that
// is already registered is left alone and the setup fails (exit code 1).
using Microsoft.Win32;
using System;

namespace SQLExpr
{
    public static class Program
    {
        private const string SQLServerKeyInReg = @"SOFTWARE\Microsoft\Microsoft SQL Server";

        public static int Main(string[] args)
        {
            using (RegistryKey names = Registry.LocalMachine.CreateSubKey(SQLServerKeyInReg + @"\Instance Names\SQL"))
            {
                if (names.GetValue("SQLEXPRESS") != null)
                {
                    Console.WriteLine("The instance SQLEXPRESS is already installed.");
                    return 1;
                }
                int number = 1;
                while (Array.IndexOf(Array.ConvertAll(names.GetValueNames(), n => names.GetValue(n) as string), "MSSQL." + number) >= 0)
                    number++;
                string instanceId = "MSSQL." + number;
                using (RegistryKey tcp = Registry.LocalMachine.CreateSubKey(SQLServerKeyInReg + "\\" + instanceId + @"\MSSQLServer\SuperSocketNetLib\Tcp"))
                {
                    tcp.SetValue("Enabled", 0, RegistryValueKind.DWord);
                }
                names.SetValue("SQLEXPRESS", instanceId);
                Console.WriteLine("Installed SQLEXPRESS as " + instanceId + ".");
            }
            return 0;
        }
    }
}
