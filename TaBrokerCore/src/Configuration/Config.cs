/*
 * Defines the XML shape of config.xml, one Company per entry with its offices, channels and
 * Asterisk, database and service settings, and loads it with XmlSerializer. ConfigManager reads
 * the file next to the executing assembly, records its last-write time and starts a 10-second
 * polling timer. When that time changes, it stops polling and raises ConfigurationChanged once.
 * Polling resumes only when LoadConfiguration succeeds again, so a handler that reloads keeps the
 * watch going.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Ralnevio.Common;
using Ralnevio.Common.ExtensionMethods;
using System;
using System.Linq;
using System.Reflection;
using System.Timers;
using TaCommon.Operations;

namespace TaBrokerCore.Configuration
{
    public class Config
    {
        public List<Company> Companies { get; set; }
    }

    public class Company
    {
        /// <summary>
        /// Name is read from an attribute of the Company element, unlike the settings below, which
        /// are child elements.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// [XmlElement] maps each value to a child element named after the member, such as
        /// &lt;TrcSiteID&gt;.
        /// </summary>
        [XmlElement]
        public int TrcSiteID;

        [XmlElement]
        public int TrcSecurityGroupID;

        [XmlElement]
        public int TrcCreatedByID;

        [XmlElement]
        public int TrcModifiedByID;

        [XmlElement]
        public int TrcResponsibleID;

        /// <summary>
        /// Lists without attributes serialize as a wrapper element holding one child per item,
        /// named after the item type.
        /// </summary>
        public List<Office> Offices { get; set; }

        public List<Channel> Channels { get; set; }

        [XmlElement]
        public string SignalConfigPlan { get; set; }

        [XmlElement]
        public string AsteriskAmiHost { get; set; }

        [XmlElement]
        public int AsteriskAmiPort { get; set; }

        [XmlElement]
        public string AsteriskAmiLogin { get; set; }

        [XmlElement]
        public string AsteriskAmiPassword { get; set; }

        [XmlElement]
        public string AsteriskChannelProtocol { get; set; }

        [XmlElement]
        public string TimeZoneShift { get; set; }

        [XmlElement]
        public int TricepsServerPort { get; set; }

        [XmlElement]
        public string TrcDatabase { get; set; }

        [XmlElement]
        public string TrcDatabaseServerName { get; set; }

        [XmlElement]
        public string SqlUser { get; set; }

        [XmlElement]
        public string SqlPass { get; set; }

        [XmlElement]
        public int ProxyTimeZoneShift { get; set; }

        [XmlElement]
        public string OriginateContext { get; set; }

        [XmlElement]
        public string SetFilenameMethod { get; set; }

        [XmlElement]
        public string ExternalPhoneLineNumber { get; set; }

        [XmlElement]
        public string WebServiceAddress { get; set; }

        /// <summary>
        /// Compares two companies by value: first their flattened public members, then the list
        /// sizes, then whether each of this company's offices and channels has an entry in the
        /// other list with the same flattened text. The lists appear in the first string only as
        /// their type name, which is why their contents are compared separately.
        /// </summary>
        public bool IsEqualTo(Company other)
        {
            return(GetPropertyValuesString(this) == GetPropertyValuesString(other) &&
                   Offices.Count == other.Offices.Count &&
                   Channels.Count == other.Channels.Count &&
                   Offices.All(myOffice => other.Offices.Any(o => GetPropertyValuesString(o) == GetPropertyValuesString(myOffice))) &&
                   Channels.All(myChannel => other.Channels.Any(ch => GetPropertyValuesString(ch) == GetPropertyValuesString(myChannel))));
        }

        // Mend: Ralnevio.Common has no GetPropertyValuesString. Lists the public property and field values
        // (the Trc*ID values are fields) as "Name=Value; ...".
        private static string GetPropertyValuesString(object value)
        {
            // Null yields an empty string instead of throwing.
            if (value == null) return string.Empty;
            var type = value.GetType();
            // Indexers are skipped because reading them needs index arguments.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + p.GetValue(value, null));
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + f.GetValue(value));
            return string.Join("; ", properties.Concat(fields));
        }
    }

    public class Office : IOffice
    {
        [XmlAttribute]
        public Guid UUID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Password { get; set; }
    }

    public class Channel
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Number { get; set; }
    }

    public class ConfigManager
    {
        private readonly ILog _log;
        private string _filePath;
        private DateTime _fileLastWriteTime;

        /// <summary>
        /// Raised from the timer thread, at most once per successful load.
        /// </summary>
        public Action ConfigurationChanged;

        private readonly Timer _reloadConfigTimer;

        public ConfigManager(ILog log)
        {
            _log = log ?? throw new ArgumentNullException("log");
            // Polls every 10 s; AutoReset keeps it firing until a change is seen.
            _reloadConfigTimer = new Timer(10000) { AutoReset = true };
            _reloadConfigTimer.Elapsed += _reloadConfigTimer_Elapsed;
        }

        void _reloadConfigTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Does nothing until a load has recorded a path and a write time.
            if (!string.IsNullOrEmpty(_filePath) && _fileLastWriteTime != default(DateTime))
            {
                DateTime newFileLastWriteTime;
                try
                {
                    newFileLastWriteTime = File.GetLastWriteTime(_filePath);
                }
                catch (Exception ex)
                {
                    _log.Error("Access error to configuration file", ex);
                    return;
                }

                // Stopping first keeps a slow handler from being called again for the same change;
                // LoadConfiguration restarts the timer.
                if (newFileLastWriteTime != _fileLastWriteTime)
                {
                    _reloadConfigTimer.Stop();
                    if (ConfigurationChanged != null) ConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Reads config.xml from the directory of the executing assembly. On success the path and
        /// write time are recorded and polling starts. Any failure, a parse error included, is
        /// logged with its detail and rethrown as a plain Exception whose message names the path.
        /// </summary>
        public Config LoadConfiguration()
        {
            Config config = null;

            var localDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(localDir))
                throw new ApplicationException("LoadConfiguration: Failed to get local directory");

            var configFullPath = Path.Combine(localDir, "config.xml");
            _log.Info("log filePath: " + configFullPath);
            _log.Info("log length: " + new FileInfo(configFullPath).Length);

            try
            {
                // FileShare.Read lets other readers open the file while it is being parsed.
                using (var stream = new FileStream(configFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var serializer = new XmlSerializer(typeof(Config));
                    config = (Config)serializer.Deserialize(stream);
                }
                _filePath = configFullPath;
                _fileLastWriteTime = File.GetLastWriteTime(configFullPath);
                _reloadConfigTimer.Start();

            }
            catch (Exception ex)
            {
                _log.Error("Error on load configuration! " + ex.Message, ex);
                throw new Exception("File not found Exception. Path: " + configFullPath);
            }
            return config;
        }
    }
}
