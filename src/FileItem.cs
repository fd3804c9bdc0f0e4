/*
 * Represents one file on disk for the updater, exposing its name, its size and an MD5 hash that is
 * read from disk once and then kept.
 */
using System.Security.Cryptography;

namespace UpdateServer
{
    public class FileItem : FSEntry
    {
        /// <summary>
        /// -1 means the size has not been read yet; getSize fills it on the first call and returns
        /// the kept value after that.
        /// </summary>
        private long size_ = -1;
        public FileItem(string file)
        {
            this.AbsolutePath = file;
        }
        public FileItem(string file, string forcedRelativePath)
        {
            this.AbsolutePath = file;
            this.forcedRelativePath = forcedRelativePath;
        }

        public override string ToString()
        {
            return "File > " + Name + " " + MD5;
        }
        public override byte[] Hash
        {
            get
            {
                // Hashing reads the whole file, so the result is kept and later changes to the
                // file are not reflected.
                if (hash_ != null)
                    return hash_;
                else
                {
                    hash_ = GitHubHelper.ComputeFileHash(AbsolutePath);
                    return hash_;
                }
            }
        }

        public override string Name
        {
            get
            {
                return System.IO.Path.GetFileName(AbsolutePath);
            }

            set
            {
                //rename the file, and keep this item on it
                string renamed = System.IO.Path.Combine(Parent.AbsolutePath, value);
                System.IO.File.Move(AbsolutePath, renamed);
                AbsolutePath = renamed;
            }
        }

        public override long getSize()
        {
            if (size_ == -1)
                size_ = new System.IO.FileInfo(AbsolutePath).Length;
            return size_;
        }
    }
}
