/*
 * Wraps XmlSerializer for strings and files; each pair of differently named methods does the same
 * work.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Bid.Library
{
	/// <summary>
	/// XmlSerializer to and from files and strings (UTF-8).
	/// </summary>
	public static class SerializeHelper
	{
		public static string SaveXmlFromObj(object obj)
		{
			using (var ms = new MemoryStream())
			{
				// UTF8Encoding(false) writes no byte order mark, so the decoded string does not
				// start with one.
				using (var writer = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
				{
					new XmlSerializer(obj.GetType()).Serialize(writer, obj);
				}
				// The writer is disposed above, so all its output is flushed before the bytes are
				// read.
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static string SerializeToString<T>(T obj)
		{
			return SaveXmlFromObj(obj);
		}

		public static T DeserializeFormString<T>(string xml)
		{
			using (var reader = new StringReader(xml))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}

		public static T LoadObjFromXML<T>(string xml)
		{
			return DeserializeFormString<T>(xml);
		}

		public static T DeserializeFromFile<T>(string path)
		{
			using (var stream = File.OpenRead(path))
			{
				// Reading from the stream lets the XML declaration decide the encoding.
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}
	}
}
