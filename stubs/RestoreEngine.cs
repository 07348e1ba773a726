// Stand-in for the program's restore engine (UIJobManager), which is not part of this module: it copies the selected files of a restore point's plain data folder to the target.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BackItUp.NLogger;
using BIUCore.Event;
using BIUCore.Models;

namespace BIUCore
{
    /// <summary>
    /// Runs restore jobs on a background thread and asks the user through ShowDialog.
    /// </summary>
    public class UIJobManager
    {
        private readonly object sync = new object();
        private readonly HashSet<RestoreJob> stopRequests = new HashSet<RestoreJob>();

        /// <summary>
        /// Raised on the job's thread to ask the user (a missing data folder, an existing file);
        /// the handler answers before it returns.
        /// </summary>
        public event ShowDialogEventHandler ShowDialog;

        /// <summary>
        /// Nothing to keep: the stand-in runs a job when ForceStart asks for it.
        /// </summary>
        public void AddRestoreJob(RestoreJob job)
        {
        }

        /// <summary>
        /// Starts the job on a background thread; callback is called when it has ended.
        /// </summary>
        public void ForceStart(RestoreJob job, Action callback)
        {
            if (job == null)
            {
                return;
            }

            lock (sync)
            {
                stopRequests.Remove(job);
            }
            job.JobStatus.IsRunning = true;

            var thread = new Thread(() => Run(job, callback));
            thread.IsBackground = true;
            thread.Name = "Restore " + job.JobName;
            thread.Start();
        }

        /// <summary>
        /// Asks the running job to stop (it stops before its next file) and calls callback.
        /// </summary>
        public void ForceStop(RestoreJob job, Action callback)
        {
            if (job != null && job.JobStatus.IsRunning)
            {
                lock (sync)
                {
                    stopRequests.Add(job);
                }
            }
            if (callback != null)
            {
                callback();
            }
        }

        private bool IsStopRequested(RestoreJob job)
        {
            lock (sync)
            {
                return stopRequests.Contains(job);
            }
        }

        private void Run(RestoreJob job, Action callback)
        {
            JobStatus status = job.JobStatus;
            bool hasError = false;
            try
            {
                status.IsSucceeded = false;
                status.TotalCount = 0;
                status.ProcessedCount = 0;
                status.RaiseJobStart();

                string source = GetSourceFolder(job);
                if (!Directory.Exists(source))
                {
                    source = AskForSourceFolder(source);
                }

                if (source == null || !Directory.Exists(source))
                {
                    hasError = true;
                }
                else
                {
                    hasError = !Restore(job, source);
                }
            }
            catch (Exception ex)
            {
                hasError = true;
                LogHelper.UILogger.Error("Restore job failed: " + job.JobName, ex);
            }
            finally
            {
                status.IsSucceeded = !hasError && !IsStopRequested(job);
                status.IsRunning = false;
                lock (sync)
                {
                    stopRequests.Remove(job);
                }
                status.RaiseJobEnd();
                if (callback != null)
                {
                    try
                    {
                        callback();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.UILogger.Error("Restore job callback failed", ex);
                    }
                }
            }
        }

        /// <summary>
        /// NbixFilePath, else the data folder beside NbiFilePath.
        /// </summary>
        private static string GetSourceFolder(RestoreJob job)
        {
            if (!string.IsNullOrEmpty(job.NbixFilePath))
            {
                return job.NbixFilePath;
            }
            if (!string.IsNullOrEmpty(job.NbiFilePath))
            {
                return LocalFileRestore.BaseNbiFileParser.GetDataFolder(job.NbiFilePath);
            }
            return null;
        }

        /// <summary>
        /// Asks where the missing data folder is now; null when the user cancels.
        /// </summary>
        private string AskForSourceFolder(string missingFolder)
        {
            string folder = (missingFolder ?? string.Empty).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var args = new ShowDialogEventArgs
            {
                ActionType = ActionType.Ask,
                ActionEvent = ActionEvent.ChangeFolder,
                ResultCode = ShowDialogResult.Cancel,
                ActionUtility = new ODDRestoreActionUtility
                {
                    SourceType = RestoreSourceType.Folder,
                    SourceName = Path.GetFileName(folder),
                    Drive = folder.Length > 0 ? Path.GetPathRoot(folder) : string.Empty
                }
            };

            RaiseShowDialog(args);
            if (args.ResultCode == ShowDialogResult.Cancel)
            {
                return null;
            }
            return args.ActionUtility.SelectedPath;
        }

        /// <summary>
        /// Copies every selected entry; false when something could not be restored.
        /// </summary>
        private bool Restore(RestoreJob job, string source)
        {
            bool ok = true;
            var files = new List<KeyValuePair<string, string>>();

            foreach (string entry in GetEntries(job))
            {
                string relative = NormalizeRelative(entry);
                if (relative.Length == 0)
                {
                    continue;
                }

                string sourcePath = Path.Combine(source, relative);
                if (File.Exists(sourcePath))
                {
                    files.Add(new KeyValuePair<string, string>(sourcePath, GetTargetPath(job, relative)));
                }
                else if (Directory.Exists(sourcePath))
                {
                    foreach (string file in Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        string fileRelative = Path.Combine(relative, file.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar));
                        files.Add(new KeyValuePair<string, string>(file, GetTargetPath(job, fileRelative)));
                    }
                }
                else
                {
                    LogHelper.UILogger.DebugFormat("Restore source not found: {0}", sourcePath);
                    ok = false;
                }
            }

