using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BIUCore.Models;

namespace BIUCore.Cloud
{
    public delegate void CloudNotifyEventHandler(object sender, CloudNotifyEventArgs e);

    /// <summary>
    /// Arguments of MyCloud.Notify.
    /// </summary>
    public class CloudNotifyEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A cloud account the program knows.
    /// </summary>
    public class CloudAccount
    {
        public OnlineTarget Target { get; set; }

        public string Email { get; set; }
    }

    /// <summary>
    /// The cloud accounts, read from CloudAccounts.xml in the job folder:
    /// &lt;CloudAccounts&gt;&lt;CloudAccount&gt;&lt;Target&gt;Google&lt;/Target&gt;&lt;Email&gt;a@b.com&lt;/Email&gt;&lt;/CloudAccount&gt;...&lt;/CloudAccounts&gt;.
    /// </summary>
    public class CloudManager
    {
        internal const string CloudAccountsFileName = "CloudAccounts.xml";

        private static readonly CloudManager instance = new CloudManager();

        private CloudManager()
        {
        }

        public static CloudManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The account with this target and e-mail (ignoring case); null when there is none or
        /// the accounts file is missing or unreadable.
        /// </summary>
        public CloudAccount FindCloudByEmail(OnlineTarget target, string email)
        {
            string folder = DataManager.JobFolder;
            if (folder == null)
            {
                return null;
            }

            string file = Path.Combine(folder, CloudAccountsFileName);
            if (!File.Exists(file))
            {
                return null;
            }

            try
            {
                XElement root = XDocument.Load(file).Root;
                foreach (XElement element in root.Elements("CloudAccount"))
                {
                    OnlineTarget accountTarget;
                    string accountEmail = (string)element.Element("Email");
                    if (Enum.TryParse((string)element.Element("Target"), true, out accountTarget)
                        && CloudHelper.IsSimilarCloudAccount(
                            new CloudHelper.CloudAccountComparedEntity { OnlineTarget = accountTarget, Email = accountEmail },
                            new CloudHelper.CloudAccountComparedEntity { OnlineTarget = target, Email = email }))
                    {
                        return new CloudAccount { Target = accountTarget, Email = accountEmail };
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }

    /// <summary>
    /// Comparisons of cloud accounts.
    /// </summary>
    public static class CloudHelper
    {
        /// <summary>
        /// True when both name the same target and the same e-mail (ignoring case and
        /// surrounding blanks).
        /// </summary>
        public static bool IsSimilarCloudAccount(CloudAccountComparedEntity a, CloudAccountComparedEntity b)
        {
            if (a == null || b == null)
            {
                return false;
            }

            return a.OnlineTarget == b.OnlineTarget
                && string.Equals((a.Email ?? string.Empty).Trim(), (b.Email ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The parts of an account that IsSimilarCloudAccount compares.
        /// </summary>
        public class CloudAccountComparedEntity
        {
            public string Email { get; set; }

            public OnlineTarget OnlineTarget { get; set; }
        }
    }
}
