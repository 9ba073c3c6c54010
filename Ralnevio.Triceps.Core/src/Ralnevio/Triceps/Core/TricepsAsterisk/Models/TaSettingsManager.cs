/*
 * Loads and saves the Asterisk settings and the popup auto-close setting as JSON in per-site
 * LargeData records from the domain. Each value is loaded lazily on first read and cached.
 * Assigning it writes to storage, and assigning Settings also raises SettingsChanged. When
 * loading, the code tries the current multi-office format, then the legacy single-office format,
 * and creates defaults when nothing is stored. OfficeId must be set before Settings is first read,
 * because both the defaults and the converted legacy office take their site id from it.
 */
using System;
using Newtonsoft.Json;
using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class TaSettingsManager
    {
        private readonly EntityDomainTriceps _domain;

        /// <summary>
        /// These caches are filled on first access and replaced by the property setters. Nothing
        /// reloads them from storage afterwards.
        /// </summary>
        private TaSettings _settings;
        private PopupAutoCloseSetting _popupAutoClose;

        public TaSettingsManager(EntityDomainTriceps domain)
        {
            // The domain supplies the current site and the storage for every read and write, so it
            // is required.
            if (domain == null)
                throw new ArgumentNullException("domain");
            _domain = domain;
        }

        public TaSettings Settings
        {
            // If loading returns null because neither format could be parsed, the cache stays
            // empty and the next read tries to load again.
            get { return _settings ?? (_settings = LoadTaSettings()); }
            set
            {
                // Saves to storage before raising the event, so handlers see settings that are
                // already stored.
                _settings = value;
                SaveTaSettings(_settings);
                OnSettingsChandged();
            }
        }

        public PopupAutoCloseSetting PopupAutoClose
        {
            // Deserialization errors are not caught here, so a corrupt stored value throws to the
            // caller on every read.
            get { return _popupAutoClose ?? (_popupAutoClose = LoadSetting<PopupAutoCloseSetting>(PopupAutoCloseSetting.PopupAutoCloseSettingName)); }
            set
            {
                // Unlike Settings, this setter raises no event.
                _popupAutoClose = value;
                SaveSettings(PopupAutoCloseSetting.PopupAutoCloseSettingName, value);
            }
        }

        /// <summary>
        /// Used only when building a default office or converting legacy data. If it is left unset,
        /// that office is keyed by Guid.Empty.
        /// </summary>
        public Guid OfficeId { get; set; }

        /// <summary>
        /// Stored data is handled in three ways. Current-format JSON with at least one office is
        /// returned as it is. Anything else is parsed as TaSettingsOld and wrapped as a single
        /// office. Missing or empty data gives one default office.
        /// </summary>
        private TaSettings LoadTaSettings()
        {
            var largeData = GetLargeData(TaSettings.TricepsAsteriskSettingsName);

            TaSettings loadedSettings = null;

            if (!string.IsNullOrEmpty(largeData?.Data))
            {
                try
                {
                    loadedSettings = JsonConvert.DeserializeObject<TaSettings>(largeData.Data);
                    // An empty office list is treated as a failed parse, so data in the old format
                    // falls through to the legacy branch below.
                    if (loadedSettings.Offices.Count == 0)
                    {
                        // Старые настройки могли не выдать exception со списком офисов -> генерируем exception
                        throw new Exception();
                    }
                }
                catch
                {
                    // Пробуем загрузить старый формат настроек
                    try
                    {
                        // Copies the legacy fields into one office keyed by OfficeId and drops the
                        // int TricepsSiteId. If this parse also fails, the error is swallowed and
                        // null is returned when the first parse had thrown.
                        var old = JsonConvert.DeserializeObject<TaSettingsOld>(largeData.Data);
                        loadedSettings = new TaSettings();
                        loadedSettings.Offices.Add(new TaOfficeSettings(OfficeId)
                        {
                            Password = old.Password,
                            AmiAsteriskVoiceUrlTemplate = old.AmiAsteriskVoiceUrlTemplate,
                            PhoneAccountLinks = old.PhoneAccountLinks,
                            ShowCallsFromTricepsAsteriskBroker = old.ShowCallsFromTricepsAsteriskBroker,
                            TricepsAsteriskBrokerHostUrl = old.TricepsAsteriskBrokerHostUrl
                        });
                    }
                    catch { }
                }
            }
            else
            {
                // With nothing stored, the defaults are only kept in memory; they are not written
                // until Settings is assigned.
                loadedSettings = new TaSettings();
                loadedSettings.Offices.Add(new TaOfficeSettings(OfficeId));
            }

            return loadedSettings;
        }

        /// <summary>
        /// Reuses the site's existing record, or creates a new one tagged with the setting name and
        /// bound to the current site and its security group. A null value is saved as an empty
        /// TaSettings.
        /// </summary>
        private void SaveTaSettings(TaSettings settings)
        {
            var largeDataSetting = GetLargeData(TaSettings.TricepsAsteriskSettingsName);
            if (largeDataSetting == null)
            {
                largeDataSetting = new LargeData(_domain);
                largeDataSetting.Reference = _domain.CurrentSiteDB();
                largeDataSetting.Tag = TaSettings.TricepsAsteriskSettingsName;
                largeDataSetting.SecurityGroup = _domain.CurrentSiteDB().SecurityGroup;
            }

            largeDataSetting.Data = JsonConvert.SerializeObject(settings ?? new TaSettings());
            largeDataSetting.Store();
        }

        /// <summary>
        /// Returns a fresh default instance when no record exists or its Data is empty.
        /// </summary>
        private T LoadSetting<T>(string settingName) where T : class, new()
        {
            var largeData = GetLargeData(settingName);

            T loadedSetting = (largeData != null && !string.IsNullOrEmpty(largeData.Data))
                ? JsonConvert.DeserializeObject<T>(largeData.Data)
                : new T();

            return loadedSetting;
        }

        /// <summary>
        /// Uses the same create-or-reuse record logic as SaveTaSettings, but under any setting
        /// name. A null value is saved as a default-constructed T.
        /// </summary>
        private void SaveSettings<T>(string settingName, T settings) where T : class, new()
        {
            var largeDataSetting = GetLargeData(settingName);
            if (largeDataSetting == null)
            {
                largeDataSetting = new LargeData(_domain);
                largeDataSetting.Reference = _domain.CurrentSiteDB();
                largeDataSetting.Tag = settingName;
                largeDataSetting.SecurityGroup = _domain.CurrentSiteDB().SecurityGroup;
            }

            largeDataSetting.Data = JsonConvert.SerializeObject(settings ?? new T());
            largeDataSetting.Store();
        }

        private void OnSettingsChandged()
        {
            if (SettingsChanged != null)
                SettingsChanged(this, EventArgs.Empty);
        }

        public event EventHandler SettingsChanged;

        /// <summary>
        /// All records are looked up by name within the current site, so settings are kept per
        /// site.
        /// </summary>
        private LargeData GetLargeData(string largeDataName)
        {
            return _domain.GetLargeData(_domain.CurrentSiteDB(), largeDataName);
        }
    }
}
