/*
 * Runs one full export: it connects, writes the part data, then writes every command the cursor
 * yields. All output goes to a temporary file that is renamed to the final name only after
 * EndFile, and a failed connection returns before any file is created.
 */
using System;
using System.Windows;
using System.IO;

namespace DataPageStats
{
    class PCDMISStatisticsTransport
    {
        private PCDMISAutomation PCDMIS = new PCDMISAutomation();
        private XMLDataBaseFile DatabaseFile;

        private void InitFile(string fileName)
        {
            DatabaseFile = new XMLDataBaseFile(fileName);
            Console.WriteLine("Creating New XML File:" + fileName);
            DatabaseFile.StartFile();
        }

        public void TransferStatistics()
        {
            // Setup our Transfer connections to automation first:
            bool bSuccess = SetupPrimaryAutomationConnections();
            if (!bSuccess)
            {
                return;
            }

            string filename = XMLDataBaseFile.GetXMLFileName();
            InitFile( filename + ".tmp" );
            PCDMIS.WritePartData(DatabaseFile);
            while ( PCDMIS.MoveToNextCommand() )
            {
                PCDMIS.WriteCommandDataToFile(DatabaseFile);
            }

            DatabaseFile.EndFile();
            // File.Move throws if the target already exists; an exception earlier in the loop
            // leaves only the .tmp file behind.
            File.Move(filename + ".tmp", filename);
        }



        private bool SetupPrimaryAutomationConnections()
        {
            if ( PCDMIS.ConnectToApplication() && PCDMIS.ConnectToActivePartProgram() )
            {
                return true;
            }

            return false;

        }
    }
}
