/*
 * Defines the stored settings model. A TaSettings instance holds a list of per-office
 * TaOfficeSettings, and each office has broker and voice URL settings, a password and
 * phone-to-account links. TaSettingsOld is the older single-office shape, which the settings
 * manager reads as a fallback and converts. Each class offers a Clone method. TaSettings and
 * TaOfficeSettings copy their lists element by element, so edits to a clone do not reach the
 * original lists. PopupAutoCloseSetting carries popup timing defaults that are stored separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Common.ExtensionMethods;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class PhoneAccountLink
    {
        public string InternalPhone { get; set; }
        public string AccountName { get; set; }
        public string ComputerName { get; set; }

        /// <summary>
        /// A memberwise copy; every member here is a string, so the copy can be changed
        /// independently of the original.
        /// </summary>
        public PhoneAccountLink Clone()
        {
            return (PhoneAccountLink) MemberwiseClone();
        }
    }

    /// <summary>
    /// Connection and credential data. Besides host, port and user credentials, it holds a password
    /// per office id.
    /// </summary>
    public class AuthData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public Dictionary<Guid, string> OfficeIdsAndPasswords { get; set; }

        /// <summary>
        /// A shallow copy: the clone and the original share the same OfficeIdsAndPasswords
        /// dictionary instance.
        /// </summary>
        public AuthData Clone()
        {
            return (AuthData)MemberwiseClone();
        }
    }

    public class TaSettings
    {
        public const string TricepsAsteriskSettingsName = "TricepsAsteriskSettings";

        /// <summary>
        /// The setter is private, so outside code can change the contents of the list but cannot
        /// replace the list itself.
        /// </summary>
        public List<TaOfficeSettings> Offices { get; private set; } = new List<TaOfficeSettings>();

        /// <summary>
        /// Builds a new list of cloned offices, so adding or removing offices on the clone leaves
        /// the original untouched.
        /// </summary>
        public TaSettings Clone()
        {
            var clone = new TaSettings
            {
                Offices = Offices.Select(office => office.Clone()).ToList()
            };
            return clone;
        }

        /// <summary>
        /// Works as get-or-create. When no office has the given site id, a default office is built
        /// for it, added to Offices and returned. Reading settings for an unknown site therefore
        /// changes this object.
        /// </summary>
        public TaOfficeSettings GetOfficeSettings(Guid siteUuid)
        {
            var settings = Offices.FirstOrDefault(o => o.TricepsSiteUuid == siteUuid);
            if (settings.IsNull())
            {
                settings = new TaOfficeSettings(siteUuid);
                Offices.Add(settings);
            }
            return settings;
        }
    }

    public class TaOfficeSettings
    {
        /// <summary>
        /// Applies the defaults right away. ShowCallsFromTricepsAsteriskBroker starts false and
        /// Password starts null.
        /// </summary>
        public TaOfficeSettings(Guid tricepsSiteUuid)
        {
            TricepsSiteUuid = tricepsSiteUuid;
            ResetSettingsToDefault();
        }

        public Guid TricepsSiteUuid { get; set; }
        public bool ShowCallsFromTricepsAsteriskBroker { get; set; }
        public string TricepsAsteriskBrokerHostUrl { get; set; }
        public string AmiAsteriskVoiceUrlTemplate { get; set; }
        public List<PhoneAccountLink> PhoneAccountLinks { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Assigns a fresh empty list instead of clearing the old one, so clones or other holders
        /// of the old list keep their entries.
        /// </summary>
        public void ResetSettingsToDefault()
        {
            AmiAsteriskVoiceUrlTemplate = @"http://192.168.0.1/mp3/{0}";
            TricepsAsteriskBrokerHostUrl = @"http://localhost:30015";
            PhoneAccountLinks = new List<PhoneAccountLink>();
        }

        /// <summary>
        /// Copies the scalar fields with MemberwiseClone, then replaces the shared link list with
        /// cloned links. It throws if PhoneAccountLinks is null.
        /// </summary>
        public TaOfficeSettings Clone()
        {
            var clone = (TaOfficeSettings)MemberwiseClone();
            clone.PhoneAccountLinks = PhoneAccountLinks.Select(t => t.Clone()).ToList();
            return clone;
        }
    }

    /// <summary>
    /// The legacy single-office layout, keyed by an int site id and stored under the same setting
    /// name as TaSettings.
    /// </summary>
    [Obsolete]
    public class TaSettingsOld
    {
        public const string TricepsAsteriskSettingsName = "TricepsAsteriskSettings";

        public TaSettingsOld()
        {
            ResetSettingsToDefault();
        }

        public int TricepsSiteId { get; set; }
        public bool ShowCallsFromTricepsAsteriskBroker { get; set; }
        public string TricepsAsteriskBrokerHostUrl { get; set; }
        public string AmiAsteriskVoiceUrlTemplate { get; set; }
        public List<PhoneAccountLink> PhoneAccountLinks { get; set; }
        public string Password { get; set; }

        public void ResetSettingsToDefault()
        {
            AmiAsteriskVoiceUrlTemplate = @"http://192.168.0.1/mp3/{0}";
            TricepsAsteriskBrokerHostUrl = @"http://localhost:30015";
            PhoneAccountLinks = new List<PhoneAccountLink>();
        }

        /// <summary>
        /// Builds a legacy settings object with default URLs and a single sample phone-account
        /// link.
        /// </summary>
        public static TaSettingsOld CreateTestSettings()
        {
            var phoneAccountLinks = new List<PhoneAccountLink> {new PhoneAccountLink
            {
                AccountName = "demo",
                InternalPhone = "110"
            } };

            return new TaSettingsOld
            {
                PhoneAccountLinks = phoneAccountLinks
            };
        }

        /// <summary>
        /// Works like TaOfficeSettings.Clone: a memberwise copy whose link list is rebuilt from
        /// cloned links.
        /// </summary>
        public TaSettingsOld Clone()
        {
            var clone = (TaSettingsOld) MemberwiseClone();
            clone.PhoneAccountLinks = new List<PhoneAccountLink>(PhoneAccountLinks.Select(t => t.Clone()));
            return clone;
        }
    }

    public class PopupAutoCloseSetting
    {
        public const string PopupAutoCloseSettingName = "PopupAutoCloseSetting";

        public PopupAutoCloseSetting Clone()
        {
            return (PopupAutoCloseSetting)MemberwiseClone();
        }

        /// <summary>
        /// Defaults: popups do not auto-close after a call, missed calls are excluded from
        /// auto-close, and the delay is 5 seconds.
        /// </summary>
        public PopupAutoCloseSetting()
        {
            AutoClosePopupAfterCallComplete = false;
            DoNotAutoClosePopupOnMissedCall = true;
            AutoClosePopupAfterSec = 5;
        }

        public bool AutoClosePopupAfterCallComplete { get; set; }
        public bool DoNotAutoClosePopupOnMissedCall { get; set; }
        public int AutoClosePopupAfterSec { get; set; }
    }
}
