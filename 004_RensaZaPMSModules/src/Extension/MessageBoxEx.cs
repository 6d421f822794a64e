namespace RensaZa.PMS.Modules.Extension {
    using System.Windows.Forms;
    using Calrebex.Controls;

    public static class MessageBoxEx {
        public static DialogResult MessageBox_Show(this IMultiLanguageModule _MultiLanguageModule, string textKey) {
            // A blank translation shows the key itself; a null result is not "" and is passed on
            // as is.
            string message = (_MultiLanguageModule.GetValue(textKey) == "") ? textKey : _MultiLanguageModule.GetValue(textKey);
            // A blank translation falls back to the literal "tips" caption.
            string tipContent = (_MultiLanguageModule.GetValue("msg_caption_default") == "") ? "tips" : _MultiLanguageModule.GetValue("msg_caption_default");
            string confirmContent = (_MultiLanguageModule.GetValue("msg_button_confirm") == "") ? "confirm" : _MultiLanguageModule.GetValue("msg_button_confirm");

            CustomMessageBox msg = new CustomMessageBox();
            return msg.Show(message, tipContent, confirmContent);
        }

        public static DialogResult MessageBox_Show(this IMultiLanguageModule _MultiLanguageModule, string textKey, string captionKey) {
            string message = (_MultiLanguageModule.GetValue(textKey) == "") ? textKey : _MultiLanguageModule.GetValue(textKey);
            // Unlike the one-key overload, a blank caption falls back to the caption key rather
            // than "tips".
            string tipContent = (_MultiLanguageModule.GetValue(captionKey) == "") ? captionKey : _MultiLanguageModule.GetValue(captionKey);
            // The button text uses the same fixed key and "confirm" fallback as the one-key
            // overload.
            string confirmContent = (_MultiLanguageModule.GetValue("msg_button_confirm") == "") ? "confirm" : _MultiLanguageModule.GetValue("msg_button_confirm");

            CustomMessageBox msg = new CustomMessageBox();
            return msg.Show(message, tipContent, confirmContent);
        }
    }
}
