using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using BIUCore.Models;

namespace LocalFileRestore
{
    /// <summary>
    /// Reads one job file (*.nbi):
    /// &lt;NbiFile DataVersion="Version40"&gt;&lt;BackupJob&gt;...&lt;/BackupJob&gt;&lt;/NbiFile&gt;, the
    /// job element being a BackupJob or DriveBackupJob as XmlSerializer writes it (a missing
    /// DataVersion means CurrentFormat). The restore
    /// point's data is in the folder named by the file's stem beside it.
    /// </summary>
    public class BaseNbiFileParser
    {
        private const string RootName = "NbiFile";
        private const string VersionAttribute = "DataVersion";

        /// <summary>
        /// The job element is &lt;BackupJob&gt; or &lt;DriveBackupJob&gt;.
        /// </summary>
        private static readonly Type[] JobTypes = { typeof(BackupJob), typeof(DriveBackupJob) };

        private readonly XElement jobElement;
        private readonly Type jobType;

        private BaseNbiFileParser(string filePath, DataVersion version, XElement jobElement, Type jobType)
        {
            FilePath = filePath;
            DataVer = version;
            DataFolder = GetDataFolder(filePath);
            this.jobElement = jobElement;
            this.jobType = jobType;
        }

        /// <summary>
        /// The format of the restore point.
        /// </summary>
        public DataVersion DataVer { get; private set; }

        /// <summary>
        /// The full path of the job file.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// The restore point's data folder: the folder named by the file's stem beside it.
        /// </summary>
        public string DataFolder { get; private set; }

        /// <summary>
        /// Reads the job anew; JobFilePath is the job file and LastBackupFile.NbixFilePath the data
        /// folder.
        /// </summary>
        public Job LoadJob()
        {
            var serializer = new XmlSerializer(jobType);
            BackupJob job;
            using (var reader = jobElement.CreateReader())
            {
                job = (BackupJob)serializer.Deserialize(reader);
            }

            job.JobFilePath = FilePath;
            job.LastBackupFile = new BackupFile { NbixFilePath = DataFolder };
            return job;
        }

        /// <summary>
        /// True when the data folder of the given job file exists.
        /// </summary>
        public bool IsDataFileExistedInSameFolder(string jobFilePath)
        {
            if (string.IsNullOrEmpty(jobFilePath))
            {
                return false;
            }

            try
            {
                return Directory.Exists(GetDataFolder(Path.GetFullPath(jobFilePath)));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The parser of a job file, or null when the file is missing or not a job file.
        /// </summary>
        internal static BaseNbiFileParser Create(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            try
            {
                string fullPath = Path.GetFullPath(path);
                XElement root = XDocument.Load(fullPath).Root;
                if (root == null || root.Name.LocalName != RootName)
                {
                    return null;
                }

                DataVersion version = DataVersion.CurrentFormat;
                string versionText = (string)root.Attribute(VersionAttribute);
                if (!string.IsNullOrEmpty(versionText))
                {
                    version = (DataVersion)Enum.Parse(typeof(DataVersion), versionText.Trim(), true);
                    if (!Enum.IsDefined(typeof(DataVersion), version))
                    {
                        return null;
                    }
                }

                XElement element = null;
                Type type = null;
                foreach (Type candidate in JobTypes)
                {
                    element = root.Element(candidate.Name);
                    if (element != null)
                    {
                        type = candidate;
                        break;
                    }
                }
                if (element == null)
                {
                    return null;
                }

                var parser = new BaseNbiFileParser(fullPath, version, element, type);
                // Reading the job once proves the file is readable.
                parser.LoadJob();
                return parser;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static string GetDataFolder(string jobFilePath)
        {
            return Path.Combine(Path.GetDirectoryName(jobFilePath) ?? string.Empty, Path.GetFileNameWithoutExtension(jobFilePath));
        }
    }

    /// <summary>
    /// Opens job files.
    /// </summary>
    public static class DataFileParser
    {
        /// <summary>
        /// The parser of the job file at path; null when it is missing or not a job file.
        /// </summary>
        public static BaseNbiFileParser CreateParser(string path)
        {
            return BaseNbiFileParser.Create(path);
        }
    }
}
