using System.Text;

namespace Bid.Library
{
	public static class StringHelper
	{
		// First GB2312 code of each initial A..Z in the level-1 Chinese characters (sorted by pinyin); I, U and V have none.
		private static readonly int[] AreaCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };

		/// <summary>
		/// Upper-case pinyin initials of the text; letters and digits are kept, other characters dropped.
		/// </summary>
		public static string GetSpellCode(string text)
		{
			var sb = new StringBuilder();
			var gb2312 = Encoding.GetEncoding("gb2312");
			foreach (char c in text)
			{
				if (c < 128)
				{
					if (char.IsLetterOrDigit(c))
						sb.Append(char.ToUpper(c));
					continue;
				}
				byte[] bytes = gb2312.GetBytes(c.ToString());
				if (bytes.Length != 2)
					continue;
				int code = bytes[0] * 256 + bytes[1];
				for (int i = 0; i < 26; i++)
				{
					if (code >= AreaCodes[i] && code < AreaCodes[i + 1])
					{
						sb.Append((char)('A' + i));
						break;
					}
				}
			}
			return sb.ToString();
		}
	}
}
