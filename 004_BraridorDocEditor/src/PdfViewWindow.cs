namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 只读查看 PDF 文件（与系统帮助窗口相同的查看器）
    /// </summary>
    public class PdfViewWindow : SystemHelpWnd
    {
        public PdfViewWindow(string pdfPath) : base(pdfPath)
        {
            Title = "查看PDF文件";
        }
    }
}
