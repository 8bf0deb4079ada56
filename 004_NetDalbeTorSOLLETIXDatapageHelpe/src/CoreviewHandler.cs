/*
 * Thin static wrappers that pass a source file and an output directory to CoreviewDataConverter
 * and return its result, routing any exception to ExceptionHandler.ThrowException.
 */
using System;
using Net.DalbeTor.SOLLETIX.Datapage.CoreviewConverter;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class CoreviewHandler
    {
        public static string ConvertCtnToCadXamlFile(string ctnFileName, string outputDirectory)
        {
            try
            {
                return CoreviewDataConverter.ConvertCtnToCadXamlFile(ctnFileName, outputDirectory);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);

                // Reached only if ExceptionHandler.ThrowException returns instead of throwing; the
                // caller then receives null.
                return null;
            }
        }

        public static string ConvertCtoToCoreviewXmlFile(string ctoFileName, string outputDirectory)
        {
            try
            {
                return CoreviewDataConverter.ConvertCtoToCoreviewXmlFile(ctoFileName, outputDirectory);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);

                return null;
            }
        }
    }
}
