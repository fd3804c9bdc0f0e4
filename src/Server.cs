/*
 * Runs a command server on loopback port 5095 that a local update client queries while an update
 * is installed. Run accepts connections one at a time, reads a command up to ';', passes it to
 * ProcessCom, and sends the reply before closing. A "begin" command fills InputArgs and starts
 * InstallSequence on a new thread. That thread downloads each version's zip parts, extracts them,
 * runs each update script, records the install in a summary file and the registry, and then
 * deletes the download folders. Progress reaches the client only through the Status, OverAllProg,
 * StepProg and TimeRemainingStr strings, which the install thread overwrites and later commands
 * read.
 */
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace UpdateServer
{
    public class Server
    {
        /// <summary>
        /// The secret that the client which started this server passes as "token"; only commands
        /// that begin with it and a space are served.
        /// </summary>
        public string Token;

        public void Run()
        {
            Socket Server_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Binding to IPAddress.Loopback means only connections from this machine reach the
            // port.
            Server_Socket.Bind(new IPEndPoint(IPAddress.Loopback, 5095));
            // The loop posts one BeginAccept at a time. The event is reset before each accept and
            // set by the callback as soon as a connection arrives, so the loop can post the next
            // accept while that callback is still serving its client.
            ManualResetEvent streamClientMre = new ManualResetEvent(false);
            Server_Socket.Listen(100);
            while (true)
            {
                streamClientMre.Reset();
                Server_Socket.BeginAccept((result) =>
                {
                    streamClientMre.Set();
                    // AsyncState is the listening socket passed as the last BeginAccept argument,
                    // and EndAccept replaces it with the socket for the accepted connection.
                    Socket Connection_Socket = (Socket)result.AsyncState;
                    Connection_Socket = Connection_Socket.EndAccept(result);
                    NetworkStream nStream = new NetworkStream(Connection_Socket);
                    // With a 100 ms timeout, a client that stops sending before ';' makes ReadByte
                    // throw, and the catch ends the read loop with whatever has arrived.
                    nStream.ReadTimeout = 100;
                    List<byte> lstReceived = new List<byte>();
                    // Reads one byte at a time until ';', end of stream (-1) or an error, so "abc
                    // status;" yields "abc status" after the trim below. An empty read is still
                    // passed on as an empty command.
                    while (true)
                    {
                        try
                        {
                            int iCurrentByte = nStream.ReadByte();
                            if (iCurrentByte >= 0)
                            {
                                lstReceived.Add((byte)iCurrentByte);
                                if (iCurrentByte == ';')
                                {
                                    break;
                                }
                            }
                            else break;
                        }
                        catch
                        {
                            break;
                        }
                    }
                    // TrimEnd drops the terminator and any other trailing ';' characters.
                    string sDataReceived = new UTF8Encoding().GetString(lstReceived.ToArray()).TrimEnd(';');
                    string sResults = ProcessCom(sDataReceived);
                    try
                    {
                        // The reply carries no terminator, and the finally block closes the socket
                        // whether or not the send succeeded.
                        Connection_Socket.Send(new UTF8Encoding().GetBytes(sResults));
                    }
                    catch
                    {
                        MessageBox.Show("The update client isn't responding. The process will now abort, leaving any changes made to the system incomplete.");
                    }
                    finally
                    {
                        Connection_Socket.Close();
                    }
                }, Server_Socket);
                // Waits in 30 ms slices for the accept callback. Between slices it checks
                // ExitRequest and pumps the Windows Forms message queue, which keeps any UI on
                // this thread responsive. After an "end" command, the next wait sees ExitRequest,
                // sets CanExit and returns from Run.
                while (streamClientMre.WaitOne(30) == false)
                {
                    if (ExitRequest)
                    {
                        CanExit = true;
                        return;
                    }
                    Application.DoEvents();
                }
            }
        }


        /// <summary>
        /// ExitRequest is written by ProcessCom on an accept-callback thread and read by the Run
        /// loop. CanExit is set just before Run returns.
        /// </summary>
        bool ExitRequest = false;
        private bool CanExit = false;
        /// <summary>
        /// Each command must begin with Token followed by a space, or the reply is empty. For
        /// example, with Token "abc", "abc status" returns Status. Unknown commands, "end" and
        /// "begin" also return "".
        /// </summary>
        private string ProcessCom(string com)
        {
            if (!com.StartsWith(Token + " ")) return "";
            com = com.Substring(Token.Length + 1);

            if (com == "status") return Status;

            else if (com == "end")
            {
                ExitRequest = true;
            }

            else if (com == "overall prog") return OverAllProg;

            else if (com == "step prog") return StepProg;

            else if (com == "time remaining") return TimeRemainingStr;

            else if (com.StartsWith("begin"))
            {
                // A fresh dictionary for each begin keeps keys from an earlier begin from carrying
                // over.
                InputArgs = new Dictionary<string, string>();
                // The text after "begin " is split on "<$,$>" into pairs, and each pair on "<$=$>"
                // into key and value. A value writes ';' as "<$sc$>" because a raw ';' would end
                // the command in Run. For example, "begin a<$=$>1<$,$>b<$=$>x<$sc$>y" gives a=1
                // and b=x;y. A duplicate key, a pair without "<$=$>" or a bare "begin" throws
                // here.
                string[] parts = com.Split(new char[] { ' ' }, 2)[1].Split(new string[] { "<$,$>" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string part in parts)
                {
                    string[] part_sub = part.Split(new string[] { "<$=$>" }, StringSplitOptions.None);
                    InputArgs.Add(part_sub[0], part_sub[1].Replace("<$sc$>", ";"));
                }

                // Resetting the progress strings keeps a poll right after begin from showing
                // values left from an earlier state.
                Status = "Starting the installation...";
                OverAllProg = "--";
                StepProg = "--";
                TimeRemainingStr = "--";
                // The install runs on its own thread so begin returns at once and progress
                // commands keep being answered.
                new Thread(() => { InstallSequence(); }).Start();
            }

            return "";
        }


        Dictionary<string, string> InputArgs = new Dictionary<string, string>();

        /// <summary>
        /// These strings are replaced whole by the install thread. Status ends as "failed" or
        /// "end", and TimeRemainingStr is only ever set to "--".
        /// </summary>
        string Status = "Ready";
        string OverAllProg = "0";
        string StepProg = "0";
        string TimeRemainingStr = "--";
        



        /// <summary>
        /// Needs the InputArgs keys "current version", "latest version", "project root",
        /// "installation root", "title", "app id" and "user access", plus "vN summary" for each
        /// version N installed. A missing key throws KeyNotFoundException. OverAllProg runs roughly
        /// 0–67 while downloading, 66–82.5 while extracting and 82.5–100 while applying.
        /// </summary>
        private void InstallSequence()
        {
            Status = "Starting the installation process";

            // Sets the process-wide protocol to TLS 1.2 before any request is made.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            List<Dictionary<string, string>> files = new List<Dictionary<string, string>>();
            List<Dictionary<string, string>> Updates = new List<Dictionary<string, string>>();
            long TotalBytes = 0;
            // Covers every version after the current one up to the latest, inclusive. For example,
            // current 3 and latest 5 gives versions 4 and 5. Each version's part count comes from
            // "Zip Parts" in its summary.
            for (int version = Convert.ToInt16(InputArgs["current version"]) + 1; version <= Convert.ToInt16(InputArgs["latest version"]); version++)
                for (int zip_part = 0; zip_part < Convert.ToInt16(GitHubHelper.getParamFromSummary(InputArgs["v" + version + " summary"], "Zip Parts", "--")); zip_part++)
                {
                    Dictionary<string, string> file = new Dictionary<string, string>();
                    file.Add("source", GitHubHelper.getUpdatePackageUri(InputArgs["project root"], version, zip_part));
                    string fileName = Path.GetFileName(file["source"]);
                    file.Add("target", Path.Combine(Path.Combine(Path.Combine(InputArgs["installation root"], "ApplicationUpdates"),
                        (version == 1) ? "Release" : ("Update " + (version - 1)))
                        .Replace("\\\\", "\\"), fileName));

                    // Hash and size are looked up by the file's extension without the dot, so a
                    // ".zip" part uses "zip hash" and "zip size".
                    file.Add("correct hash",
                        GitHubHelper.getParamFromSummary(InputArgs["v" + version + " summary"], Path.GetExtension(file["target"]).Substring(1) + " hash", "--"));
                    file.Add("existing hash", "unknown");

                    file.Add("zip size",
                        GitHubHelper.getParamFromSummary(InputArgs["v" + version + " summary"], Path.GetExtension(file["target"]).Substring(1) + " size", "0"));
                    // The listed size is in megabytes: "12.5 MB" becomes "12.5MB", then "12.5",
                    // then 12.5*1024*1024 = 13107200 bytes.
                    file["zip size"] = file["zip size"].Replace(" ", "");
                    if (file["zip size"].Contains("M")) file["zip size"] = file["zip size"].Substring(0, file["zip size"].IndexOf("M"));
                    file["zip size"] = ((long)(Convert.ToDouble(file["zip size"]) * 1024 * 1024)).ToString();

                    // Convert.ToInt32 throws OverflowException for sizes of 2048 MB or more.
                    TotalBytes += Convert.ToInt32(file["zip size"]);

                    // Hashing any file already at the target lets a matching part skip its
                    // download below.
                    if (File.Exists(file["target"]))
                    {
                        file["existing hash"] = GitHubHelper.ComputeFileHashString(file["target"]);
                    }

                    files.Add(file);

                    // Only the first part of each version creates the folder, saves the summary as
                    // UpdateScript.txt and joins Updates. Later phases open only this part as the
                    // zip and run the script in its folder.
                    if (zip_part == 0)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(file["target"]));
                        File.WriteAllText(Path.Combine(Path.GetDirectoryName(file["target"]), "UpdateScript.txt"), 
                            InputArgs["v" + version + " summary"]);
                        file.Add("update script", InputArgs["v" + version + " summary"]);
                        Updates.Add(file);
                    }
                }


            // Raising the limit to the file count lets every download run at once instead of
            // queuing per host.
            System.Net.ServicePointManager.DefaultConnectionLimit = files.Count;
            List<ManualResetEvent> downloadsDone = new List<ManualResetEvent>();
            // Each WebClient maps to its file's bytes received so far, and the progress loop sums
            // them. totalBytesCopied counts bytes of files written or skipped and is updated with
            // Interlocked because callbacks run on other threads.
            ConcurrentDictionary<WebClient, long> totalBytesDownloaded = new ConcurrentDictionary<WebClient, long>();
            long totalBytesCopied = 0;
            // Set by any failed download, but checked only after every event has been signalled.
            bool downloadFailed = false;

            foreach (Dictionary<string, string> file in files)
            {
                WebClient wClient = new WebClient();
                ManualResetEvent mre = new ManualResetEvent(false);
                downloadsDone.Add(mre);
                
                wClient.DownloadProgressChanged += (sender, e) =>
                {
                    totalBytesDownloaded[wClient] = e.BytesReceived;
                };

                wClient.DownloadDataCompleted += (sender, e) =>
                {
                    // A failed download has no result; the install stops once every download has ended.
                    if (e.Error != null)
                    {
                        downloadFailed = true;
                        mre.Set();
                        return;
                    }
                    {
                        // If no progress event reported bytes, the completed length is recorded so
                        // the sum still counts this file.
                        if (totalBytesDownloaded[wClient] == 0) totalBytesDownloaded[wClient] = e.Result.LongLength;
                        Interlocked.Add(ref totalBytesCopied, e.Result.LongLength);
                        // file is this foreach iteration's own variable, so each callback writes
                        // to its own target.
                        Directory.CreateDirectory(Path.GetDirectoryName(file["target"]));
                        File.WriteAllBytes(file["target"], e.Result);
                        mre.Set();
                    }
                };

                {
                    // When the on-disk hash matches the summary hash, ignoring case, the file
                    // counts as both received and written at its listed size, and its event is set
                    // at once.
                    if (file["correct hash"].ToLower() == file["existing hash"].ToLower())
                    {
                        totalBytesDownloaded[wClient] = Convert.ToInt32(file["zip size"]);
                        Interlocked.Add(ref totalBytesCopied, Convert.ToInt32(file["zip size"]));
                        mre.Set();
                    }
                    else 
                    {
                        totalBytesDownloaded[wClient] = 0; 
                        wClient.DownloadDataAsync(new Uri(file["source"]));
                    }
                }
            }

            Status = "Downloading packages";

            // Waits on the events in order and refreshes progress every 30 ms. StepProg sums bytes
            // received and bytes written over twice the total, so each file counts half when
            // received and half when written. For example, with 100 MB total, 50 received and 20
            // written gives 70*100/200 = 35, and OverAllProg = 35/3*2 ≈ 23. Any exception in a
            // refresh is ignored.
            foreach (ManualResetEvent mre in downloadsDone)
                while (mre.WaitOne(30) == false)
                {
                    long dlbytecount = 0;
                    try
                    {
                        foreach (KeyValuePair<WebClient, long> kvp in totalBytesDownloaded)
                        {
                            dlbytecount += kvp.Value;
                        }

                        Status = "Downloading packages (" +
                            Math.Round((double)dlbytecount / 1024 / 1024, 1) + " MB of " +
                            Math.Round((double)TotalBytes / 1024 / 1024, 1) + " MB)";
                        StepProg = ((int)Math.Round((double)(dlbytecount + totalBytesCopied) * 100 / (2 * TotalBytes), 0)).ToString();
                        OverAllProg = Math.Round((Convert.ToDouble(StepProg) / 3) * 2, 0).ToString();
                    }
                    catch { }
                }

            // A single failure stops the install before extraction, and the downloaded files stay
            // on disk.
            if (downloadFailed)
            {
                Status = "failed";
                return;
            }

            Status = "Extracting files";
            for (int i = 0; i < Updates.Count; i++)
            {
                Dictionary<string, string> Update = Updates[i];
                // ExtractAll is synchronous, so the shared loop variable i still holds this
                // update's index when progress events fire. StepProg is the current entry's
                // progress. OverAllProg = 66 + (i + fraction)/Count*16.5, so with 2 updates and
                // the second half done it is 66 + 0.75*16.5 ≈ 78.
                ZipFile zip = new ZipFile(Update["target"]);
                zip.ExtractProgress += (sender, e) =>
                {
                    if (e.EventType == ZipProgressEventType.Extracting_EntryBytesWritten)
                    {
                        OverAllProg = Math.Round(66d + ((i + ((double)e.BytesTransferred / e.TotalBytesToTransfer)) / Updates.Count * 16.5), 0).ToString();
                        StepProg = Math.Round((double)e.BytesTransferred / e.TotalBytesToTransfer * 100, 0).ToString();
                    }
                };
                zip.ExtractAll(Path.GetDirectoryName(Update["target"]), ExtractExistingFileAction.OverwriteSilently);
                zip.Dispose();
            }


            Status = "Copying files and applying updates";
            for (int i = 0; i < Updates.Count; i++)
            {
                Dictionary<string, string> Update = Updates[i];

                // The script is parsed from the saved summary with the version folder as its base,
                // and each command runs against that folder and the installation root. Progress is
                // set after each command from j before it advances. For example, with 2 updates,
                // i=0 and j=5 of 10, OverAllProg is 82.5 + 0.25*17.5 ≈ 87.
                UpdateScript Script = UpdateScript.Parse(Update["update script"], Path.GetDirectoryName(Update["target"]));
                for (int j = 0; j < Script.Commands.Count; j++)
                {
                    UpdateCommand Comm = Script.Commands[j];
                    Comm.ExecuteUpdate(Path.GetDirectoryName(Update["target"]), InputArgs["installation root"]);
                    OverAllProg = Math.Round(82.5 + ((i + (double)j / Script.Commands.Count) / Updates.Count * 17.5), 0).ToString();
                    StepProg = Math.Round((double)j / Script.Commands.Count * 100, 0).ToString();
                }

                // Summary.txt is rewritten for each update. Updates are in ascending version
                // order, so the file ends up describing the latest version.
                string TargetSummaryPath = Path.Combine(InputArgs["installation root"], "ApplicationUpdates\\Summary.txt");
                File.WriteAllText(TargetSummaryPath, "");
                File.AppendAllText(TargetSummaryPath, "title = " + InputArgs["title"] + "\r\n");
                File.AppendAllText(TargetSummaryPath, "Version = " + GitHubHelper.getParamFromSummary(Update["update script"], "version", "--") + "\r\n");
                File.AppendAllText(TargetSummaryPath, "What's New  = " + GitHubHelper.getParamFromSummary(Update["update script"], "What's New", "--") + "\r\n");
                File.AppendAllText(TargetSummaryPath, "Published on  = " + GitHubHelper.getParamFromSummary(Update["update script"], "Published on", "--") + "\r\n");
                File.AppendAllText(TargetSummaryPath, "app id = " + InputArgs["app id"]);

                // "multiple" stores Path under the local-machine hive, and anything else under the
                // current user. Each branch opens the key writable and creates it if missing. The
                // Uninstaller removes these same keys.
                if (InputArgs["user access"] == "multiple")
                {
                    RegistryKey baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                    RegistryKey appKey = baseRegistryKey.OpenSubKey(@"Software\Classes\RENROTOR UpdateServer" + "\\" + InputArgs["app id"], true);
                    if (appKey == null) appKey = baseRegistryKey.CreateSubKey(@"Software\Classes\RENROTOR UpdateServer" + "\\" + InputArgs["app id"], RegistryKeyPermissionCheck.ReadWriteSubTree);
                    appKey.SetValue("Path", InputArgs["installation root"]);
                    appKey.Close();
                }
                else
                {
                    RegistryKey baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                    RegistryKey appKey = baseRegistryKey.OpenSubKey(@"Software\RENROTOR UpdateServer" + "\\" + InputArgs["app id"], true);
                    if (appKey == null) appKey = baseRegistryKey.CreateSubKey(@"Software\RENROTOR UpdateServer" + "\\" + InputArgs["app id"], RegistryKeyPermissionCheck.ReadWriteSubTree);
                    appKey.SetValue("Path", InputArgs["installation root"]);
                    appKey.Close();
                }
            }


            // Deleting each version folder recursively removes its downloaded parts, extracted
            // files and UpdateScript.txt. The final Status "end" then tells the client the install
            // is complete.
            Status = "Removing backup files";
            StepProg = "0";
            OverAllProg = "99";
            for (int i = 0; i < Updates.Count; i++)
            {
                Dictionary<string, string> Update = Updates[i];
                
                Directory.Delete(Path.GetDirectoryName(Update["target"]), true);
            }
            
            Status = "end";
        }
    }

}
