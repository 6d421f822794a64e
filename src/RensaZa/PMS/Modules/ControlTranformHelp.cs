namespace RensaZa.PMS.Modules {
    using System.Windows.Forms;

    public static class ControlTranformHelp {
        /// <summary>
        /// Sets the Text of the target and of every control inside it, by control Name, to the
        /// library's value for the language; an empty or missing value keeps the old text.
        /// </summary>
        public static void SetAllControlsText(string language, IMultiLanguageAble target, ILanguageLibrary library) {
            if (target is Control control) {
                SetText(language, control, library);
            }
        }

        private static void SetText(string language, Control control, ILanguageLibrary library) {
            string text = library.GetMappingValue(language, control.Name);
            if (!string.IsNullOrEmpty(text)) {
                control.Text = text;
            }
            foreach (Control child in control.Controls) {
                SetText(language, child, library);
            }
        }
    }
}