            job.JobStatus.TotalCount = files.Count;
            DateTime started = DateTime.Now;

            ConflictOption conflictOption = job.RestoreOption != null ? job.RestoreOption.ConflictOpt : ConflictOption.AlwaysReplaceExistingFiles;
            foreach (KeyValuePair<string, string> file in files)
            {
                if (IsStopRequested(job))
                {
                    break;
                }

                try
                {
                    CopyFile(file.Key, file.Value, conflictOption);
                }
                catch (Exception ex)
                {
                    ok = false;
                    LogHelper.UILogger.Error("Could not restore " + file.Key, ex);
                }
                job.JobStatus.ProcessedCount++;
                // The files left, at the pace of those done so far.
                job.JobStatus.RemainingTime = (DateTime.Now - started).TotalSeconds / job.JobStatus.ProcessedCount * (files.Count - job.JobStatus.ProcessedCount);
            }

            return ok;
        }

        /// <summary>
        /// The selected paths, or the drive's folder for a drive backup.
        /// </summary>
        private static IEnumerable<string> GetEntries(RestoreJob job)
        {
            if (job.IsDriveBackup)
            {
                if (job.SelectedDriveItem != null && !string.IsNullOrEmpty(job.SelectedDriveItem.Letter))
                {
                    yield return job.SelectedDriveItem.Letter.TrimEnd('\\', '/', ':');
                }
                yield break;
            }

            if (job.SelectedFileList == null)
            {
                yield break;
            }
            foreach (RestoreFile file in job.SelectedFileList)
            {
                if (file != null && !string.IsNullOrEmpty(file.FilePath))
                {
                    yield return file.FilePath;
                }
            }
        }

        private static string NormalizeRelative(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar)
                .Replace('/', Path.DirectorySeparatorChar)
                .Trim(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The same relative path under TargetPath, or the original place when TargetPath is
        /// empty: the first segment is the drive ("C/Users/a.txt" -> "C:\Users\a.txt"; on other
        /// systems "/C/Users/a.txt").
        /// </summary>
        private static string GetTargetPath(RestoreJob job, string relative)
        {
            if (!string.IsNullOrEmpty(job.TargetPath))
            {
                return Path.Combine(job.TargetPath, relative);
            }

            if (Path.DirectorySeparatorChar == '\\')
            {
                int index = relative.IndexOf('\\');
                string drive = index < 0 ? relative : relative.Substring(0, index);
                string rest = index < 0 ? string.Empty : relative.Substring(index + 1);
                return drive + ":\\" + rest;
            }
            return Path.DirectorySeparatorChar + relative;
        }

        private void CopyFile(string sourceFile, string targetFile, ConflictOption conflictOption)
        {
            string folder = Path.GetDirectoryName(targetFile);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            if (!File.Exists(targetFile))
            {
                File.Copy(sourceFile, targetFile);
                return;
            }

            FileConflictAction action;
            switch (conflictOption)
            {
                case ConflictOption.RenameToKeepBothFiles:
                    action = FileConflictAction.KeepBoth;
                    break;
                case ConflictOption.DontReplaceExistingFiles:
                    action = FileConflictAction.Skip;
                    break;
                case ConflictOption.AskMeWhatToDo:
                    action = AskForConflict(sourceFile, targetFile);
                    break;
                default:
                    action = FileConflictAction.Replace;
                    break;
            }

            switch (action)
            {
                case FileConflictAction.Replace:
                    File.Copy(sourceFile, targetFile, true);
                    break;
                case FileConflictAction.KeepBoth:
                    File.Copy(sourceFile, GetFreeName(targetFile));
                    break;
            }
        }

        /// <summary>
        /// Asks what to do with an existing file; Skip when nobody answers.
        /// </summary>
        private FileConflictAction AskForConflict(string sourceFile, string targetFile)
        {
            var args = new ShowDialogEventArgs
            {
                ActionType = ActionType.Ask,
                ActionEvent = ActionEvent.OverWrite,
                ResultCode = ShowDialogResult.Cancel,
                ActionUtility = new ODDRestoreActionUtility
                {
                    Conflict = new FileConflict { ExistingFilePath = targetFile, IncomingFilePath = sourceFile },
                    SelectedAction = FileConflictAction.Skip,
                    SourceType = RestoreSourceType.Folder
                }
            };

            RaiseShowDialog(args);
            return args.ActionUtility.SelectedAction;
        }

        /// <summary>
        /// "a.txt" -> the first free of "a (2).txt", "a (3).txt", ...
        /// </summary>
        private static string GetFreeName(string path)
        {
            string folder = Path.GetDirectoryName(path) ?? string.Empty;
            string stem = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            for (int i = 2; ; i++)
            {
                string candidate = Path.Combine(folder, stem + " (" + i + ")" + extension);
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        private void RaiseShowDialog(ShowDialogEventArgs args)
        {
            ShowDialogEventHandler handler = ShowDialog;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
