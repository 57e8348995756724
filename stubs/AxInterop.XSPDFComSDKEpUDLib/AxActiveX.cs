// Stand-in for the PDF viewer/signature ActiveX control (AxXSPDFComSDKEpUDLib.AxActiveX).
// The real control renders PDF files and places electronic signatures with a signing device.
// Neither a renderer nor a signing device is rebuilt here: this plain WinForms control keeps the
// opened file and names it; every call that needs the renderer or the device reports failure.
// Its toolbar has the real control's 签章 and 删除签章 buttons, shown while a file is open; they raise
// AfterSignPDF and AfterDelSignature as the real control does after signing or removing a signature,
// but make no signature (that needs the device): the file stays as opened.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxXSPDFComSDKEpUDLib
{
    public class AxActiveX : UserControl
    {
        private readonly Label info = new Label();
        private readonly ToolStrip toolBar = new ToolStrip { Visible = false };
        private readonly ToolStripButton deleteSign = new ToolStripButton("删除签章") { Enabled = false };
        private string currentFile;

        public AxActiveX()
        {
            this.info.Dock = DockStyle.Fill;
            this.info.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.info);
            this.toolBar.Items.Add("签章", null, (s, e) => AfterSignPDF?.Invoke(this, EventArgs.Empty));
            this.deleteSign.Click += (s, e) => AfterDelSignature?.Invoke(this, EventArgs.Empty);
            this.toolBar.Items.Add(this.deleteSign);
            this.Controls.Add(this.toolBar);
        }

        public event EventHandler AfterOpenFile;
        public event EventHandler AfterSignPDF;
        public event EventHandler AfterDelSignature;

        /// <summary>No licence key is accepted: the control stays unlicensed.</summary>
        public bool AddAboutLicense(string licenseCode)
        {
            return false;
        }

        /// <summary>Signature setup needs the signing device; false: not available.</summary>
        public bool InitSignature2(int mode)
        {
            return false;
        }

        public void XS_API_SetLayeoutDesignMode(string mode)
        {
        }

        public void SetDocumentMode(int mode)
        {
        }

        public void ShowToolBarButton(short index, bool show)
        {
        }

        public void ShowBookmark(bool show)
        {
        }

        public void EnableDeleteSign(bool enable)
        {
            this.deleteSign.Enabled = enable;
        }

        /// <summary>Checks and keeps the file; false when it does not exist.</summary>
        public bool OpenFile(string path, string password)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return false;
            this.currentFile = Path.GetFullPath(path);
            this.info.Text = "PDF 预览不可用：" + this.currentFile;
            this.toolBar.Visible = true;
            AfterOpenFile?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void CloseFile()
        {
            this.currentFile = null;
            this.info.Text = string.Empty;
            this.toolBar.Visible = false;
        }

        public string Ep_GetCurrentFilePath()
        {
            return this.currentFile;
        }

        /// <summary>Signing at a text marker needs the signing device: returns a nonzero error code.</summary>
        public int XSFindTxtAddSignature3(string findText, int a, string b, int c, int d)
        {
            return -1;
        }
    }
}
