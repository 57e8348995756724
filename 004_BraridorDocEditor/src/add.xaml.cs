/*
 * Dialog that renames or adds a folder node in a package, keeping two things in step: the node in
 * the package's Tree.xml, found by _xpth, and the matching folder entry in the package, found by
 * _fileXpth. On OK it reads Tree.xml, edits the XML text through XmlHelper, changes the package
 * entry and then saves the edited Tree.xml. On success it sets DialogResult to true and closes; an
 * exception only shows its message and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Braridor.Doc.FileOperate;
using Bid.Framework.Xpf;

namespace Braridor.Doc.Editor
{
    public partial class Add : Window
    {
        /// <summary>
        /// The fields hold the constructor arguments unchanged. _type is compared with Equals,
        /// which is case-sensitive, so "Update" matches neither mode.
        /// </summary>
        private string _xpth = "";
        private string _type = "";
        private string _path = "";
        private string _name = "";
        private string _fileXpth = "";
        /// <summary>
        /// Dialog for renaming or adding one folder node inside the package at path. The type value
        /// selects the mode, "update" or "add"; any other value leaves the title unchanged and the
        /// OK button doing nothing.
        /// </summary>
        public Add(string xpth, string type, string path, string name, string fileXpth)
        {
            this._xpth = xpth;
            this._type = type;
            this._path = path;
            this._name = name;
            this._fileXpth = fileXpth;
            this.InitializeComponent();
            this.Bind();
        }
        /// <summary>
        /// 绑定
        /// </summary>
        private void Bind()
        {
            textBox1.Focus();
            if (_type.Equals("update"))
            {
                Title = "修改文件名称";
                // With a null _xpth the title is still set in update mode, but the text box stays
                // empty.
                if (_xpth == null) return;
                textBox1.Text = _name;
            }
            else if (_type.Equals("add"))
            {
                Title = "新增文件名称";
            }
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The text is trimmed before the blank test, so input of only spaces gets the "fill in
            // a name" message.
            if(!string.IsNullOrWhiteSpace(textBox1.Text.Trim()))
            {
                if (_type.Equals("update"))
                {
                    // When _path is empty or whitespace, nothing happens and the dialog stays
                    // open.
                    if (!string.IsNullOrWhiteSpace(_path))
                    {
                        using (ZipFileHelper zf = new ZipFileHelper(_path))
                        {
                            try
                            {
                                string str = zf.ExtractTxtFileToString("Tree.xml");
                                str = Braridor.Doc.Editor.BLL.XmlHelper.Update(str, _xpth, "Name", textBox1.Text.Trim());
                                // Keeps the parent path of _fileXpth and replaces the last segment
                                // with the new name. For "a/b/old/" and the name "new", the
                                // trailing '/' is dropped to give "a/b/old", the last '/' is at
                                // index 3, the prefix is "a/b/" and the target is "a/b/new/".
                                // "old/" gives "new/", and an empty _fileXpth throws here, so the
                                // catch shows the error.
                                string target = _fileXpth.Substring(0, _fileXpth.Substring(0, (_fileXpth.Length - 1)).LastIndexOf('/') + 1) + textBox1.Text.Trim() + "/";
                                // The entry is renamed before Tree.xml is saved, so if the rename
                                // throws, the edited tree text is never written.
                                zf.RenameEntity(_fileXpth, target);
                                zf.SaveStringToFile("Tree.xml", str);
                                Bid.Framework.Xpf.AppClient.ShowMsg("修改成功!");
                                DialogResult = true;
                                Close();
                            }
                            catch(Exception ex)
                            {
                                Bid.Framework.Xpf.AppClient.ShowMsg(ex.Message);
                            }
                        }
                    }
                }
                else if (_type.Equals("add"))
                {
                    if (!string.IsNullOrWhiteSpace(_path))
                    {
                        using (ZipFileHelper zf = new ZipFileHelper(_path))
                        {
                            try
                            {
                                string str = zf.ExtractTxtFileToString("Tree.xml");
                                str = Braridor.Doc.Editor.BLL.XmlHelper.Insert(str, _xpth, "File", "Name", textBox1.Text.Trim());
                                // The new entry path is _fileXpth followed directly by the trimmed
                                // name. As with renaming, Tree.xml is saved only after this step
                                // succeeds.
                                zf.CreatePathtoZipFile(_fileXpth + textBox1.Text.Trim());
                                zf.SaveStringToFile("Tree.xml", str);
                                AppClient.ShowMsg("添加成功!");
                                DialogResult = true;
                                Close();
                            }
                            catch(Exception ex)
                            {
                               AppClient.ShowMsg(ex.Message);
                            }
                        }
                    }
                }
            }
            else
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请填写名称!");
            }
        }
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Reports false to the code that called ShowDialog.
            DialogResult = false;
            Close();
        }
    }
}
