using System;

namespace DBHandler
{
    // The importers of the other kinds of stats file. They claim their files by extension; their
    // reading is not written yet, so an enabled one records the file as not imported.

    public class ImportDataFromLegacyDP : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".dat"; }
        }

        protected override void Import(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public class ImportDataFromCSV : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".csv"; }
        }

        protected override void Import(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public class ImportDataFromDMO : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".dmo"; }
        }

        protected override void Import(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public class ImportDataFromRTF : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".rtf"; }
        }

        protected override void Import(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public class ImportDataFromMitutoyoTextFile : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".txt"; }
        }

        protected override void Import(string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
