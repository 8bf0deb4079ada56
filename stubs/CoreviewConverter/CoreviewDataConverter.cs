// Stand-in for the outside Coreview file converter, which is not part of this project and whose
// file formats are not known. It converts nothing: each call checks that the source file exists,
// creates the output folder and writes there a file named after the source (.xaml or .xml) that
// holds no geometry, only the source's name, and returns that file's full path.
using System;
using System.IO;
using System.Security;

namespace Net.DalbeTor.SOLLETIX.Datapage.CoreviewConverter
{
    public static class CoreviewDataConverter
    {
        /// <summary>
        /// Writes an empty WPF Model3DGroup as the CAD XAML of the given .ctn file.
        /// </summary>
        public static string ConvertCtnToCadXamlFile(string ctnFileName, string outputDirectory)
        {
            return WriteOutput(ctnFileName, outputDirectory, ".xaml",
                "<Model3DGroup xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" />");
        }

        /// <summary>
        /// Writes a Coreview XML document naming the given .cto file.
        /// </summary>
        public static string ConvertCtoToCoreviewXmlFile(string ctoFileName, string outputDirectory)
        {
            return WriteOutput(ctoFileName, outputDirectory, ".xml",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine +
                "<Coreview Source=\"" + SecurityElement.Escape(Path.GetFileName(ctoFileName)) + "\" />");
        }

        private static string WriteOutput(string sourceFileName, string outputDirectory, string extension, string content)
        {
            if (!File.Exists(sourceFileName))
            {
                throw new FileNotFoundException("Coreview source file not found.", sourceFileName);
            }
            Directory.CreateDirectory(outputDirectory);
            string outputFileName = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(sourceFileName) + extension);
            File.WriteAllText(outputFileName, content);
            return Path.GetFullPath(outputFileName);
        }
    }
}
