namespace Bid.Library
{
	/// <summary>
	/// Chinese capital money text (e.g. 壹仟零肆元零伍分) as an amount.
	/// </summary>
	public static class RMBChangeHelper
	{
		private const string Digits = "零壹贰叁肆伍陆柒捌玖";

		/// <summary>
		/// Converts capital money text to the amount; other characters (人民币, 整, 正) are skipped.
		/// </summary>
		public static decimal Format(string text)
		{
			decimal result = 0, section = 0, fraction = 0;
			int digit = 0;
			bool hasDigit = false;
			foreach (char c in text)
			{
				int d = Digits.IndexOf(c);
				if (d >= 0)
				{
					digit = d;
					hasDigit = true;
					continue;
				}
				switch (c)
				{
					case '拾':
					case '佰':
					case '仟':
						// A leading 拾 without a digit (拾万) means ten.
						section += (hasDigit ? digit : 1) * (c == '拾' ? 10 : c == '佰' ? 100 : 1000);
						break;
					case '万':
						result += (section + digit) * 10000;
						section = 0;
						break;
					case '亿':
						result = (result + section + digit) * 100000000;
						section = 0;
						break;
					case '元':
					case '圆':
						result += section + digit;
						section = 0;
						break;
					case '角':
						fraction += digit * 0.1m;
						break;
					case '分':
						fraction += digit * 0.01m;
						break;
					default:
						continue;
				}
				digit = 0;
				hasDigit = false;
			}
			return result + section + digit + fraction;
		}
	}
}
