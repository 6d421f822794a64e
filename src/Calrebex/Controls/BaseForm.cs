/*
 * A base window that stores two translation modules and a language library, set through the Load
 * methods and read back through read-only properties. On load, if the second module is present,
 * the form is translated once. It is translated again on every language switch and on every child
 * control added. The MessageBox_Show overloads and ConvertMultiString look up text under the
 * second module's current language. They therefore need LoadMultiLanguageModule2 to have been
 * called with non-null arguments first, or they throw NullReferenceException.
 */
using System;
using System.Windows.Forms;
using RensaZa.PMS.Modules;

namespace Calrebex.Controls
{
    public class BaseForm : Form, IMultiLanguageAble
    {
        private ILanguageLibrary _languageLib;

        private IMultiLanguageModule _multiLanguageModule;

        private IMultiLanguageModule2 _multiLanguageModule2;

        public IMultiLanguageModule MultiLanguageModule { get => _multiLanguageModule; }

        public IMultiLanguageModule2 MultiLanguageModule2 { get => _multiLanguageModule2; }

        public ILanguageLibrary LanguageLib { get => _languageLib; }

        public BaseForm()
        {
            // Subscribing in the constructor means every derived form runs BaseForm_Load without
            // wiring of its own.
            Load += new EventHandler(BaseForm_Load);
        }

        /// <summary>
        /// Translation only runs when LoadMultiLanguageModule2 was called before the form loads; a
        /// module supplied after Load never attaches the handlers below.
        /// </summary>
        private void BaseForm_Load(object sender, EventArgs e)
        {
            //多语言模块v2初始化
            if (MultiLanguageModule2 != null)
            {
                //首先进行一次内容转换
                MultiLanguageModule2.Transform(this, LanguageLib);

                //绑定语言切换事件，语言切换时进行全界面遍历转换
                MultiLanguageModule2.LanguageSwitchEvent += delegate ()
                {
                    // The properties are read when the event fires, so a library swapped in later
                    // by LoadMultiLanguageModule2 is used here. The handler itself stays attached
                    // to the module that was present at load.
                    MultiLanguageModule2.Transform(this, LanguageLib);
                };

                //绑定界面控件添加事件，如果动态添加的界面是多语言界面则需进行一次界面遍历转换
                this.ControlAdded += delegate (object eventSender, ControlEventArgs eventArgs)
                {
                    // Any added control triggers a full pass over the form, whether or not it
                    // holds translatable text, and the handler is never detached.
                    MultiLanguageModule2.Transform(this, LanguageLib);
                };
            }
        }

        /// <summary>
        /// 为界面载入多语言模块
        /// </summary>
        /// <param name="multiLanguageModule"></param>
        public void LoadMultiLanguageModule(IMultiLanguageModule multiLanguageModule)
        {
            _multiLanguageModule = multiLanguageModule;
        }

        /// <summary>
        /// 为界面载入多语言模块2
        /// </summary>
        /// <param name="multiLanguageModule"></param>
        /// <param name="languageLibrary"></param>
        public void LoadMultiLanguageModule2(IMultiLanguageModule2 multiLanguageModule, ILanguageLibrary languageLibrary)
        {
            // The module and the library are replaced together; a null library with a non-null
            // module makes every lookup below throw.
            _multiLanguageModule2 = multiLanguageModule;
            _languageLib = languageLibrary;
        }

        /// <summary>
        /// 获取多语言弹出框
        /// </summary>
        /// <returns></returns>
        public DialogResult MessageBox_Show(string textKey)
        {
            // Unlike the two-key overload, this one applies no fallback, so an empty lookup result
            // is shown as it stands, under the fixed default caption key.
            string text = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, textKey);
            string caption = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, "msg_caption_default");
            string confirm = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, "msg_button_confirm");
            return new CustomMessageBox().Show(text, caption, confirm);
        }

        /// <summary>
        /// 获取多语言弹出框
        /// </summary>
        /// <returns></returns>
        public DialogResult MessageBox_Show(string textKey, string captionKey)
        {
            string text = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, textKey);
            string caption = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, captionKey);
            string confirm = LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, "msg_button_confirm");

            // Missing translations fall back to the raw keys, and the button falls back to a fixed
            // Chinese label.
            text = String.IsNullOrEmpty(text) ? textKey : text;
            caption = String.IsNullOrEmpty(caption) ? captionKey : caption;
            confirm = String.IsNullOrEmpty(confirm) ? "确定" : confirm;

            return new CustomMessageBox().Show(text, caption, confirm);
        }

        /// <summary>
        /// 转换多语言
        /// </summary>
        /// <param name="textKey"></param>
        /// <returns></returns>
        public string ConvertMultiString(string textKey)
        {
            // Returns the lookup result directly, with no fallback to textKey when the result is
            // empty.
            return LanguageLib.GetMappingValue(MultiLanguageModule2.CurrentLanguage, textKey);
        }

    }
}
