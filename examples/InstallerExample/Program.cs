using System;
using System.Collections;
using System.Configuration.Install;

namespace InstallerExample
{
    /// <summary>
    /// Does the installer host's part: builds the installer plug-in with the parameters given on the
    /// command line, e.g. /DEMODATABASEISSELECTED=1 /OriginalDatabase=/media/Setup.msi, and raises its
    /// commit step.
    /// </summary>
    public static class Program
    {
        // Under Mono Installer.Commit raises no events; only the protected OnCommitted raises
        // Committed, so the host reaches it through this subclass.
        private class HostedInstaller : InstallerHelper.InstallerHelper
        {
            public void RaiseCommitted(IDictionary savedState)
            {
                OnCommitted(savedState);
            }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            using (HostedInstaller installer = new HostedInstaller())
            {
                // Mono's InstallContext parses arguments unlike .NET's (the '/' stays in the name,
                // values are lowercased, "1" becomes "true"), so the host fills in the parameters as
                // .NET's parse does.
                installer.Context = new InstallContext();
                foreach (string arg in args)
                {
                    string[] pair = arg.TrimStart('/', '-').Split(new char[] { '=' }, 2);
                    installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "true";
                }
                try
                {
                    installer.RaiseCommitted(new Hashtable());
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    // The step's last line reads its caption through DPApplication.GetAppResource,
                    // whose body names WPF's Application: Mono has no WPF, so it fails here, after
                    // the SQL Express steps have run.
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
