using System.Timers;
using DBHandler;

namespace DataImporter
{
    /// <summary>
    /// Hooks the auto-check timer to GlobalSettings.AutoCheckTimer_Elapsed.
    /// </summary>
    public class GlobSettingTimeElapseWrapper
    {
        public GlobSettingTimeElapseWrapper(Timer timer, GlobalSettings settings)
        {
            timer.Elapsed += settings.AutoCheckTimer_Elapsed;
        }
    }

    /// <summary>
    /// Hooks the database option's changes to GlobalSettings.DatabaseOption_PropertyChanged.
    /// </summary>
    public class GlobSettingDataBaseConnectChangedWrapper
    {
        public GlobSettingDataBaseConnectChangedWrapper(DPDatabaseOption option, GlobalSettings settings)
        {
            option.PropertyChanged += settings.DatabaseOption_PropertyChanged;
        }
    }
}
