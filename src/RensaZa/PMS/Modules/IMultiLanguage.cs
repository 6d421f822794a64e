namespace RensaZa.PMS.Modules {
    using System.Collections.Generic;

    /// <summary>
    /// Raised after a module has switched to another language.
    /// </summary>
    public delegate void LanguageSwitchEventHandler();

    /// <summary>
    /// A form or control whose texts a multi-language module can translate.
    /// </summary>
    public interface IMultiLanguageAble {
    }

    public interface IMultiLanguageModule {
        string GetValue(string key);
    }

    public interface IMultiLanguageModule2 {
        string CurrentLanguage { get; }

        event LanguageSwitchEventHandler LanguageSwitchEvent;

        void Transform(IMultiLanguageAble target, ILanguageLibrary library);
    }

    public interface ILanguageEntity {
        string LanguageName { get; }

        string GetMappingValue(string key);
    }

    public interface ILanguageLibrary {
        string LibName { get; }

        string GetMappingValue(string langName, string key);
    }

    public interface IMultiLanguageManager {
        IList<ILanguageLibrary> LibraryList { get; }

        bool ContainsLibrary(string libName);

        void AddLanguageLibrary(ILanguageLibrary lib);

        ILanguageLibrary FindLanguageLibrary(string libName);

        string GetMappingValue(string libName, string langName, string key);
    }
}
