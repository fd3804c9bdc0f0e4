/*
 * Builds raw-content links for a repository page by taking everything after "github.com" in its
 * address and turning "tree/master" into "master". It then downloads the summary text, the icon
 * and the per-version update script, or only returns the link for an update package part. Summary
 * and icon requests try a capitalized file name first and fall back to a lowercase one if that
 * download throws. getParamFromSummary reads key=value lines from the downloaded summary, and the
 * MD5 helpers hash local files.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;

namespace UpdateServer
{
    public static class GitHubHelper
    {
        /// <summary>
        /// The server that every download goes to, set in the program's App.config.
        /// </summary>
        internal static string rawContentServer = System.Configuration.ConfigurationManager.AppSettings["RawContentServer"];

        private static string getIconUri(string projectRoot, bool useCap=true)
        {
            string appIconLink = rawContentServer + projectRoot.Substring(projectRoot.IndexOf("github.com") + 10) + (useCap?"/Icon.png":"/icon.png");
            appIconLink = appIconLink.Replace("tree/master", "master");
            return appIconLink;
        }
        private static string getSummaryFileUri(string projectRoot, bool useCap=true)
        {
            string summaryFileLink = rawContentServer + projectRoot.Substring(projectRoot.IndexOf("github.com") + 10) + (useCap ? "/Summary.txt" : "/summary");
            summaryFileLink = summaryFileLink.Replace("tree/master", "master");
            return summaryFileLink;
        }


        /// <summary>
        /// Keys are compared with spaces removed and lowercased, so "Install Size" matches a line
        /// "installsize = 12". The first line that starts with the key wins, its text after the
        /// first '=' is trimmed, and "&lt;$lb$&gt;" becomes a line break; a missing key gives
        /// defaultV.
        /// </summary>
        public static string getParamFromSummary(string summary, string param, string defaultV="--")
        {
            param = param.Replace(" ", "").ToLower();
            var list = summary.Split(new char[]{ '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string line = list.Find(l => l.Replace(" ", "").ToLower().StartsWith(param));
            if (line != null)
                return line.Split(new char[] { '=' }, 2)[1].Trim().Replace("<$lb$>", "\r\n");
            return defaultV;
        }

        internal static string getProjectSummary(string projectRoot)
        { 
            using (WebClient wc = new WebClient())
            {
                string summaryStr="";
                try{
                    summaryStr = wc.DownloadString(getSummaryFileUri(projectRoot, true));}
                catch
                {
                    // A failure of this second download is not caught and reaches the caller.
                    summaryStr = wc.DownloadString(getSummaryFileUri(projectRoot, false));
                }
                return summaryStr;
            }
        }
        
        internal static string getUpdateSummary(string projectRoot, int version)
        {
            using (WebClient wc = new WebClient())
            {
                string folder="";
                // Versions 0 and 1 both map to the Release folder; version 3 maps to "Update%202",
                // where %20 is an encoded space.
                if (version <= 1)
                    folder = "Release";
                else //update-2 (version 2) goes from release to version 1
                    folder = "Update%20" + (version - 1);
                string updateScriptLink = rawContentServer + projectRoot.Substring(projectRoot.IndexOf("github.com") + 10) + "/ApplicationUpdates/" + folder + "/UpdateScript.txt";
                updateScriptLink = updateScriptLink.Replace("tree/master", "master");
                return wc.DownloadString(updateScriptLink);
            }
        }

        public static string ComputeFileHashString(string fileName)
        {
            byte[] hash = ComputeFileHash(fileName);
            // Turns the 16-byte MD5 into 32 lowercase hex characters with no dashes.
            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        }
        public static byte [] ComputeFileHash(string fileName)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(fileName))
                {
                    return md5.ComputeHash(stream);
                }
            }
        }
        internal static string getUpdatePackageUri(string projectRoot, int version, int zipPart)
        {
            string folder = "";
            if (version <= 1)
                folder = "Release";
            else //update-2 (version 2) goes from release to version 1
                folder = "Update%20" + (version - 1);
            string fExt = "zip";
            // Part 0 is the .zip file, and other parts get two-digit extensions, so part 3
            // gives ".z03" and part 12 gives ".z12".
            if (zipPart > 0)
                fExt = "z"+(zipPart<10?"0":"")+zipPart;
            string updatePackageLink = rawContentServer + projectRoot.Substring(projectRoot.IndexOf("github.com") + 10) + "/ApplicationUpdates/" + folder + "/UpdatePackage."+ fExt;
            updatePackageLink = updatePackageLink.Replace("tree/master", "master");
            return updatePackageLink;
        }

        internal static System.Drawing.Image getIcon(string projectRoot)
        {
            using (WebClient wc = new WebClient())
            {
                MemoryStream stream = null;
                try
                {
                    stream = new MemoryStream(wc.DownloadData(getIconUri(projectRoot, true)));
                }
                catch
                {
                    // As with the summary, a failure of this fallback download is not caught.
                    stream = new MemoryStream(wc.DownloadData(getIconUri(projectRoot, false)));
                }
                System.Drawing.Image img = System.Drawing.Image.FromStream(stream);
                
                return img;
            }
        }
    }
}
