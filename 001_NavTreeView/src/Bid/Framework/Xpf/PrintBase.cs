/*
 * Merges the print-template resources into each window on construction and offers a virtual link
 * factory for subclasses. SetPrintSetting gives a link one fixed layout: the current user and time
 * in the page footer, portrait A4, and equal margins.
 */
using System;
using System.Windows;
using Bid.Controls.Xpf;
using DevExpress.Xpf.Printing;
using Bid.Framework.Xpf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Drawing.Printing;


namespace Bid.Framework.Xpf
{
    public class PrintBase : BidWindowBase
    {
        public PrintBase()
        {
            // Must run before SetPrintSetting, which looks up pageFooterTemplate in this window's
            // Resources.
            Resources.MergedDictionaries.Add(new Bid.Framework.Xpf.Grid.Service.PrintTemplates());
        }

        /// <summary>
        /// 创建打印输出连接
        /// </summary>
        /// <returns></returns>
        public virtual PrintableControlLink CreateLink()
        {
            // Subclasses override this to supply a link; the base returns none.
            return null;
        }
        /// <summary>
        /// 统一的打印设置
        /// </summary>
        /// <param name="link"></param>
        protected void SetPrintSetting(PrintableControlLink link)
        {
            link.PageFooterTemplate = (DataTemplate)this.Resources["pageFooterTemplate"];
            link.PageFooterData = string.Format("打印人：{0}  打印时间：{1}", AppClient.User.Name, string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));

            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            link.Landscape = false;
            // System.Drawing margins are in hundredths of an inch, so this is one inch on every
            // side.
            link.Margins = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        }
    }
}
