/*
 * Translates Windows Forms texts using per-language JSON files in one directory. Each file maps a
 * control, menu item, tree node, grid column or list item name to its text. SwitchLanguage loads a
 * file into a cached string and raises SwitchMultiLanguageEvent. SetAllControlsText then walks a
 * control tree and replaces each text that GetValue finds for its name. It runs only while
 * _currentLanguage and _switchLanguage are both set and differ, and it clears _switchLanguage when
 * done. GetAllControlsDefaultText and ExportDefaultLanguageFile collect a form's texts and merge
 * them into a file. Two BackgroundWorkers move all files to an Excel sheet and back, one operation
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RensaZa.PMS.Core.Modules;
using Excel = Microsoft.Office.Interop.Excel;

namespace RensaZa.PMS.Modules
{
    /// <summary>
    /// 通用语言模块
    /// </summary>
    public class CommonMultiLanguage : IMultiLanguageModule
    {
        /// <summary>
        /// 当前语言
        /// </summary>
        private string _switchLanguage = "";
        /// <summary>
        /// Language the controls show now: set from controlLanguage in the constructor and replaced
        /// by _switchLanguage after each translation pass.
        /// </summary>
        private string _currentLanguage = "";
        /// <summary>
        /// 语言文件目录地址
        /// </summary>
        private string _languageDirectoryPath = "";
        /// <summary>
        /// 当前正在使用的语言文件地址
        /// </summary>
        private string _languageFilePath = "";
        /// <summary>
        /// 当前正在使用的语言文件数据
        /// </summary>
        private string _languageFileStr = "";
        /// <summary>
        /// 切换语言事件
        /// </summary>
        public event SwitchMultiLanguageEventHandler SwitchMultiLanguageEvent;
        /// <summary>
        /// 控件DLL目录
        /// </summary>
        private string _currentControlAssemblyDir = "";
        /// <summary>
        /// 当前控件语言包数据
        /// </summary>
        private string _currentControlAssemblyFileStr = "";
        /// <summary>
        /// Example: ("Lang", "en", "zh") means the controls show en. The first SetAllControlsText
        /// translates them to zh from Lang\zh.json, through GetValue's default path.
        /// </summary>
        public CommonMultiLanguage(string languageDirectoryPath, string controlLanguage, string applicationLanguage)
        {
            _languageDirectoryPath = languageDirectoryPath;
            // The directory is created up front so that the later GetFiles calls in scanning and
            // export find it.
            if (!Directory.Exists(_languageDirectoryPath))
            {
                Directory.CreateDirectory(_languageDirectoryPath);
            }
            _currentLanguage = controlLanguage;
            _switchLanguage = applicationLanguage;
        }

        /// <summary>
        /// 扫描所有语言文件
        /// </summary>
        /// <returns></returns>
        public IList<string> ScanLanguageFiles()
        {
            // Returns file names without the extension, in the order GetFiles gives them, for
            // example "en.json" becomes "en"; other files are skipped.
            IList<string> files = new List<string>();
            DirectoryInfo root = new DirectoryInfo(_languageDirectoryPath);
            foreach (FileInfo file in root.GetFiles())
            {
                if (file.Name.Contains(".json")) files.Add(file.Name.Replace(".json", ""));
            }
            return files;
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="lanuageName"></param>
        public void SwitchLanguage(string lanuageName)
        {
            // Only the target changes here; _currentLanguage stays until SetAllControlsText runs,
            // so the pair differs and the next pass translates.
            _switchLanguage = lanuageName;
            _languageFilePath = Path.Combine(_languageDirectoryPath, $"{lanuageName}.json");
            string fileStr = ReadFile(_languageFilePath);
            // ReadFile gives "" for a missing or unreadable file; the previously loaded text then
            // stays cached and later lookups still use it.
            if (fileStr != "")
            {
                _languageFileStr = fileStr;
            }
            // Raised after the cache is updated, so handlers that look up texts already get the
            // new file's values.
            SwitchMultiLanguageEvent?.Invoke();
        }

        /// <summary>
        /// 读取文档语言文件
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public string ReadFile(string FilePath)
        {
            // Every failure, including a missing file, comes back as "", which callers read as
            // "nothing loaded".
            string StrData = "";
            try
            {

                if (File.Exists(FilePath))
                {
                    StreamReader FileData = new StreamReader(FilePath);
                    StrData = FileData.ReadToEnd();
                    FileData.Close();
                }
            }
            catch
            {

            }
            return StrData;
        }

        /// <summary>
        /// 设置所有可触达控件文本语言
        /// </summary>
        /// <param name="parent"></param>
        public void SetAllControlsText(object parent)
        {
            // Example: current "en", switch "zh" translates, after which current is "zh" and
            // switch is "". A second call then returns here until SwitchLanguage sets a target
            // again.
            if (string.IsNullOrEmpty(_currentLanguage) || string.IsNullOrEmpty(_switchLanguage)) return;
            if (_currentLanguage == _switchLanguage) return;
            //获取被修改的控件所在程序集文件目录
            _currentControlAssemblyDir = Path.GetDirectoryName(parent.GetType().Assembly.Location);
            // A parent that is not a Control is not translated, but the language fields below are
            // still updated.
            if (parent is Control control)
            {
                // When the parent has children, only the children are walked, so the parent's own
                // Text is looked up only when it has none.
                if (control.HasChildren)
                {

                    foreach (Control ctrl in control.Controls)
                    {
                        SetContainerLanguage(ctrl);
                    }
                }
                else
                {
                    SetLanguage(control);
                }
            }
            _currentControlAssemblyDir = "";
            _currentControlAssemblyFileStr = "";
            // The pass is recorded as done: the controls now count as showing the target language,
            // and the target is cleared.
            _currentLanguage = _switchLanguage;
            _switchLanguage = "";
        }
        /// <summary>
        /// 设置特例控件语言
        /// </summary>
        /// <param name="ctrl"></param>
        private void SetContainerLanguage(Control ctrl)
        {

            // The control's own Text is replaced first; then its type-specific items are replaced,
            // and finally the recursion handles its child controls.
            SetLanguage(ctrl);
            #region 常用部分控件处理
            // Grid columns are keyed by column Name, not HeaderText, and only visible columns with
            // a non-empty header are looked up.
            if (ctrl is DataGridView)
            {
                (ctrl as DataGridView).Columns.OfType<DataGridViewColumn>().ToList().ForEach(col =>
                {
                    try
                    {
                        //HeaderText是自定义的时候才需要更改
                        if (col.HeaderText != "" && col.Visible)
                        {
                            // Each lookup parses the cached JSON again, so this line parses twice
                            // when a value exists. Example: {"colName":"Name"} sets that header; a
                            // missing key keeps the current header.
                            col.HeaderText = GetLanguageText(col.Name) == "" ? col.HeaderText : GetLanguageText(col.Name);
                        }
                    }
                    catch
                    {
                        ;
                    }
                });
            }
            else if (ctrl is MenuStrip)
            {
                (ctrl as MenuStrip).Items.OfType<ToolStripMenuItem>().ToList().ForEach(item =>
                {
                    try
                    {
                        //去除空白自动更换
                        try
                        {
                            item.Text = GetLanguageText(item.Name) == "" ? item.Text : GetLanguageText(item.Name);

                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    }
                    finally
                    {
                        if (item.DropDownItems.Count > 0)
                        {
                            SetItemText(item);
                        }
                    }
                });
            }
            else if (ctrl is TreeView)
            {
                (ctrl as TreeView).Nodes.OfType<TreeNode>().ToList().ForEach(node =>
                {
                    try
                    {
                        //去除空白自动更换
                        try
                        {
                            node.Text = GetLanguageText(node.Name) == "" ? node.Text : GetLanguageText(node.Name);

                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    }
                    finally
                    {
                        if (node.Nodes.Count > 0)
                        {
                            SetNodeText(node);
                        }
                    }
                });
            }
            else if (ctrl is TabControl)
            {
                // A single try surrounds every page, so an exception on one page stops the pages
                // after it. Tab pages are also child controls, so the recursion below reaches them
                // again.
                try
                {
                    (ctrl as TabControl).TabPages.OfType<TabPage>().ToList().ForEach(tabPage =>
                    {
                        tabPage.Text = GetLanguageText(tabPage.Name) == "" ? tabPage.Text : GetLanguageText(tabPage.Name);
                    });

                }
                catch (Exception)
                {
                    //批量执行无需处理
                }
            }
            else if (ctrl is StatusStrip)
            {
                (ctrl as StatusStrip).Items.OfType<ToolStripItem>().ToList().ForEach(item =>
                {
                    //去除空白自动更换
                    try
                    {
                        item.Text = GetLanguageText(item.Name) == "" ? item.Text : GetLanguageText(item.Name);
                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                    finally
                    {
                        // Only ToolStripDropDownButton items have their drop-down items walked in
                        // a status strip.
                        if (item is ToolStripDropDownButton menuItem && menuItem.DropDownItems.Count > 0)
                        {
                            SetItemText(menuItem);
                        }
                    }
                });
            }
            else if (ctrl is ToolStrip)
            {
                (ctrl as ToolStrip).Items.OfType<ToolStripItem>().ToList().ForEach(item =>
                {
                    try
                    {
                        item.Text = GetLanguageText(item.Name) == "" ? item.Text : GetLanguageText(item.Name);
                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                });
            }
            else if (ctrl is CheckedListBox)
            {
                try
                {
                    // Items have no names, so they are keyed by list name and index, for example
                    // "clbOptions_0". Each item becomes a string either way, because the kept
                    // value is Items[i].ToString().
                    for (int i = 0; i < (ctrl as CheckedListBox).Items.Count; i++)
                    {
                        (ctrl as CheckedListBox).Items[i] = GetLanguageText($"{(ctrl as CheckedListBox).Name}_{i}") == "" ? (ctrl as CheckedListBox).Items[i].ToString() : GetLanguageText($"{(ctrl as CheckedListBox).Name}_{i}");
                    }
                }
                catch (Exception)
                {
                    //批量执行无需处理
                }
            }
            #endregion
            // Child controls, such as panels inside a form, are walked recursively.
            if (ctrl.HasChildren)
            {
                foreach (Control childCtrl in ctrl.Controls)
                {
                    SetContainerLanguage(childCtrl);
                }
            }
            else
            {
                SetLanguage(ctrl);
            }
        }
        /// <summary>
        /// 普通控件更改语言
        /// </summary>
        /// <param name="ctrl"></param>
        private void SetLanguage(Control ctrl)
        {
            // An empty lookup result keeps the current Text, so a key that is missing from the
            // file, or is set to "", leaves the control unchanged.
            ctrl.Text = GetLanguageText(ctrl.Name) == "" ? ctrl.Text : GetLanguageText(ctrl.Name);
        }
        /// <summary>
        /// 菜单子项递归
        /// </summary>
        /// <param name="menuItem"></param>
        private void SetItemText(ToolStripDropDownItem menuItem)
        {
            // Walks one drop-down level and recurses into each item that has its own drop-down
            // items, so the depth follows the menu's nesting.
            foreach (var item in menuItem.DropDownItems)
            {
                try
                {
                    //去除空白自动更换
                    try
                    {
                        (item as ToolStripItem).Text = GetLanguageText((item as ToolStripItem).Name) == "" ? (item as ToolStripItem).Text : GetLanguageText((item as ToolStripItem).Name);

                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                }
                finally
                {
                    // Separators and other plain ToolStripItems have their text looked up but are
                    // not recursed into.
                    if (item is ToolStripDropDownItem)
                    {
                        if ((item as ToolStripDropDownItem).DropDownItems.Count > 0)
                        {
                            SetItemText(item as ToolStripDropDownItem);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 树项递归赋值
        /// </summary>
        /// <param name="node"></param>
        private void SetNodeText(TreeNode node)
        {
            // Every node at every depth is looked up by its Name; the recursion follows the tree's
            // nesting.
            foreach (var item in node.Nodes)
            {
                try
                {
                    //去除空白自动更换
                    try
                    {
                        (item as TreeNode).Text = GetLanguageText((item as TreeNode).Name) == "" ? (item as TreeNode).Text : GetLanguageText((item as TreeNode).Name);
                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                }
                finally
                {
                    if ((item as TreeNode).Nodes.Count > 0)
                    {
                        SetNodeText(item as TreeNode);
                    }
                }
            }
        }
        /// <summary>
        /// 读取控件语言文本
        /// </summary>
        /// <param name="key">语言KEY</param>
        /// <returns></returns>
        private string GetLanguageText(string key)
        {
            // GetValue returns null when the key is absent; this turns null into "", which every
            // caller reads as "keep the current text".
            string lan = GetValue(key);
            if (string.IsNullOrEmpty(lan))
            {
                return "";
            }
            else
            {
                return lan;
            }
        }
        /// <summary>
        /// 获取语言文件里所有control的默认语言
        /// </summary>
        /// <param name="parentControl">控件</param>
        /// <returns></returns>
        public string GetAllControlsDefaultText(object parentControl)
        {
            // The cast throws when parentControl is not a Control. The name-to-text map follows
            // the same walk as SetContainerLanguage, so the keys match those the lookup uses.
            Control control = (Control)parentControl;
            IDictionary<string, string> dicDefaultText = new Dictionary<string, string>();
            #region 设置控件的默认值
            // As in SetAllControlsText, the top control's own text is collected only when it has
            // no children.
            if (control.HasChildren)
            {
                foreach (Control ctrl in control.Controls)
                {
                    GetDefaultText(ctrl);
                }
            }
            else
            {
                dicDefaultText.Add(control.Name, control.Text);
            }
            #endregion

            #region 局部方法，设置指定控件默认值
            void GetDefaultText(Control ctrl)
            {
                // The indexer, as a name may already be stored: a tab page is collected by its
                // TabControl below before the recursion reaches it.
                dicDefaultText[ctrl.Name] = ctrl.Text;

                #region 常用部分控件处理
                // Dictionary.Add throws on a name that is already stored, and the catch skips it,
                // so the first text collected for a name stays. Control texts use the indexer and
                // overwrite instead.
                if (ctrl is DataGridView)
                {
                    (ctrl as DataGridView).Columns.OfType<DataGridViewColumn>().ToList().ForEach(col =>
                    {
                        try
                        {
                            //HeaderText是自定义的时候才需要更改
                            if (col.HeaderText != "" && col.Visible)
                            {
                                dicDefaultText.Add(col.Name, col.HeaderText);
                            }
                        }
                        catch
                        {
                            ;
                        }
                    });
                }
                else if (ctrl is MenuStrip)
                {
                    (ctrl as MenuStrip).Items.OfType<ToolStripMenuItem>().ToList().ForEach(item =>
                    {
                        try
                        {
                            //去除空白自动更换
                            try
                            {
                                dicDefaultText.Add(item.Name, item.Text);

                            }
                            catch (Exception)
                            {
                                //批量执行无需处理
                            }
                        }
                        finally
                        {
                            // In the finally block, so a menu item whose name is a duplicate still
                            // has its sub-items collected.
                            if (item.DropDownItems.Count > 0)
                            {
                                SetItemDefaultText(item);
                            }
                        }
                    });
                }
                else if (ctrl is TreeView)
                {
                    (ctrl as TreeView).Nodes.OfType<TreeNode>().ToList().ForEach(node =>
                    {
                        try
                        {
                            //去除空白自动更换
                            try
                            {
                                dicDefaultText.Add(node.Name, node.Text);

                            }
                            catch (Exception)
                            {
                                //批量执行无需处理
                            }
                        }
                        finally
                        {
                            if (node.Nodes.Count > 0)
                            {
                                SetNodeDefaultText(node);
                            }
                        }
                    });
                }
                else if (ctrl is TabControl)
                {
                    // One try covers all pages: a duplicate page name stops collection of the
                    // pages after it, and the recursion below then stores the pages through the
                    // indexer.
                    try
                    {
                        (ctrl as TabControl).TabPages.OfType<TabPage>().ToList().ForEach(tabPage =>
                        {
                            dicDefaultText.Add(tabPage.Name, tabPage.Text);
                        });

                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                }
                else if (ctrl is StatusStrip)
                {
                    (ctrl as StatusStrip).Items.OfType<ToolStripItem>().ToList().ForEach(item =>
                    {
                        //去除空白自动更换
                        try
                        {
                            // Unlike the translation walk, drop-down items under status strip
                            // buttons are not collected here.
                            dicDefaultText.Add(item.Name, item.Text);
                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    });
                }
                else if (ctrl is ToolStrip)
                {
                    (ctrl as ToolStrip).Items.OfType<ToolStripItem>().ToList().ForEach(item =>
                    {
                        try
                        {
                            //去除空白自动更换
                            dicDefaultText.Add(item.Name, item.Text);
                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    });
                }
                else if (ctrl is CheckedListBox)
                {
                    try
                    {
                        // Keys are built as "{Name}_{index}" to match the lookup in
                        // SetContainerLanguage. A duplicate key stops the remaining items, because
                        // the try surrounds the loop.
                        for (int i = 0; i < (ctrl as CheckedListBox).Items.Count; i++)
                        {
                            dicDefaultText.Add($"{(ctrl as CheckedListBox).Name}_{i}", (ctrl as CheckedListBox).Items[i].ToString());
                        }
                    }
                    catch (Exception)
                    {
                        //批量执行无需处理
                    }
                }
                #endregion
                if (ctrl.HasChildren)
                {
                    foreach (Control childCtrl in ctrl.Controls)
                    {
                        GetDefaultText(childCtrl);
                    }
                }
                else
                {
                    dicDefaultText[ctrl.Name] = ctrl.Text;
                }
            }
            // Collects drop-down items at every depth; the first text stored for a duplicate name
            // stays.
            void SetItemDefaultText(ToolStripDropDownItem menuItem)
            {
                foreach (var item in menuItem.DropDownItems)
                {
                    try
                    {
                        //去除空白自动更换
                        try
                        {
                            dicDefaultText.Add((item as ToolStripItem).Name, (item as ToolStripItem).Text);

                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    }
                    finally
                    {
                        if (item is ToolStripDropDownItem toolStripDropDownItem)
                        {
                            if (toolStripDropDownItem.DropDownItems.Count > 0)
                            {
                                SetItemDefaultText(toolStripDropDownItem);
                            }
                        }
                    }
                }
            }
            // Collects tree nodes at every depth by Name; an unnamed node is stored under "" only
            // once.
            void SetNodeDefaultText(TreeNode node)
            {
                foreach (var item in node.Nodes)
                {
                    try
                    {
                        //去除空白自动更换
                        try
                        {
                            dicDefaultText.Add((item as TreeNode).Name, (item as TreeNode).Text);
                        }
                        catch (Exception)
                        {
                            //批量执行无需处理
                        }
                    }
                    finally
                    {
                        if ((item as TreeNode).Nodes.Count > 0)
                        {
                            SetNodeDefaultText(item as TreeNode);
                        }
                    }
                }
            }
            #endregion
            // Gives one flat JSON object, for example {"btnOk":"OK","tabGeneral":"General"}, the
            // same shape as a language file, so ExportDefaultLanguageFile can merge it.
            return JsonConvert.SerializeObject(dicDefaultText);
        }

        /// <summary>
        /// 导出默认语言文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="extension"></param>
        /// <param name="content"></param>
        public void ExportDefaultLanguageFile(string fileName, string extension, string content)
        {
            //是否存在文件不存在则新建
            string path = Path.Combine(_languageDirectoryPath, fileName + extension);
            // An empty file is created and closed at once, so that ReadAllText below can open it.
            if (!File.Exists(path))
            {
                File.Create(path).Close();
            }
            //读取语言文件已有信息
            string fileContent = File.ReadAllText(path);
            //为null则返回空
            fileContent = string.IsNullOrEmpty(fileContent) ? "" : fileContent;
            content = string.IsNullOrEmpty(content) ? "" : content;
            // An empty string deserializes to null, which leads to the branch that writes the new
            // content unchanged; a file whose root is not a JSON object fails the cast.
            JObject jsonFile = (JObject)JsonConvert.DeserializeObject(fileContent);
            JObject jsonContent = (JObject)JsonConvert.DeserializeObject(content);
            if (jsonFile == null)
            {
                File.WriteAllText(path, jsonContent.ToString());
            }
            else
            {
                //将控件信息读出来并进行筛选整合
                foreach (var item in jsonContent.Children())
                {
                    if (!(item is JProperty jProperty)) continue;
                    //原有库存在相应控件Name
                    if (jsonFile.ContainsKey(jProperty.Name))
                    {
                        // Value.ToString() gives a string value's raw text, so values are stored
                        // as strings.
                        jsonFile[jProperty.Name] = jProperty.Value.ToString();
                    }
                    else
                    {
                        jsonFile.Add(jProperty.Name, jProperty.Value.ToString());
                    }
                }
                File.WriteAllText(path, jsonFile.ToString());
            }
        }
        /// <summary>
        /// 读取语言文件某语言字段
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            string Value = "";
            try
            {
                // With no language chosen yet, texts come from the file named after the application
                // language passed to the constructor, the one the first form is translated to.
                if (_languageFilePath == "")
                {
                    _languageFilePath = Path.Combine(_languageDirectoryPath, $"{_switchLanguage}.json");
                }
                // The file is read once; after that only SwitchLanguage replaces the cached text,
                // and only with a non-empty file.
                if (_languageFileStr == "")
                {
                    _languageFileStr = ReadFile(_languageFilePath);
                }
                // The whole cached string is parsed on each lookup. Example: {"btnOk":"确定"} gives
                // "确定" for "btnOk" and null for an absent key; invalid JSON gives "".
                JObject jObject = (JObject)JsonConvert.DeserializeObject(_languageFileStr);
                Value = jObject?[key]?.ToString();
            }
            catch
            {
                Value = "";
            }
            return Value;
        }

        /// <summary>
        /// 随便读取的一份语言文件解析
        /// </summary>
        /// <param name="resList"></param>
        /// <returns></returns>
        private bool GetKeys(ref List<string> resList)
        {
            try
            {
                // Uses whichever file is cached or last selected; when no lookup or switch has
                // happened yet, the path is "" and ReadFile returns "".
                if (_languageFileStr == "")
                {
                    _languageFileStr = ReadFile(_languageFilePath);
                }
                // JObject.Parse throws on an empty or invalid file, so false is returned and the
                // export takes its keys from the folder's files alone.
                JObject jObject = JObject.Parse(_languageFileStr);
                foreach (JToken item in jObject.Children())
                {
                    if (item is JProperty jProperty)
                    {
                        // Keys are added in the file's order, so the loaded language's keys come
                        // first in the exported sheet.
                        resList.Add(jProperty.Name);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取某份语言文件的所有值
        /// </summary>
        /// <param name="lanFileName"></param>
        /// <param name="keys"></param>
        /// <param name="resList"></param>
        /// <returns></returns>
        private bool GetValues(string lanFileName, List<string> keys, ref List<string> resList)
        {
            try
            {
                // lanFileName includes the ".json" extension, as passed by the export loop.
                string lanFilePath = Path.Combine(_languageDirectoryPath, lanFileName);
                string fileStr = ReadFile(lanFilePath);
                // An empty or invalid file makes Parse throw, so false is returned with resList
                // empty, and the export leaves that column blank below its header.
                JObject jObject = JObject.Parse(fileStr);
                // One value for each key, in the keys' order; a key the file lacks gets null, an
                // empty cell.
                foreach (string key in keys)
                {
                    resList.Add(jObject[key]?.ToString());
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导出语言包
        /// </summary>
        public void ExportLanguageFile(ProgressChangedEventHandler changedHandler, RunWorkerCompletedEventHandler completedHandler)
        {
            // Asks for confirmation, then lets only one export or import run at a time, checked
            // through the two worker fields.
            if (MessageBox.Show("Are you sure you want to export language pakages?",
                    "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (exportWorker != null && exportWorker.IsBusy)
                {
                    MessageBox.Show("export woker busy!");
                }
                else if (importWorker != null && importWorker.IsBusy)
                {
                    MessageBox.Show("import woker busy!");
                }
                else
                {

                    // RunWorkerAsync returns at once, so the using block disposes the worker while
                    // DoWork still runs; the field keeps the reference that the IsBusy checks
                    // read.
                    using (exportWorker = new BackgroundWorker())
                    {
                        exportWorker.WorkerReportsProgress = true;//是否可以报告进度更新。
                        exportWorker.WorkerSupportsCancellation = true;
                        exportWorker.DoWork += new DoWorkEventHandler(ExportWorker_DoWork);
                        exportWorker.ProgressChanged += changedHandler;
                        // Handlers run in the order they were added, so the save dialog and the
                        // closing of Excel happen before the caller's completedHandler runs.
                        exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ExportWorker_RunWorkerCompleted);
                        exportWorker.RunWorkerCompleted += completedHandler;
                        exportWorker.RunWorkerAsync();
                    }


                }
            }
        }
        BackgroundWorker exportWorker;//用来批量导出的后台线程
        Excel.Application exportExcel;//the Excel an export started, quit by the completed handler if the export fails
        BackgroundWorker importWorker;//用来批量导入的后台线程
        /// <summary>
        /// 判断文件路径是否位于指定目录内
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsPathInDirectory(string baseDir, string path)
        {
            // The root gets exactly one trailing separator, so "C:\Lang" does not prefix-match
            // "C:\Lang2\x.json". Example: "C:\Lang\..\x.json" resolves to "C:\x.json", so the
            // result is false.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            // The comparison ignores case, to match Windows path rules.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 后台线程批量导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Progress runs 5 and 10 for starting Excel, 20 after the key column, 20 to 80 across
            // the language files, then 100.
            exportWorker.ReportProgress(5);
            exportExcel = null;
            // Stored in the field as well, so the completed handler can quit this Excel instance
            // when DoWork throws.
            Excel.Application myExcel = exportExcel = new Excel.Application();
            exportWorker.ReportProgress(10);
            Excel.Workbook myWorkbook = myExcel.Workbooks.Add(System.Type.Missing);
            object Miss = System.Reflection.Missing.Value;
            object format = Excel.XlFileFormat.xlWorkbookNormal;
            Excel.Worksheet mysheet = (Excel.Worksheet)myWorkbook.Sheets[1];
            Excel.Range range;
            //写首行以及独立语言字段
            char c = 'A';
            // c is the current column letter and i the current row. Layout: A1 is "key", keys run
            // down column A, and each language gets a column with its name in row 1.
            int i = 1;
            range = mysheet.get_Range("A1", "A1"); //单个单元格为range["A1","G1"]为多个单元格
            range.Value2 = "key";
            range.RowHeight = 20;
            List<string> keys = new List<string>();
            // Keys are taken from the currently loaded language file, then those that only other
            // files hold, so every file's texts get a row in column A.
            GetKeys(ref keys);
            foreach (var file in new DirectoryInfo(_languageDirectoryPath).GetFiles("*.json"))
            {
                try
                {
                    // Union keeps first-seen order and drops duplicates; a file that fails to
                    // parse adds no keys.
                    keys = keys.Union(JObject.Parse(ReadFile(file.FullName)).Properties().Select(p => p.Name)).ToList();
                }
                catch
                {
                }
            }
            foreach (var key in keys)
            {
                // Example: keys [btnOk, btnCancel] are written to A2 and A3.
                string str = c.ToString() + (++i).ToString();
                range = mysheet.get_Range(str, str);
                range.Value2 = key;
                range.ColumnWidth = 20;
            }
            exportWorker.ReportProgress(20);
            //写每种语言的字段
            DirectoryInfo root = new DirectoryInfo(_languageDirectoryPath);
            //获取FileInfo数组
            List<FileInfo> fileInfos = new List<FileInfo>();
            // With no JSON files the loop below does not run, so the division in the progress
            // formula is never reached.
            int filesLength = root.GetFiles("*.json").Length;
            int j = 0;
            try
            {
                foreach (var file in root.GetFiles("*.json"))
                {
                    j++;
                    i = 1;
                    fileInfos.Add(file);
                    // The column moves one letter right for each file. Example: en.json goes to B1
                    // as "en", and zh.json goes to C1.
                    string str = (++c).ToString() + i.ToString();
                    range = mysheet.get_Range(str, str);
                    range.Value2 = file.Name.Replace(".json", "");
                    range.ColumnWidth = 30;
                    List<string> values = new List<string>();
                    // Values are matched to the keys of column A, so each row holds that key's
                    // text from every file.
                    GetValues(file.Name, keys, ref values);
                    foreach (var value in values)
                    {
                        // Rows restart at 2, so each value sits in the same row as its key in
                        // column A.
                        str = c.ToString() + (++i).ToString();
                        range = mysheet.get_Range(str, str);
                        range.Value2 = value;
                        range.ColumnWidth = 30;
                    }
                    // Example with 3 files: progress 40, 60, then 80.
                    exportWorker.ReportProgress(20 + j * 60 / filesLength);
                }
            }
            catch
            {
            }
            exportWorker.ReportProgress(100);
            // The Excel objects are passed to the completed handler, which runs the save dialog
            // and closes Excel.
            e.Result = new object[] { myExcel, myWorkbook };
        }
        /// <summary>
        /// 后台线程完成导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is only set if DoWork finished; if DoWork threw, reading it would raise the
            // stored exception, so the Excel it started is quit and the caller gets the error.
            if (e.Error != null)
            {
                exportExcel?.Quit();
                return;
            }
            // Reached only when DoWork completed; the array holds the Excel application and the
            // workbook, in that order.
            Object[] objArray = (Object[])e.Result;
            if (!(objArray[0] is Excel.Application myExcel)) return;
            if (!(objArray[1] is Excel.Workbook myWorkbook)) return;
            SaveFileDialog s = new SaveFileDialog();
            s.Filter = "excel file|*.xlsx; *.xls";
            // The dialog is shown from the completed handler, not from the worker thread.
            DialogResult dr = s.ShowDialog();
            string saveFilename = "";
            object Miss = System.Reflection.Missing.Value;
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                saveFilename = s.FileName;
                try
                {
                    // A save error is shown to the user, and the workbook is still closed and
                    // Excel quit afterwards.
                    myWorkbook.SaveAs(saveFilename, Miss, Miss, Miss, Miss, Miss, Excel.XlSaveAsAccessMode.xlExclusive, Miss, Miss, Miss, Miss, Miss);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                myWorkbook.Close(Miss, Miss, Miss);
            }
            else
            {
                // When the user cancels, the workbook is closed without saving.
                myWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
            }
            myExcel.Quit();
        }

        /// <summary>
        /// Asks for confirmation, refuses while either worker is busy, then passes the chosen
        /// sheet's path to the worker as its argument.
        /// </summary>
        public void ImportLanguageFile(ProgressChangedEventHandler changedHandler, RunWorkerCompletedEventHandler completedHandler)
        {
            if (MessageBox.Show("Are you sure you want to overwrite language pakages?",
                    "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (exportWorker != null && exportWorker.IsBusy)
                {
                    MessageBox.Show("export woker busy!");
                }
                else if (importWorker != null && importWorker.IsBusy)
                {
                    MessageBox.Show("import woker busy!");
                }
                else
                {
                    OpenFileDialog s = new OpenFileDialog();
                    s.RestoreDirectory = true;
                    s.Filter = "excel file|*.xlsx; *.xls";
                    if (s.ShowDialog() != DialogResult.OK) return;
                    String filename = s.FileName;
                    using (importWorker = new BackgroundWorker())
                    {
                        importWorker.WorkerReportsProgress = true;//是否可以报告进度更新。
                        importWorker.WorkerSupportsCancellation = true;
                        importWorker.DoWork += new DoWorkEventHandler(ImportWorker_DoWork);
                        importWorker.ProgressChanged += changedHandler;
                        // No internal completed handler is added: the import closes Excel itself
                        // inside DoWork.
                        importWorker.RunWorkerCompleted += completedHandler;
                        importWorker.RunWorkerAsync(filename);
                    }
                }
            }
        }
        /// <summary>
        /// 后台线程批量导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            importWorker.ReportProgress(5);
            Excel.Application myExcel = new Excel.Application();
            importWorker.ReportProgress(10);
            Excel.Workbook myWorkbook;
            object Miss = System.Reflection.Missing.Value;
            // The workbook is opened read-only (third argument), so the chosen sheet is never
            // changed.
            myWorkbook = myExcel.Workbooks.Open(e.Argument.ToString(), Miss, true, Miss, Miss, Miss, Miss, Miss, Miss, true, Miss, Miss, Miss, Miss, Miss);
            object format = Excel.XlFileFormat.xlWorkbookNormal;
            Excel.Worksheet mysheet = (Excel.Worksheet)myWorkbook.Sheets[1];
            Excel.Range range;
            //写首行以及独立语言字段
            char c = 'A';
            int i = 1;
            int colLength = 0;
            range = mysheet.get_Range("A1", "A1");
            // A1 must read exactly "key", as the export writes it. CancelAsync only sets
            // CancellationPending; the work ends because the method returns after closing Excel.
            if (range.Value2 != "key")
            {//不是批量更改使用的excel则无效退出
                importWorker.CancelAsync();
                myWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
                myExcel.Quit();
            }
            else
            {
                importWorker.ReportProgress(20);
                //获取excel语言个数
                while (true)
                {
                    // Counts language headers from B1 rightward up to the first empty cell.
                    // Example: B1 "en", C1 "zh", D1 empty gives colLength 2.
                    string str = (++c).ToString() + "1";
                    range = mysheet.get_Range(str, str);
                    if (range.Value2 == null)
                    {
                        break;
                    }
                    colLength += 1;
                }
                //不足两列退出(key占一列）
                if (colLength < 1)
                {
                    // No language columns were found; Excel is closed here and nothing is written.
                    importWorker.CancelAsync();
                    myWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
                    myExcel.Quit();
                }
                else
                {
                    StringWriter sw;
                    JsonWriter jw;
                    //写相应语言文件
                    c = 'A';
                    while (true)
                    {
                        i = 1;
                        // Each language column gets a new writer, so each file's JSON starts
                        // empty.
                        sw = new StringWriter();
                        jw = new JsonTextWriter(sw);
                        c++;
                        string str = c.ToString() + "1";
                        range = mysheet.get_Range(str, str);
                        if (range.Value2 == null)
                        {
                            break;
                        }
                        // The header text names the output file, for example "zh" becomes zh.json.
                        string language = (string)range.Value2;
                        jw.WriteStartObject();
                        while (true)
                        {
                            // Keys are read from A2 downward up to the first empty cell, so a
                            // blank row in column A ends the keys for every language.
                            str = "A" + (++i).ToString();
                            range = mysheet.get_Range(str, str);
                            if (range.Value2 == null) break;
                            jw.WritePropertyName(range.Value2);
                            str = c.ToString() + i.ToString();
                            range = mysheet.get_Range(str, str);
                            // An empty translation is written as "", which keeps the key in the
                            // file; GetLanguageText treats it as missing, so the control keeps its
                            // own text.
                            if (range.Value2 == null) jw.WriteValue("");
                            else jw.WriteValue(range.Value2);

                        }
                        jw.WriteEndObject();
                        jw.Flush();
                        string outStr = sw.GetStringBuilder().ToString();
                        //写到文件去
                        string languageFilePath = Path.Combine(_languageDirectoryPath, $"{language}.json");
                        if (IsPathInDirectory(_languageDirectoryPath, languageFilePath))
                        {
                            // File.Create replaces the whole file, so keys that exist only in the
                            // old file and not in the sheet are lost. The cached text in
                            // _languageFileStr is not reloaded here.
                            FileStream fs = File.Create(languageFilePath);
                            StreamWriter sw2 = new StreamWriter(fs);
                            sw2.Write(outStr);
                            sw2.Close();
                            fs.Close();
                        }
                        // c - 65 is the column's index after A. Example with colLength 2: column B
                        // reports 20 + 1 * 60 / 2 = 50, and column C reports 80.
                        importWorker.ReportProgress(20 + (c - 65) * 60 / colLength);
                    }
                    importWorker.ReportProgress(100);
                    // Excel is closed and quit after every file has been written.
                    myWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
                    myExcel.Quit();
                }

            }
        }
    }

}
