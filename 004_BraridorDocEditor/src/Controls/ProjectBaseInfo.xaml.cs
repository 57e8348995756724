/*
 * Edits a package's project data: LoadData reads the data and binds it to the form, verifyData
 * checks two required names and shows any errors, and saveData writes the data back into the zip
 * as XML.
 */
using System.Windows.Controls;
using Bid.Library;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor.Controls
{
    /// <summary>
    /// 通用投标文件的项目信息（包内 Tenderer_Project.xml）
    /// </summary>
    public partial class ProjectBaseInfo : UserControl
    {
        private 投标工程 _data = new 投标工程();

        public ProjectBaseInfo()
        {
            InitializeComponent();
            DataContext = _data;
        }

        /// <summary>
        /// 只读显示
        /// </summary>
        public bool IsReadOnly
        {
            get { return txtProjectName.IsReadOnly; }
            set
            {
                // Only these four boxes follow IsReadOnly, and the getter reports the state of the
                // first one.
                txtProjectName.IsReadOnly = txtChapterName.IsReadOnly = txtTendererName.IsReadOnly = txtTel.IsReadOnly = value;
            }
        }

        public void LoadData(string packagePath)
        {
            // If the read yields null, an empty object is bound instead, so the form still works.
            _data = DocumentHelper.GetTendererProject(packagePath) ?? new 投标工程();
            txtError.Text = "";
            DataContext = _data;
        }

        public bool verifyData()
        {
            string error = "";
            if (string.IsNullOrWhiteSpace(_data.招标项目名称))
                error += "请填写招标项目名称！\n";
            if (string.IsNullOrWhiteSpace(_data.投标人名称))
                error += "请填写投标人名称！\n";
            // For example, if both names are blank, two messages are shown joined by one newline
            // and the method returns false.
            txtError.Text = error.TrimEnd('\n');
            return error == "";
        }

        public void saveData(string packagePath)
        {
            // 通用模式的投标文件
            _data.投标文件创建方式 = 1;
            using (var z = new ZipFileHelper(packagePath))
            {
                z.SaveStringToFile(DocumentHelper.TendererProjectEntry, SerializeHelper.SaveXmlFromObj(_data));
            }
        }
    }
}
