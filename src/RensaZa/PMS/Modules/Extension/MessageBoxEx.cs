/*
 * Extension methods that show a CustomMessageBox with its message, caption and confirm button text
 * looked up through the multi-language module. Whenever a lookup returns an empty string, the raw
 * key, or a fixed English word for the caption and button, is shown instead.
 */
namespace RensaZa.PMS.Modules.Extension {
    using System.Windows.Forms;
    using Calrebex.Controls;

    public static class MessageBoxEx {
        public static DialogResult MessageBox_Show(this IMultiLanguageModule multiLanguageModule, string textKey) {
            // Each text is looked up twice: once to test for "" and once to use it. For example,
            // if "err_save" maps to "" the box shows "err_save" verbatim.
            string message = (multiLanguageModule.GetValue(textKey) == "") ? textKey : multiLanguageModule.GetValue(textKey);
            string tipContent = (multiLanguageModule.GetValue("msg_caption_default") == "") ? "tips" : multiLanguageModule.GetValue("msg_caption_default");
            string confirmContent = (multiLanguageModule.GetValue("msg_button_confirm") == "") ? "confirm" : multiLanguageModule.GetValue("msg_button_confirm");

            CustomMessageBox msg = new CustomMessageBox();
            return msg.Show(message, tipContent, confirmContent);
        }

        public static DialogResult MessageBox_Show(this IMultiLanguageModule multiLanguageModule, string textKey, string captionKey) {
            string message = (multiLanguageModule.GetValue(textKey) == "") ? textKey : multiLanguageModule.GetValue(textKey);
            // Unlike the one-key overload, a caption that maps to "" falls back to the caption key
            // itself rather than to "tips".
            string tipContent = (multiLanguageModule.GetValue(captionKey) == "") ? captionKey : multiLanguageModule.GetValue(captionKey);
            string confirmContent = (multiLanguageModule.GetValue("msg_button_confirm") == "") ? "confirm" : multiLanguageModule.GetValue("msg_button_confirm");

            CustomMessageBox msg = new CustomMessageBox();
            return msg.Show(message, tipContent, confirmContent);
        }
    }
}
