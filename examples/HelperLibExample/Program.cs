/*
 * Keeps a run counter in a settings XML file under the temp folder and saves it after each run. It
 * then saves an ExportOptions object whose Decimals is that run count, loads it back and prints
 * both fields. Last, it prints a column name and records an error, then shows HasError.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace HelperLibExample
{
    // A settings object that saves itself through DPSerializer.
    public class ExportOptions : ISerializableObject
    {
        /// <summary>
        /// The 4 here is the same default that Save and Load pass for Decimals.
        /// </summary>
        public int Decimals = 4;
        public string Folder;

        public string ObjectID { get; set; }

        public void Save(DPSerializerNode serializerNode)
        {
            serializerNode.SaveData_Int("Decimals", Decimals, 4);
            serializerNode.SaveData_String("Folder", Folder);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            // These keys must match the ones written in Save for the values to come back.
            Decimals = serializerNode.LoadData_Int("Decimals", 4);
            Folder = serializerNode.LoadData_String("Folder");
        }
    }

    // Writes and reads a settings file with XMLFile, saves and reloads an object with
    // DPSerializer, and records an error with ExceptionHandler.
    internal static class Program
    {
        private static void Main()
        {
            string folder = DPApplication.ForceCreateDirectory(Path.Combine(Path.GetTempPath(), "HelperLibExample"));
            string settingsFile = Path.Combine(folder, "GlobalSettings.xml");

            // With no file yet, an empty document is used, so the first run reads the default 0
            // and counts run 1.
            XDocument doc = File.Exists(settingsFile) ? XDocument.Load(settingsFile) : new XDocument();
            XElement root = doc.RetrieveElement("GlobalSettings");
            int runs = root.ReadAttributeValueAsInt("Runs", "Value", 0) + 1;
            root.RetrieveElement("Runs").SetAttributeValue("Value", runs.ToString());
            doc.Save(settingsFile);
            Console.WriteLine("{0}: run {1}", settingsFile, runs);

            string objectFile = Path.Combine(folder, "ExportOptions.xml");
            // Decimals takes the run count, so the reloaded value changes each run and shows the
            // round trip.
            new DPSerializer().Save(objectFile, new object[] { new ExportOptions { Decimals = runs, Folder = folder } });
            ExportOptions loaded = (ExportOptions)DPSerializer.LoadSingleObject(objectFile);
            Console.WriteLine("{0}: Decimals {1}, Folder {2}", objectFile, loaded.Decimals, loaded.Folder);
            // On the first run this passes 26.
            Console.WriteLine("column {0} is {1}", runs + 25, DPApplication.ConvertIntToColumnName(runs + 25));

            // HasError is printed right after, to show its state following this call.
            ExceptionHandler.ThrowException("A recorded error does not stop the program.");
            Console.WriteLine("HasError: {0}", ExceptionHandler.HasError);
        }
    }
}
