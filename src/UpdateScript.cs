/*
 * Reads a version's UpdateScript.txt, as the update creator writes it. Its "key = value" lines
 * (Version, Published on, What's New, Update Size, Zip Parts, part hashes and sizes) are read with
 * GitHubHelper.getParamFromSummary; every other line that starts with a command tag is one
 * UpdateCommand, naming one file by its path relative to the application's folder, with '/'
 * between folders:
 *   <$copy$> MD5 path    copy the file from the extracted package to the installation root
 *   <$delete$> path      delete the file from the installation root
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UpdateServer
{
    public class UpdateScript
    {
        public List<UpdateCommand> Commands = new List<UpdateCommand>();

        /// <summary>
        /// updateFolder is where the version's package is extracted; each command is given it again
        /// when it runs.
        /// </summary>
        public static UpdateScript Parse(string scriptText, string updateFolder)
        {
            UpdateScript script = new UpdateScript();
            foreach (string line in scriptText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                UpdateCommand command = UpdateCommand.Parse(line);
                if (command != null)
                    script.Commands.Add(command);
            }
            return script;
        }
    }

    public class UpdateCommand
    {
        const string CopyTag = "<$copy$> ";
        const string DeleteTag = "<$delete$> ";

        public bool Delete;
        public string RelativePath;
        /// <summary>
        /// The MD5 of the copied file, which the creator compares with the next version's file; empty
        /// for a delete.
        /// </summary>
        public string Hash = "";

        public UpdateCommand(bool delete, string relativePath, string hash)
        {
            Delete = delete;
            RelativePath = relativePath;
            Hash = hash;
        }

        /// <summary>
        /// Gives null for a line that is not a command, such as a "key = value" line.
        /// </summary>
        public static UpdateCommand Parse(string line)
        {
            if (line.StartsWith(DeleteTag))
                return new UpdateCommand(true, line.Substring(DeleteTag.Length), "");
            if (!line.StartsWith(CopyTag))
                return null;
            string[] hashAndPath = line.Substring(CopyTag.Length).Split(new char[] { ' ' }, 2);
            return new UpdateCommand(false, hashAndPath[1], hashAndPath[0]);
        }

        public override string ToString()
        {
            return Delete ? DeleteTag + RelativePath : CopyTag + Hash + " " + RelativePath;
        }

        public void ExecuteUpdate(string updateFolder, string installationRoot)
        {
            string target = Path.Combine(installationRoot, RelativePath);
            if (Delete)
            {
                if (File.Exists(target))
                    File.Delete(target);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(Path.Combine(updateFolder, RelativePath), target, true);
        }
    }
}
