/*
 * Extracts a zip archive, with a password, into a folder, and can delete it afterwards.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BravoRa.Engine.Utilities
{
    /// <summary>
    /// Unpacks a downloaded content package (ContentCompilerControl)
    /// </summary>
    public static class ZipUtility
    {
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            FastZip fastZip = new FastZip();
            fastZip.Password = password;
            fastZip.ExtractZip(zipPathAndFile, outputFolder, null);

            // This runs only after extraction returns, so a failed extraction throws first and
            // keeps the archive.
            if (deleteZipFile)
                File.Delete(zipPathAndFile);
        }
    }
}
