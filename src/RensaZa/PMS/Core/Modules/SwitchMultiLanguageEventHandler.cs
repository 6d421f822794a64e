namespace RensaZa.PMS.Core.Modules {
    /// <summary>
    /// Raised by CommonMultiLanguage.SwitchLanguage.
    /// </summary>
    public delegate void SwitchMultiLanguageEventHandler();
}
