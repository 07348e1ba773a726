using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using BackItUp.NLogger;

namespace BackItUp.Infrastructure.Common
{
    /// <summary>
    /// The user's settings, kept in a small XML file
    /// (&lt;Settings&gt;&lt;Setting Key="..." Value="..." /&gt;&lt;/Settings&gt;).
    /// The file is read once, on first use, and written on each SetSetting.
    /// </summary>
    public class AppSettings
    {
        private static readonly object instanceLock = new object();
        private static AppSettings instance;

        private readonly object settingsLock = new object();
        private readonly string filePath;
        private Dictionary<string, string> settings;

        /// <summary>
        /// Settings kept in the given file.
        /// </summary>
        public AppSettings(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// The program's settings: LocalApplicationData\BackItUp\Settings.xml.
        /// </summary>
        public static AppSettings Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        string folder = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BackItUp");
                        instance = new AppSettings(Path.Combine(folder, "Settings.xml"));
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// The setting as a bool; the default when it is missing or not a bool.
        /// </summary>
        public bool GetBoolean(string key, bool defaultValue)
        {
            lock (this.settingsLock)
            {
                string text;
                bool value;
                if (this.GetSettings().TryGetValue(key, out text) && bool.TryParse(text, out value))
                {
                    return value;
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Stores the setting and writes the file.
        /// </summary>
        public void SetSetting(string key, bool value)
        {
            lock (this.settingsLock)
            {
                this.GetSettings()[key] = value.ToString();
                this.Save();
            }
        }

        /// <summary>
        /// The settings, read from the file on first use (none when the file is missing or unreadable).
        /// </summary>
        private Dictionary<string, string> GetSettings()
        {
            if (this.settings != null)
            {
                return this.settings;
            }

            this.settings = new Dictionary<string, string>();
            if (!File.Exists(this.filePath))
            {
                return this.settings;
            }

            try
            {
                foreach (XElement setting in XDocument.Load(this.filePath).Root.Elements("Setting"))
                {
                    string key = (string)setting.Attribute("Key");
                    if (key != null)
                    {
                        this.settings[key] = (string)setting.Attribute("Value");
                    }
                }
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is UnauthorizedAccessException)
            {
                LogHelper.UILogger.Error("AppSettings: cannot read " + this.filePath, ex);
            }

            return this.settings;
        }

        private void Save()
        {
            XElement root = new XElement("Settings");
            foreach (KeyValuePair<string, string> setting in this.settings)
            {
                root.Add(new XElement("Setting", new XAttribute("Key", setting.Key), new XAttribute("Value", setting.Value ?? string.Empty)));
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.filePath)));
            new XDocument(root).Save(this.filePath);
        }
    }
}
