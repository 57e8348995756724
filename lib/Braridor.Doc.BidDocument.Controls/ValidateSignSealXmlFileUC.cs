/*
 * Lets the user pick an XML file and lists one result line for each XML signature in it. Picking a
 * file in the dialog sets the path box and validates at once, and the Validate button runs the
 * same check again on the current path. Validate clears the list and hands the work to the static
 * ValidateFile. Any exception from loading or checking becomes a single failure line, so a bad
 * file never leaves old results on screen.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 验证 XML 文件的签名与签章：文件中的每个 XML 签名（Signature 元素）都用其 KeyInfo 中的证书验证。
    /// </summary>
    public class ValidateSignSealXmlFileUC : UserControl
    {
        private readonly TextBox txtFile = new TextBox { IsReadOnly = true, Margin = new Thickness(0, 0, 6, 0) };
        private readonly ListBox lstResult = new ListBox { Margin = new Thickness(0, 8, 0, 0) };

        public ValidateSignSealXmlFileUC()
        {
            var btnOpen = new Button { Content = "选择文件", Width = 80, Margin = new Thickness(0, 0, 6, 0) };
            var btnValidate = new Button { Content = "验证", Width = 80 };
            btnOpen.Click += (s, e) =>
            {
                var dialog = new OpenFileDialog { Filter = "XML文件 (*.xml)|*.xml|All files (*.*)|*.*" };
                if (dialog.ShowDialog() == true)
                {
                    txtFile.Text = dialog.FileName;
                    Validate();
                }
            };
            btnValidate.Click += (s, e) => Validate();

            var top = new DockPanel();
            // Docked children are laid out in the order they are added. Adding btnValidate first
            // puts it at the far right, btnOpen goes to its left, and the undocked txtFile, added
            // last, fills the remaining width.
            DockPanel.SetDock(btnValidate, Dock.Right);
            DockPanel.SetDock(btnOpen, Dock.Right);
            top.Children.Add(btnValidate);
            top.Children.Add(btnOpen);
            top.Children.Add(txtFile);

            var root = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(top, Dock.Top);
            root.Children.Add(top);
            root.Children.Add(lstResult);
            Content = root;
        }

        private void Validate()
        {
            lstResult.Items.Clear();
            if (string.IsNullOrWhiteSpace(txtFile.Text)) return;
            try
            {
                foreach (var line in ValidateFile(txtFile.Text))
                    lstResult.Items.Add(line);
            }
            catch (Exception ex)
            {
                lstResult.Items.Add("验证失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 每个签名一行结果
        /// </summary>
        public static List<string> ValidateFile(string fileName)
        {
            // PreserveWhitespace keeps the text exactly as it was signed, because SignedXml
            // digests depend on whitespace. The null XmlResolver stops loading from fetching
            // external resources.
            var doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(fileName);
            var result = new List<string>();
            // Collects every Signature element in the XML-DSig namespace at any depth, so a file
            // with several signatures or seals yields one entry for each.
            var nodes = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().ToList();
            if (nodes.Count == 0)
            {
                result.Add("文件中没有签名或签章。");
                return result;
            }
            int index = 1;
            foreach (var node in nodes)
            {
                // Each signature gets a new SignedXml over the whole document, so each Signature
                // element is checked on its own.
                var signed = new SignedXml(doc);
                signed.LoadXml(node);
                var cert = signed.KeyInfo == null ? null : signed.KeyInfo.OfType<KeyInfoX509Data>()
                    .SelectMany(d => d.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
                // When KeyInfo carries a certificate, CheckSignature(cert, true) checks only the
                // signature value against that certificate's key and skips chain validation.
                // Without one, the parameterless overload uses whatever key material KeyInfo
                // holds.
                bool ok = cert != null ? signed.CheckSignature(cert, true) : signed.CheckSignature();
                string who = cert != null ? cert.Subject : "（无证书）";
                // Results are numbered from 1 in document order; for example, the second Signature
                // element produces a line starting 第2个签名.
                result.Add(string.Format("第{0}个签名：{1}，{2}", index++, who, ok ? "验证通过" : "验证不通过"));
            }
            return result;
        }
    }
}
