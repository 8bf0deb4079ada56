using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using DBHandler;
using Microsoft.Win32;
using Xunit;

// The tests register an SQLEXPRESS instance of their own in (Mono's) registry and restore what was
// there afterwards.
public class InstallerHelperTests : IDisposable
{
    private const string SQLServerKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
    private const string InstanceId = "MSSQL.InstallerHelperTests";
    private const string TcpKey = SQLServerKey + @"\" + InstanceId + @"\MSSQLServer\SuperSocketNetLib\Tcp";

    private readonly bool _sqlServerKeyExisted;
    private readonly object _previousInstanceId;

    // Under Mono Installer.Commit raises no events; only the protected OnCommitted raises Committed.
    private class HostedInstaller : InstallerHelper.InstallerHelper
    {
        public void RaiseCommitted()
        {
            OnCommitted(new Hashtable());
        }
    }

    public InstallerHelperTests()
    {
        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(SQLServerKey))
        {
            _sqlServerKeyExisted = rk != null;
        }
        using (RegistryKey names = Registry.LocalMachine.CreateSubKey(SQLServerKey + @"\Instance Names\SQL"))
        {
            _previousInstanceId = names.GetValue("SQLEXPRESS");
            names.SetValue("SQLEXPRESS", InstanceId);
        }
    }

    public void Dispose()
    {
        if (!_sqlServerKeyExisted)
        {
            Registry.LocalMachine.DeleteSubKeyTree(SQLServerKey, false);
            return;
        }
        Registry.LocalMachine.DeleteSubKeyTree(SQLServerKey + @"\" + InstanceId, false);
        using (RegistryKey names = Registry.LocalMachine.CreateSubKey(SQLServerKey + @"\Instance Names\SQL"))
        {
            if (_previousInstanceId == null)
                names.DeleteValue("SQLEXPRESS", false);
            else
                names.SetValue("SQLEXPRESS", _previousInstanceId);
        }
    }

    private static void SetTcp(int enabled)
    {
        using (RegistryKey tcp = Registry.LocalMachine.CreateSubKey(TcpKey))
        {
            tcp.SetValue("Enabled", enabled, RegistryValueKind.DWord);
        }
    }

    private static object ReadTcp()
    {
        using (RegistryKey tcp = Registry.LocalMachine.OpenSubKey(TcpKey))
        {
            return tcp.GetValue("Enabled");
        }
    }

    // The demo database is selected but SQL Express is installed, so no setup box is offered. The
    // step's last line reads its caption through DPApplication.GetAppResource, whose body names WPF's
    // Application: Mono cannot load PresentationFramework, so the step ends there with that failure
    // (after the registry work, and before the error box, which would show nothing anyway).
    private static void Commit()
    {
        Assert.True(DPDatabaseOption.SQLExpressIsInstalled());
        var installer = new HostedInstaller();
        installer.Context = new InstallContext();
        installer.Context.Parameters["DEMODATABASEISSELECTED"] = "1";
        var wpfMissing = Assert.Throws<FileNotFoundException>(() => installer.RaiseCommitted());
        Assert.Contains("PresentationFramework", wpfMissing.Message);
    }

    [Fact]
    public void CommitTurnsOnTcpOfInstalledSQLExpress()
    {
        SetTcp(0);
        Assert.False(DPDatabaseOption.SQLExpressIsSupportingTCPProtocol());
        Commit();
        Assert.Equal(1, ReadTcp());
        Assert.True(DPDatabaseOption.SQLExpressIsSupportingTCPProtocol());
    }

    [Fact]
    public void CommitLeavesTcpThatIsAlreadyOn()
    {
        SetTcp(1);
        Assert.True(DPDatabaseOption.SQLExpressIsSupportingTCPProtocol());
        Commit();
        Assert.Equal(1, ReadTcp());
    }
}
