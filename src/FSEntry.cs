/*
 * An entry on disk as the update creator sees it: where it lies, the path it takes inside an
 * update package, and its MD5 hash, which the subclass reads once and keeps in hash_.
 */
using System;

namespace UpdateServer
{
    public abstract class FSEntry
    {
        public string AbsolutePath;
        /// <summary>
        /// The path inside the application's folder, used in update packages and scripts.
        /// </summary>
        public string forcedRelativePath;
        public FSEntry Parent;
        protected byte[] hash_;

        public abstract byte[] Hash { get; }
        public abstract string Name { get; set; }
        public abstract long getSize();

        /// <summary>
        /// The hash as 32 lowercase hex characters, as GitHubHelper.ComputeFileHashString gives it.
        /// </summary>
        public string MD5
        {
            get { return BitConverter.ToString(Hash).Replace("-", "").ToLowerInvariant(); }
        }
    }
}
