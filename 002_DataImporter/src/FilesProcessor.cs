/*
 * Scans a configured directory and hands each file to the first importer in a fixed list that
 * recognises it. Transactions from every imported file are collected, optionally exported to MDI,
 * and passed to DataImportFinished subscribers. Each handled file is then moved, deleted or
 * renamed. A lazily created singleton keeps the database context and the importer list across
 * runs, and the context is rebuilt when the configured connection string changes. A run that
 * StartProcessXMLFiles admits ends with EndProcessXMLFiles in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DBHandler;


using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
namespace DataImporter
{
    public class FilesProcessor
    {
        private static FilesProcessor _current;
        private DataPageDataContext _DB;
        private List<ImportDataBasic> _importDataImps;
        /// <summary>
        /// Created on first access and reused afterwards, so the cached context and importer list
        /// persist between runs.
        /// </summary>
        public static FilesProcessor Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new FilesProcessor();
                }
                return _current;
            }
        }

        /// <summary>
        /// Built from the settings current at first access. ProcessXMLFiles clears _DB when the
        /// connection string changes, so the next access here builds a fresh context.
        /// </summary>
        public DataPageDataContext DB
        {
            get
            {
                if (_DB == null)
                {
                    _DB = new DataPageDataContext(GlobalSettings.Current.DatabaseOption.GetConnectionString());
                    _DB.DatabaseOption = GlobalSettings.Current.DatabaseOption;
                }
                return _DB;
            }
        }
        /// <summary>
        /// Order matters because the scan stops at the first importer whose IsThisKindofFile
        /// matches. A disabled importer listed earlier therefore claims its files and keeps later
        /// importers from seeing them.
        /// </summary>
        public List<ImportDataBasic> ImportDataImps
        {
            get
            {
                if (_importDataImps == null)
                {
                    _importDataImps = new List<ImportDataBasic>()
                                          {
                                              new ImportDataFromLegacyDP(){IsEnabled = false},

                                              new ImportDataFromCSV(){IsEnabled = false},

                                              new ImportDataFromDMO(){IsEnabled = false},

                                              new ImportDataFromXML(){IsEnabled = true},

                                              new ImportDataFromRTF(){IsEnabled = false},

                                              new ImportDataFromMitutoyoTextFile(){IsEnabled = false}
                                          };
                }
                return _importDataImps;
            }
        }
        /// <summary>
        /// The argument must be a boxed bool, because the finally block casts it directly.
        /// </summary>
        public void ProcessXMLFilesInCurrentDirectory(object needShowSuccessMessageBox)
        {
            if (!GlobalSettings.Current.StartProcessXMLFiles())
                return;
            try
            {
                // Settings are refreshed first so that the connection string comparison below sees
                // current values.
                GlobalSettings.Current.Refresh();                

                // Reading _DB rather than DB avoids building a context just to compare it. Once
                // nulled, the DB getter below recreates it with the new connection string.
                if (_DB != null && DB.Connection.ConnectionString != GlobalSettings.Current.DatabaseOption.GetConnectionString())
                {
                    _DB.Connection.Dispose();
                    _DB = null;
                 }

                // The return still runs the finally block, so EndProcessXMLFiles is reached.
                if (!DB.DatabaseIsAvailable())
                {
                    return;
                }

                DirectoryInfo dir = new DirectoryInfo(GlobalSettings.Current.DirectoryForStatsFiles);
                FileInfo[] filesInCurrentDirectory = dir.GetFiles();

                List<Transaction> transactions = new List<Transaction>();
                foreach (FileInfo InputFile in filesInCurrentDirectory)
                {
                    foreach (ImportDataBasic impData in ImportDataImps)
                    {
                        if (impData.IsThisKindofFile(InputFile.FullName))
                        {
                            // A file matched by a disabled importer is skipped without
                            // disposition, so it stays in the directory and is seen again on the
                            // next run.
                            if (!impData.IsEnabled)
                                break;

                            try
                            {
                                GlobalSettings.Current.WriteLog(string.Format("Begin processing file \"{0}\"", InputFile.FullName));

                                // The shared context is handed to the importer before each import,
                                // so every importer works against the current connection.
                                impData.SetDB(DB);

                                impData.ImportAtOnce(InputFile.FullName);

                                transactions.AddRange(impData.TransactionImported);


                                GlobalSettings.Current.WriteLog("Finish processing");

                                if (GlobalSettings.Current.ExportMDIFiles)
                                {
                                    GlobalSettings.Current.WriteLog("Begin Export To MDI file");
                                    GlobalSettings.Current.ExportToMDI(impData.TransactionImported);
                                    GlobalSettings.Current.WriteLog("Finish processing");
                                }
                            }
                            catch (Exception ex)
                            {
                                // If the handler returns instead of throwing, processing continues
                                // to disposition and the next file.
                                ExceptionHandler.ThrowException(ex);
                            }

                            // Disposition follows the try/catch, so the file is moved or deleted
                            // even when its import raised an exception that the handler did not
                            // rethrow.
                            MoveFileToDisposition(InputFile);
                            break;
                        }
                    }
                }
                // Receives transactions accumulated over all files in the run. The list may be
                // empty.
                if (DataImportFinished != null)
                    DataImportFinished(transactions);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
            finally
            {
                GlobalSettings.Current.EndProcessXMLFiles((bool)needShowSuccessMessageBox);
            }
        }
        private void MoveFileToDisposition(FileInfo FileItem)
        {

            // Any disposition type other than the three handled here leaves the file where it is.
            if (GlobalSettings.Current.FileDispositionType == FileDispositionTypes.MoveToDirectory)
            {
                string fileName = Path.GetFileNameWithoutExtension(FileItem.Name);
                string extension = Path.GetExtension(FileItem.Name);
                // The name is joined with a backslash. For example, report.xml is tried as
                // <handled>\report.xml, then report_1.xml, report_2.xml and so on, until a free
                // name is found.
                string fileFullName = string.Format("{0}\\{1}{2}", GlobalSettings.Current.DirectoryForHandledFiles, fileName, extension);

                int index = 1;
                while (true)
                {
                    if (!File.Exists(fileFullName))
                    {
                        FileItem.MoveTo(fileFullName);
                        break;
                    }
                    // Placeholder {3} is the index and goes before the extension {2}.
                    fileFullName = string.Format("{0}\\{1}_{3}{2}", GlobalSettings.Current.DirectoryForHandledFiles, fileName, extension, index);
                    index++;
                }
            }
            else if (GlobalSettings.Current.FileDispositionType == FileDispositionTypes.Delete)
            {
                FileItem.Delete();
            }
            else if (GlobalSettings.Current.FileDispositionType == FileDispositionTypes.RenameToExtension)
            {
                // The configured extension is appended to the full name. For example, data.xml
                // with "done" becomes data.xml.done, and on a clash data.xml_1.done, then
                // data.xml_2.done.
                string fileFullName = string.Format("{0}.{1}", FileItem.FullName, GlobalSettings.Current.ExtensionNameForRename);
                int index = 1;
                while (true)
                {
                    if (!File.Exists(fileFullName))
                    {
                        FileItem.MoveTo(fileFullName);
                        break;
                    }
                    fileFullName = string.Format("{0}_{2}.{1}", FileItem.FullName, GlobalSettings.Current.ExtensionNameForRename, index);
                    index++;
                }
            }
            
        }
        /// <summary>
        /// Signature of the handler that receives a run's combined transaction list.
        /// </summary>
        public delegate void DataImportFinishedEvent(List<Transaction> transactions);
        public event DataImportFinishedEvent DataImportFinished;
    }
}
