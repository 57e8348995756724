/*
 * Turns an XML string into an object of the given type with XmlSerializer; the caller casts the
 * returned object.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace TenderCommLibrary
{
    public static class XmlSerializerHelper
    {
        public static object Deserialize(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
