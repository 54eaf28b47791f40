/*
 * Fetches game content from a server whose addresses are read from an XML file. One button
 * downloads the content project file synchronously. The other reads that file's Compile entries,
 * starts an asynchronous download for each listed file, and then downloads a password-protected
 * package that is unzipped once it arrives. The project must be downloaded before the files,
 * because the second step reads it from disk. All transfers use one account and report into one
 * static ProgressBar taken from the most recently constructed control, so a control must exist
 * before any download starts.
 */
using System;
using System.Net;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace BravoRa.App
{
    public partial class ContentCompilerControl : UserControl
    {
        static string contentFileName = "Content.contentproj";
        static string zipFileName = "G2L.zip";
        static string zipPassWord = "<zip-password>";
        /// <summary>
        /// These initializers call ContentServer during static initialization, so a missing file or
        /// attribute surfaces as a TypeInitializationException on the first use of the class. Both
        /// addresses must end with a separator, because file names are appended to them directly.
        /// </summary>
        static string server_Zip = ContentServer("zip");
        static string server_Files = ContentServer("files");

        static string userName = "<user-name>";
        static string password = "<password>";

        /// <summary>
        /// When empty, downloads land relative to the current directory; a non-empty value must end
        /// with a separator, for the same reason as the server addresses.
        /// </summary>
        static string localPath = "";

        private static ProgressBar progress;

        // The content server's addresses are read from _xml/ContentServer.xml
        static string ContentServer(string name)
        {
            // The file is loaded again on each call; if the named attribute is absent, the indexer
            // returns null and Value throws.
            XmlDocument settings = new XmlDocument();
            settings.Load("_xml/ContentServer.xml");
            return settings.DocumentElement.Attributes[name].Value;
        }

        public ContentCompilerControl()
        {
            InitializeComponent();
            // This overwrites the static reference, so when several controls exist, every callback
            // drives the bar of the last one built.
            progress = progressBarZipDownload;
            progress.Minimum =0;
            progress.Maximum = 100;
            progress.BackColor = Color.LightBlue;
        }

        private void buttonDownloadContentProject_Click_1(object sender, EventArgs e)
        {
            DownloadContentProject();
        }

        private void buttonDownloadContent_Click(object sender, EventArgs e)
        {
            DownloadContentFiles();
        }



        public static void DownloadContentProject()
        {
            WebClient webClient = new WebClient();

            try
            {
                webClient.Credentials = new NetworkCredential(userName, password);
                // This blocks the calling thread until the file is written. Only a WebException is
                // caught and printed; any other failure reaches the caller.
                webClient.DownloadFile(server_Files + contentFileName, localPath + contentFileName);
            }
            catch (WebException e)
            {
                Console.WriteLine(e);
            }

            webClient.Dispose();
        }



        public static void DownloadContentFiles()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Reads the file that DownloadContentProject saved; if it is absent, the catch
                // below prints the exception and no download starts.
                xmlDoc.Load(localPath + contentFileName);

                // Only the path Project, ItemGroup, Compile is visited, matching on node names;
                // elements anywhere else are ignored.
                foreach (XmlNode node in xmlDoc.ChildNodes)
                {
                    if (node.Name == "Project")
                    {
                        foreach (XmlNode subNode in node.ChildNodes)
                        {
                            if (subNode.Name == "ItemGroup")
                            {
                                foreach (XmlNode fileNode in subNode.ChildNodes)
                                {
                                    if (fileNode.Name == "Compile")
                                    {
                                        // An entry without an Include attribute throws here, and
                                        // the outer catch then abandons every later entry and the
                                        // package.
                                        string fileName = fileNode.Attributes["Include"].Value;
                                        string directory = "";
                                        int indexOfSlash = fileName.IndexOf("\\");
                                        int saveIndex = indexOfSlash;
                                        // Finds the last backslash. For Textures\Rock\a.png the
                                        // loop visits 8 and then 13, leaving saveIndex at 13, so
                                        // directory becomes Textures\Rock\ with local separators
                                        // and fileName becomes a.png. With no backslash, saveIndex
                                        // stays -1, directory is empty and fileName is the whole
                                        // string.
                                        while (indexOfSlash != -1)
                                        {
                                            saveIndex = indexOfSlash;
                                            indexOfSlash = fileName.IndexOf("\\", saveIndex + 1);
                                        }
                                        if (indexOfSlash == -1)
                                        {
                                            // The local folder with this system's separator (Mono maps no '\' in folder calls)
                                            directory = fileName.Substring(0, saveIndex + 1).Replace('\\', Path.DirectorySeparatorChar);
                                            fileName = fileName.Substring(saveIndex + 1, fileName.Length - (saveIndex + 1));
                                        }

                                        // Entries that resolve outside the base folder, for
                                        // example through .. segments, are printed and skipped
                                        // before any folder is created or any download starts.
                                        if (!IsInsideLocalPath(directory + fileName))
                                        {
                                            Console.WriteLine("Skipping content file outside the local path: {0}", directory + fileName);
                                            continue;
                                        }

                                        // A file at the project's root needs no folder
                                        if (localPath + directory != "" && !Directory.Exists(localPath + directory))
                                        {
                                            // CreateDirectory builds every missing level of the
                                            // path in one call.
                                            DirectoryInfo di = Directory.CreateDirectory(localPath + directory);
                                            Console.WriteLine("The directory was created successfully at {0}.", Directory.GetCreationTime(localPath + directory));
                                        }
                                        
                                        // Returns as soon as the transfer starts, so all the files
                                        // download at the same time and may finish in any order.
                                        ContentCompilerControl.DownLoadFileInBackground(server_Files + directory + fileName, localPath + directory + fileName);
                                    }
                                }
                            }
                        }
                    }
                }

                // Then the package, unzipped when its download completes
                ContentCompilerControl.DownLoadFileInBackground(server_Zip + zipFileName, localPath + zipFileName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        // Checks that a path from the content project resolves below the local path
        private static bool IsInsideLocalPath(string relativePath)
        {
            // An empty localPath resolves against the current directory. The appended separator
            // stops a sibling such as C:\data2 from passing as inside C:\data by prefix alone; the
            // comparison ignores case.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(localPath) ? "." : localPath);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            // For ..\x with an empty localPath and a current directory of C:\app, this yields
            // C:\x, which fails the prefix test against C:\app\.
            string fullPath = Path.GetFullPath(localPath + relativePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        // Starts an asynchronous download of a single file
        public static void DownLoadFileInBackground(string serverAddress, string localAddress)
        {
           // Each file gets its own WebClient so the transfers can run independently, since one
           // WebClient handles only one pending operation at a time.
           WebClient webClient = new WebClient();
           // Each file is fetched with the account the project download uses
           webClient.Credentials = new NetworkCredential(userName, password);

           Uri uri = new Uri(serverAddress);

            // Specify a progress notification handler
           webClient.DownloadFileCompleted +=new AsyncCompletedEventHandler(DownloadFileCallback);
           webClient.DownloadProgressChanged += DownloadProgressCallback;

           // The local path doubles as the user state, which DownloadFileCallback compares against
           // to recognise the package. When the download is started from the UI thread, the
           // completion and progress events come back through its synchronization context, which
           // lets the callbacks set the ProgressBar directly.
           webClient.DownloadFileAsync(uri, localAddress, localAddress);
        }

        private static void DownloadFileCallback(object sender, AsyncCompletedEventArgs e)
        {
            // A failed download reports its error and leaves the bar as it is
            if (e.Error != null)
            {
                Console.WriteLine("Error Downloading File: {0}", e.Error);
                return;
            }

            // The bar turns green on every successful completion, not only after the last one.
            progress.BackColor = Color.LightGreen;
            Console.WriteLine("Download Complete");

            // The package is unzipped once its own download is complete
            if ((string)e.UserState == localPath + zipFileName)
                BravoRa.Engine.Utilities.ZipUtility.UnZipFiles(localPath + zipFileName, localPath + "Demo", zipPassWord, true);
        }

        private static void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            // Every active download writes its own percentage here, so while several are running
            // the bar shows whichever reported last.
            progress.Value = e.ProgressPercentage;
        }

        private static void UploadProgressCallback (object sender, UploadProgressChangedEventArgs e)
        {
            // Displays the operation identifier, and the transfer progress.
            Console.WriteLine("{0}    uploaded {1} of {2} bytes. {3} % complete...",
                (string)e.UserState,
                e.BytesSent,
                e.TotalBytesToSend,
                e.ProgressPercentage);
        }
    }
}
