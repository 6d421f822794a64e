/*
 * Multi-language support for forms. LanguageLibrary reads a directory of JSON files into Language
 * entities, and MultiLanguageManager holds libraries by name. A value lookup chains manager, then
 * library, then language, then a key in the JObject. FormMultiLanguage keeps the current language
 * name, raises LanguageSwitchEvent when it changes, and its Transform pushes that language into a
 * target's controls through ControlTranformHelp.
 */
namespace RensaZa.PMS.Modules {
    using System;
    using System.Windows.Forms;

    public class FormMultiLanguage : IMultiLanguageModule2 {
        public string CurrentLanguage {
            get {
                return _currentLanguage;
            }
        }

        public IMultiLanguageManager Manager {
            get {
                return _manager;
            }
        }

        private string _currentLanguage = "";
        private IMultiLanguageManager _manager = new MultiLanguageManager();

        /// <summary>
        /// Initializes a new instance of the FormMultiLanguage class. This module implement switch
        /// language , load Form controls default language.
        /// </summary>
        public FormMultiLanguage(string defaultLanguage) {
            _currentLanguage = defaultLanguage;
        }

        /// <summary>
        /// Language switch event, must execute switchLanguage function can executed.
        /// </summary>
        public event LanguageSwitchEventHandler LanguageSwitchEvent;

        public void SwitchLanguage(string languageName) {
            // If the instance was built with a null or empty default language, every switch is
            // ignored, so the event never fires.
            if (string.IsNullOrEmpty(_currentLanguage) || string.IsNullOrEmpty(languageName)) {
                return;
            }

            // Switching to the language already active raises no event.
            if (_currentLanguage == languageName) {
                return;
            }

            // The field is updated before the event fires, so handlers that call Transform or read
            // CurrentLanguage see the new language.
            _currentLanguage = languageName;

            LanguageSwitchEvent?.Invoke();
        }

        public void Transform(IMultiLanguageAble target, ILanguageLibrary library) {
            // Nothing here subscribes to LanguageSwitchEvent, so a caller must call Transform to
            // refresh a form's text after a switch.
            ControlTranformHelp.SetAllControlsText(_currentLanguage, target, library);
        }
    }

    public class Language : ILanguageEntity {
        public string LanguageName {
            get {
                return _languageName;
            }
        }
        public object LanguageContent {
            get {
                return _languageContent;
            }
        }

        private string _languageName = "";
        private object _languageContent = null;

        public Language(string name, Newtonsoft.Json.Linq.JObject content) {
            _languageName = name;
            _languageContent = content;
        }

        public string GetMappingValue(string key) {
            // Content can only be a JObject or null here. A null content or a missing key gives
            // null rather than throwing.
            return ((Newtonsoft.Json.Linq.JObject)LanguageContent)?[key]?.ToString();
        }
    }

    public class LanguageLibrary : ILanguageLibrary {
        public string LibName {
            get {
                return _libName;
            }
        }

        public System.Collections.Generic.IList<ILanguageEntity> LanguageList {
            get {
                return _languageList;
            }
        }

        private readonly string _libName = "";
        private System.Collections.Generic.List<ILanguageEntity> _languageList = new System.Collections.Generic.List<ILanguageEntity>();

        /// <summary>
        /// Initializes a new instance of the LanguageLibrary class.This module design is scanner
        /// input path .json files then load language languageList.
        /// </summary>
        public LanguageLibrary(string libName, string dirPath) {
            _libName = libName;
            // The scan runs during construction. Only files directly in dirPath are read, not
            // files in subdirectories.
            ScanLanguageFiles(dirPath);
        }

        public void AddLanguageEntity(ILanguageEntity lang) {
            _languageList.Add(lang);
        }

        public ILanguageEntity GetLanguageEntity(string langName) {
            // List.Find returns the first match, so with duplicate names the entity added first
            // wins. With no match it returns null.
            return _languageList.Find(
                (lang) => lang.LanguageName == langName
                );
        }

        public string GetMappingValue(string langName, string key) {
            // langName must name a loaded language. Otherwise GetLanguageEntity yields null and
            // the call throws NullReferenceException.
            return GetLanguageEntity(langName).GetMappingValue(key);
        }

        private void ScanLanguageFiles(string path) {
            System.IO.DirectoryInfo theFolder = new System.IO.DirectoryInfo(path);
            foreach (System.IO.FileInfo NextFile in theFolder.GetFiles()) {
                if (NextFile.Name.Contains(".json")) {
                    // The language name is the file name with ".json" removed, e.g. "en.json"
                    // gives "en".
                    string langAlias = NextFile.Name.Replace(".json", "");
                    string langContent;
                    using (System.IO.StreamReader reader = NextFile.OpenText()) {
                        langContent = reader.ReadToEnd();
                    }

                    // The cast requires the file's root to be a JSON object. A root array
                    // deserializes to a JArray and the cast throws.
                    AddLanguageEntity(new Language(langAlias, (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(langContent)));
                }
            }
        }
    }

    public class MultiLanguageManager : IMultiLanguageManager {
        public System.Collections.Generic.IList<ILanguageLibrary> LibraryList {
            get {
                return _libList;
            }
        }

        private System.Collections.Generic.List<ILanguageLibrary> _libList = new System.Collections.Generic.List<ILanguageLibrary>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiLanguageManager"/> class.
        /// </summary>
        public MultiLanguageManager() {
        }

        public bool ContainsLibrary(string libName) {
            return FindLanguageLibrary(libName) != null;
        }

        public void AddLanguageLibrary(ILanguageLibrary lib) {
            _libList.Add(lib);
        }

        public ILanguageLibrary FindLanguageLibrary(string libName) {
            // Returns the first library with that name, or null. ContainsLibrary relies on that
            // null.
            return _libList.Find(
                (lib) => lib.LibName == libName
                );
        }

        public string GetMappingValue(string libName, string langName, string key) {
            // An unknown libName makes FindLanguageLibrary return null and this call throw.
            // Callers can check ContainsLibrary first.
            return FindLanguageLibrary(libName).GetMappingValue(langName, key);
        }
    }
}
