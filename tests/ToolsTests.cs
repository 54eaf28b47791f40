/*
 * Drives the editor tools, panels and library classes directly, without showing a form. The Click
 * helpers raise a control's Click handlers through reflection, and WaitFor pumps the message loop
 * while background work finishes. The network tests start a listener on a loopback port chosen by
 * the OS, serve it from a worker thread, and let the code under test act as the client. The tests
 * share process state: files in the working directory, the static BravoRaEngine.objectLibrary,
 * PATH, Console.Out and the thread's synchronization context. Each test resets or restores the
 * parts it touches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BravoRa.App;
using BravoRa.Engine;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Networking;
using BravoRa.Engine.Utilities.Cryptography;
using BravoRa.Game.HighScores;
using CSTextEditor;
using Xunit;

namespace BravoRa.Tests
{
    // Tools, editor panels and library calls (J16, J21 to J28)
    public class ToolsTests
    {
        // The button's Click, as a click on it raises it (PerformClick needs a shown form)
        static void Click(Control parent, string buttonName)
        {
            // Find with searchAllChildren true matches controls at any depth. If the name is
            // absent the array is empty, and [0] throws, which fails the test.
            Click(parent.Controls.Find(buttonName, true)[0]);
        }

        internal static void Click(Control button)
        {
            // OnClick is protected, so it is reached through reflection. Calling it runs every
            // handler attached to Click.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        // The browser stand-in (stubs/iexplore) on PATH, with an empty iexplore.log to report to
        internal static void BrowserOnPath()
        {
            // Walks up from the working directory until a folder holds stubs/iexplore. If none
            // does, GetDirectoryName returns null at the root and Path.Combine throws, so the loop
            // cannot spin forever.
            string stubs = Directory.GetCurrentDirectory();
            while (!File.Exists(Path.Combine(stubs, "stubs", "iexplore")))
                stubs = Path.GetDirectoryName(stubs);
            // Prepending the stubs folder makes the stub win over any real browser found later on
            // PATH. The change lasts for the rest of the process.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // File.Delete does nothing when the file is absent. Clearing the log means the waits
            // below see only this test's URLs.
            File.Delete("iexplore.log");
        }

        // Waits, running the form's message loop as the shell does
        internal static bool WaitFor(Func<bool> condition)
        {
            // Checks at most 200 times, 50 ms apart, so about ten seconds in all. DoEvents lets
            // messages and posted callbacks run between checks.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // The condition is tested once more, so a result that turns true on the last pass
            // still counts.
            return condition();
        }

        [Fact]
        public void J21_TerrainTool_EnterRaisesTheTypedStrokeInTheRunningLevel()
        {
            ObjectLibrary lib = GameTests.LoadShippedLevel();
            // (25, 30) is the midpoint of the stroke typed below. (25, 40) is ten units off that
            // line, well beyond the radius of 1, so its height must not move.
            float onPath = lib.terrain.GetTerrainHeight(25, 30), offPath = lib.terrain.GetTerrainHeight(25, 40);

            TerrainModControl tool = new TerrainModControl();
            // The stroke runs from (10, 0, 30) to (40, _, 30), with the end's middle box left
            // empty.
            Dictionary<string, string> typed = new Dictionary<string, string>
            {
                { "amountBox", "3" }, { "radiusBox", "1" }, { "positionBox1", "10" }, { "positionBox2", "0" }, { "positionBox3", "30" },
                { "end1", "40" }, { "end2", "" }, { "end3", "30" },
            };
            foreach (var box in typed)
                tool.Controls.Find(box.Key, true)[0].Text = box.Value;
            Click(tool, "Enter");

            // Heights are compared only after GameTests.RunWand has run the level.
            GameTests.RunWand(lib);
            Assert.True(lib.terrain.GetTerrainHeight(25, 30) > onPath);
            Assert.Equal(offPath, lib.terrain.GetTerrainHeight(25, 40));

            // An empty amount changes nothing, and a decimal radius is taken in whole cells
            onPath = lib.terrain.GetTerrainHeight(25, 30);
            // With both amount and radius emptied, Enter must leave the height at (25, 30) exactly
            // where it was.
            tool.Controls.Find("amountBox", true)[0].Text = "";
            tool.Controls.Find("radiusBox", true)[0].Text = "";
            Click(tool, "Enter");
            GameTests.RunWand(lib);
            Assert.Equal(onPath, lib.terrain.GetTerrainHeight(25, 30));
            tool.Controls.Find("amountBox", true)[0].Text = "3";
            // A radius of 1.5 still raises the path but leaves the point ten units away untouched.
            tool.Controls.Find("radiusBox", true)[0].Text = "1.5";
            Click(tool, "Enter");
            GameTests.RunWand(lib);
            Assert.True(lib.terrain.GetTerrainHeight(25, 30) > onPath);
            Assert.Equal(offPath, lib.terrain.GetTerrainHeight(25, 40));
        }

        [Fact]
        public void J22_WeaponsTool_EachButtonSetsHumanZerosAttackMode()
        {
            // The static library is replaced first, so the buttons act on a fresh humans[0], the
            // player checked below.
            BravoRaEngine.objectLibrary = new ObjectLibrary();
            WeaponsControl tool = new WeaponsControl();
            XmlDocument shell = new XmlDocument();
            shell.Load("_xml/UCAD.xml");
            // The XPath picks the width attribute of the Tab whose objectName is WeaponsControl. A
            // missing node makes .Value throw, and a non-numeric width makes int.Parse throw.
            tool.Width = int.Parse(shell.SelectSingleNode("//Tab[@objectName='BravoRa.App.WeaponsControl']/@width").Value); // as the shell sizes it
            Player human = BravoRaEngine.objectLibrary.humans[0];
            foreach (var button in new Dictionary<string, Enums_Engine.AttackType>
            {
                { "buttonGun", Enums_Engine.AttackType.EARTH }, { "buttonGrenade", Enums_Engine.AttackType.FIRE },
                { "buttonGpuAttack", Enums_Engine.AttackType.WATER }, { "buttonTerrainMod", Enums_Engine.AttackType.TERRAIN },
            })
            {
                // Each button's right edge must lie within the shell's width, so the button stays
                // visible at that size.
                Assert.InRange(tool.Controls.Find(button.Key, true)[0].Right, 0, tool.Width);
                Click(tool, button.Key);
                Assert.Equal(button.Value, human.lastModeSelected);
            }
        }

        [Fact]
        public void J16_HighScores_KeepTheTopTenHighestFirst()
        {
            // With no save file the handler starts empty, and on an empty list even a score of 0
            // counts as new.
            if (File.Exists("FileIO/highScores.sav")) File.Delete("FileIO/highScores.sav");
            HighScoreHandler handler = new HighScoreHandler();
            Assert.Empty(handler.GetHighScores());
            Assert.True(handler.CheckForNewHighScore(0));

            // Saves eleven scores: 10, 20, … 110. Only ten are kept, so 10 drops out and the kept
            // list runs from 110 down to 20.
            for (int score = 10; score <= 110; score += 10)
                handler.Save("P" + score, score);

            // A second handler reads the scores back from the file, which shows they were written
            // to disk, not just held in memory.
            List<SaveData> scores = new HighScoreHandler().GetHighScores();
            Assert.Equal(Enumerable.Range(2, 10).Select(i => i * 10).Reverse(), scores.Select(s => s.Score));
            Assert.Equal("P110", scores[0].Initials);
            // 19 is below the lowest kept score of 20 and is refused. 20 itself qualifies, so a
            // tie with the lowest score counts as new.
            Assert.False(handler.CheckForNewHighScore(19));
            Assert.True(handler.CheckForNewHighScore(20));
            File.Delete("FileIO/highScores.sav");
        }

        [Fact]
        public void J26_Encryption_RoundTripsWithTheSameKey()
        {
            // Decrypt gets back the plain text only when all six arguments after the text match
            // those given to Encrypt.
            string cipher = Encryption.Encrypt("Bridge built at step 10", "pass phrase", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);
            Assert.NotEqual("Bridge built at step 10", cipher);
            Assert.Equal("Bridge built at step 10", Encryption.Decrypt(cipher, "pass phrase", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
        }

        [Fact]
        public void J27_Client_ExchangesLinesWithATcpServer()
        {
            // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // The server answers one line with "echo " before it, then closes the connection when
            // the using block ends.
            Thread serverThread = new Thread(() =>
            {
                using (TcpClient peer = server.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(peer.GetStream());
                    StreamWriter writer = new StreamWriter(peer.GetStream()) { AutoFlush = true };
                    writer.WriteLine("echo " + reader.ReadLine());
                }
            });
            serverThread.Start();

            Client client = new Client();
            client.OpenConnection("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            client.Write("hello");
            Assert.Equal("echo hello", client.Read());
            // Once the server has closed the connection, the next Read yields null.
            Assert.Null(client.Read());
            serverThread.Join();
            server.Stop();
        }

        [Fact]
        public void J27_SocketSimple_FetchesAPageFromAnHttpServer()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string request = null;
            Thread serverThread = new Thread(() =>
            {
                using (TcpClient peer = server.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(peer.GetStream());
                    // Keeps the request line, then reads and discards headers up to the blank line
                    // that ends them.
                    request = reader.ReadLine();
                    while (reader.ReadLine() != "") { }
                    // An HTTP/1.0 reply with no Content-Length. Closing the connection marks where
                    // the body ends.
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\n\r\n<html>" + new string('x', 600) + "</html>");
                    peer.GetStream().Write(reply, 0, reply.Length);
                }
            });
            serverThread.Start();

            // The returned text is "Default HTML page on <host>:\r\n" followed by the raw reply.
            string page = Socket_Simple.SocketSendReceive("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            // Joining before the asserts ensures the server thread's write to request has
            // finished.
            serverThread.Join();
            server.Stop();
            Assert.Equal("GET / HTTP/1.1", request);
            Assert.StartsWith("Default HTML page on 127.0.0.1:\r\nHTTP/1.0 200 OK", page);
            Assert.EndsWith("<html>" + new string('x', 600) + "</html>", page);

            // No server listening on the port: the caller gets the failure text.
            Assert.Equal("Connection failed", Socket_Simple.SocketSendReceive("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port));
        }

        [Fact]
        public void J28_CSCompiler_BuildsAnExeAndRunsIt_ErrorsGoToTheDelegate()
        {
            // A Guid in the name keeps repeated runs apart. The compiled program writing this file
            // proves it actually ran.
            string marker = Path.Combine(Path.GetTempPath(), "cscompiler-" + Guid.NewGuid() + ".txt");
            List<string> output = new List<string>();
            CSCompiler compiler = new CSCompiler(
                "class Program { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"ran\"); } }",
                new[] { "System.dll" });
            // The program may finish after Run returns, so the marker is polled with WaitFor
            // rather than checked at once.
            compiler.Run(output.Add, null, null, CSCompiler.GetDefaultScriptPermissionSet());
            Assert.Equal(new[] { "-- Compilation of script succesfull" }, output);
            Assert.True(WaitFor(() => File.Exists(marker)));
            File.Delete(marker);

            output.Clear();
            CSCompiler broken = new CSCompiler("class Program { static void Main() { undefinedCall(); } }", new[] { "System.dll" });
            // Record.Exception swallows anything Compile throws, so only the lines sent to the
            // delegate are checked. First comes the failure line, then some line naming the
            // unknown call.
            Record.Exception(() => broken.Compile(output.Add));
            Assert.Equal("-- Compilation of script failed", output[0]);
            Assert.Contains(output, line => line.Contains("undefinedCall"));
        }

        [Fact]
        public void J25_EditorPanels_ShowAttributesWriteThemBackCloneAndDelete()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<level><coin name=\"coin1\" x=\"5\" /><bomb name=\"bomb1\" /></level>");

            // The panel gets one label and one text box per attribute of the coin node, in
            // document order.
            ContentPanel coin = new ContentPanel(doc.DocumentElement.FirstChild, ContentPanel.location, ContentPanel.size);
            Assert.Equal(new[] { "name", "x" }, coin.attributeNodes.Select(a => a.label.Text));
            Assert.Equal(new[] { "coin1", "5" }, coin.attributeNodes.Select(a => a.textBox.Text));
            // After the edit, the clone writes x as "7". The clone therefore takes the text box
            // values, not the node's original attribute.
            coin.attributeNodes[1].textBox.Text = "7";

            StringWriter text = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(text);
            coin.Clone().ToXml(writer);
            writer.Flush();
            Assert.Equal("<coin name=\"coin1\" x=\"7\" />", text.ToString());

            // The bomb node has a single attribute, so the cutscene panel shows exactly one box.
            CutscenePanel cutscene = new CutscenePanel(doc.DocumentElement.LastChild, new System.Drawing.Point(0, 0), ContentPanel.size);
            Assert.Equal("bomb1", cutscene.attributeNodes.Single().textBox.Text);

            SceneLibraryPanel library = new SceneLibraryPanel();
            // The panel and its list entry are added together, so panelContent[i] matches list
            // item i. The clone and delete steps below depend on that pairing.
            library.panelContent.Add(coin);
            library.listBoxSceneLibrary.Items.Add("coin");
            library.listBoxSceneLibrary.SelectedIndex = 0;
            // Clone appends a copy of the selected panel along with a second "coin" entry.
            Click(library, "buttonSceneLibraryClone");
            Assert.Equal(2, library.panelContent.Count);
            Assert.Equal(new object[] { "coin", "coin" }, library.listBoxSceneLibrary.Items.Cast<object>());
            // Selecting an entry shows its panel as the only ContentPanel among the library's
            // controls.
            library.listBoxSceneLibrary.SelectedIndex = 1;
            Assert.Same(library.panelContent[1], library.Controls.OfType<ContentPanel>().Single());
            library.listBoxSceneLibrary.SelectedIndex = 0;
            // Deleting index 0 leaves the clone, which still holds the edited "7". Afterwards no
            // panel is shown.
            Click(library, "buttonSceneLibraryDelete");
            Assert.Single(library.panelContent);
            Assert.Equal("7", library.panelContent[0].attributeNodes[1].textBox.Text);
            Assert.Empty(library.Controls.OfType<ContentPanel>());

            // Selecting a template entry adds no ContentPanel to the templates panel.
            TemplatesPanel templates = new TemplatesPanel();
            templates.listBoxTemplates.Items.Add("coin");
            templates.listBoxTemplates.SelectedIndex = 0;
            Assert.Empty(templates.Controls.OfType<ContentPanel>());
        }

        [Fact]
        public void J24_WebLauncher_OpensTheStudioPageInTheBrowser()
        {
            BrowserOnPath();
            Click(new BravoRa_WebLauncherControl(), "buttonTheBravoRaProject");
            Assert.True(WaitFor(() => File.Exists("iexplore.log") && File.ReadAllText("iexplore.log") != ""));
            // The stub writes each URL it is given to iexplore.log as its own line.
            Assert.Equal("http://www.studio.example/\n", File.ReadAllText("iexplore.log"));
            File.Delete("iexplore.log");
        }

        [Fact]
        public void J23_ContentDownload_FetchesTheProjectItsFilesAndUnzipsThePackage()
        {
            XmlDocument setting = new XmlDocument();
            setting.Load("_xml/ContentServer.xml");
            // The server prefix is read from ContentServer.xml. The files and the zip share the
            // same prefix, so one listener serves both.
            string prefix = setting.DocumentElement.Attributes["files"].Value;
            Assert.Equal(prefix, setting.DocumentElement.Attributes["zip"].Value);

            MemoryStream zip = new MemoryStream();
            // Disposing the ZipOutputStream finishes the archive. ToArray still works on the
            // closed MemoryStream.
            using (var zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(zip))
            {
                zipStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Level1.xml"));
                byte[] entry = Encoding.ASCII.GetBytes("<level />");
                zipStream.Write(entry, 0, entry.Length);
            }
            // Keys are request paths. The project lists three files, including one under Docs\
            // that is served at /Docs/. Missing.txt has no entry, so a request for it gets 404.
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>
            {
                { "/Content.contentproj", Encoding.ASCII.GetBytes("<Project><ItemGroup><Compile Include=\"readme.txt\" /><Compile Include=\"Docs\\ContentReadme.txt\" /><Compile Include=\"Missing.txt\" /></ItemGroup></Project>") },
                { "/readme.txt", Encoding.ASCII.GetBytes("root") },
                { "/Docs/ContentReadme.txt", Encoding.ASCII.GetBytes("content") },
                { "/G2L.zip", zip.ToArray() },
            };
            foreach (string folder in new[] { "Demo", "Docs" })
                if (Directory.Exists(folder)) Directory.Delete(folder, true);

            // The server asks for an account, and has no Missing.txt
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            List<string> requested = new List<string>(), accounts = new List<string>();
            Thread serverThread = new Thread(() =>
            {
                // Stop makes GetContext throw. The catch swallows that, and IsListening is then
                // false, so the loop ends.
                while (server.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = server.GetContext();
                        string account = context.Request.Headers["Authorization"];
                        // A request without an Authorization header gets a 401 with a Basic
                        // challenge, so the client must retry with an account. These challenged
                        // requests are not recorded.
                        if (account == null)
                        {
                            context.Response.StatusCode = 401;
                            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"content\"");
                            context.Response.Close();
                            continue;
                        }
                        lock (requested) requested.Add(context.Request.Url.AbsolutePath);
                        lock (accounts) accounts.Add(account);
                        byte[] body;
                        if (!files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                            context.Response.StatusCode = 404;
                        else
                        {
                            context.Response.ContentLength64 = body.Length;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        context.Response.Close();
                    }
                    catch (Exception) { }
                }
            });
            serverThread.Start();
            // A Windows Forms context on this thread means work posted to it runs when WaitFor
            // pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TextWriter console = Console.Out;
            StringWriter report = new StringWriter();
            // Download threads may write to the console concurrently, so a synchronized writer
            // wraps the report. The 404 is looked for in this text.
            Console.SetOut(TextWriter.Synchronized(report));
            try
            {
                new ContentCompilerControl();
                ContentCompilerControl.DownloadContentProject();
                Assert.True(File.Exists("Content.contentproj"));
                ContentCompilerControl.DownloadContentFiles();
                // The package is unpacked into Demo, and the downloaded zip is then removed.
                Assert.True(WaitFor(() => File.Exists("Demo/Level1.xml") && !File.Exists("G2L.zip")));
                Assert.True(WaitFor(() => File.Exists("Docs/ContentReadme.txt") && File.ReadAllText("Docs/ContentReadme.txt") == "content"));
                Assert.True(WaitFor(() => File.Exists("readme.txt") && File.ReadAllText("readme.txt") == "root"));
                Assert.Equal("<level />", File.ReadAllText("Demo/Level1.xml"));
                Assert.True(WaitFor(() => report.ToString().Contains("(404)")));
                // Sorted equality means each served file and Missing.txt were each requested
                // exactly once after authorization.
                lock (requested) Assert.Equal(files.Keys.Concat(new[] { "/Missing.txt" }).OrderBy(k => k), requested.OrderBy(k => k));
                // Every authorized request carried the same Authorization value.
                lock (accounts) Assert.Single(accounts.Distinct());
            }
            finally
            {
                // Restores the console and stops the server, which ends the worker loop. It then
                // clears the context and removes every downloaded file and folder.
                Console.SetOut(console);
                server.Stop();
                SynchronizationContext.SetSynchronizationContext(null);
                File.Delete("Content.contentproj");
                File.Delete("readme.txt");
                File.Delete("Missing.txt");
                foreach (string folder in new[] { "Demo", "Docs" })
                    if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
