/*
 * Builds an XML document with an empty Files root element and returns its text.
 */
using System.Xml.Linq;

namespace Braridor.Doc.Editor.BLL
{
    public class NonTemplateControl
    {
        public static string CreateXmlFile()
        {
            XDocument fileInfo = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("Files"));

            return fileInfo.ToString();
        }
    }
}
