/*
 * Round-trip checks for the Bid.Library helpers. These cover DES stream encryption, MD5 of a
 * stream against MD5 of a file, XML serialization of a class with a Chinese property name, and
 * reading RMB amounts written in Chinese capital numerals. CreateAgency writes the embedded PFX to
 * a temp file and points the static UsbKey at it. The two certificate tests use the agency it
 * returns to encrypt and decrypt a key, and to sign a file, verify it and then fail on a changed
 * copy. TestPfx is shared with BraridorDocPackageTests.
 */
using System;
using System.IO;
using System.Text;
using Bid.CertificateKey;
using Bid.Library;
using Bid.Library.CA;
using Xunit;

namespace Braridor.Doc.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one at a time. Both this class and
	/// BraridorDocPackageTests set the static UsbKey.KeyFile and Password, so they share this
	/// collection name.
	/// </summary>
	[Collection("CertificateKey")]
	public class BidLibraryTests
	{
		[Fact]
		public void Des_RoundTrip_And_WrongKeyFails()
		{
			byte[] data = Encoding.UTF8.GetBytes("投标文件内容 bid file content 0123456789");
			var encrypted = new MemoryStream();
			// The helpers report success as 1. The ciphertext must also differ from the plain
			// bytes.
			Assert.Equal(1, EncryptHelper.EncryptStreamByDes(new MemoryStream(data), encrypted, "k3Y8pQ2z"));
			Assert.NotEqual(data, encrypted.ToArray());

			var decrypted = new MemoryStream();
			Assert.Equal(1, EncryptHelper.DecryptStreamByDes(new MemoryStream(encrypted.ToArray()), decrypted, "k3Y8pQ2z"));
			Assert.Equal(data, decrypted.ToArray());

			// A wrong key is reported by a return of 0; no exception is expected.
			Assert.Equal(0, EncryptHelper.DecryptStreamByDes(new MemoryStream(encrypted.ToArray()), new MemoryStream(), "wrongkey"));
		}

		[Fact]
		public void Md5_OfStreamAndFile_Agree()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "md5 of this text");
			using (var stream = File.OpenRead(path))
			{
				// Callers pass streams read to the end; the whole stream is hashed.
				stream.Seek(0, SeekOrigin.End);
				Assert.Equal(EncryptHelper.GetMd5FromFile(path), EncryptHelper.GetMd5FromStream(stream));
			}
			File.Delete(path);
		}

		/// <summary>
		/// A Chinese property name and a decimal check that non-ASCII element names and exact
		/// decimal values survive serialization.
		/// </summary>
		public class Sample
		{
			public string 名称 { get; set; }
			public decimal Amount { get; set; }
		}

		[Fact]
		public void Serialize_RoundTrip()
		{
			var sample = new Sample { 名称 = "标段一", Amount = 1004.05m };
			var back = SerializeHelper.DeserializeFormString<Sample>(SerializeHelper.SaveXmlFromObj(sample));
			Assert.Equal(sample.名称, back.名称);
			Assert.Equal(sample.Amount, back.Amount);

			string path = Path.GetTempFileName();
			// The file written by SerializeToString must read back through DeserializeFromFile, so
			// the string and file paths agree.
			File.WriteAllText(path, SerializeHelper.SerializeToString(sample));
			Assert.Equal("标段一", SerializeHelper.DeserializeFromFile<Sample>(path).名称);
			File.Delete(path);
		}

		/// <summary>
		/// Worked values: 壹仟零肆元零伍分 is 1000 + 4 + 0.05 = 1004.05. 人民币 is only a prefix. 拾万 with no
		/// leading 壹 still means 100000. 贰亿零伍万陆仟零贰拾元零柒角捌分 is 200000000 + 50000 + 6000 + 20 + 0.7 +
		/// 0.08 = 200056020.78.
		/// </summary>
		[Theory]
		[InlineData("壹仟零肆元零伍分", "1004.05")]
		[InlineData("壹佰元整", "100")]
		[InlineData("人民币壹拾万零叁佰元伍角", "100300.5")]
		[InlineData("贰亿零伍万陆仟零贰拾元零柒角捌分", "200056020.78")]
		[InlineData("拾万元整", "100000")]
		public void Rmb_CapitalText_ToAmount(string text, string amount)
		{
			// Attribute arguments cannot be decimal constants, so each amount arrives as a string
			// and is parsed here.
			Assert.Equal(decimal.Parse(amount), RMBChangeHelper.Format(text));
		}

		/// <summary>
		/// The first Create is used only to read the certificate's subject. The second builds the
		/// agency for that subject, and that agency is returned. Both must report success.
		/// </summary>
		internal static ICertificateAgency CreateAgency()
		{
			string pfx = Path.Combine(Path.GetTempPath(), "bidlibrary-test.pfx");
			File.WriteAllBytes(pfx, Convert.FromBase64String(TestPfx));
			UsbKey.KeyFile = pfx;
			UsbKey.Password = "test123";
			var result = Bid.Library.CA.Helper.Create(Issuer.CFCA);
			Assert.True(result.CompletedSuccessfully);
			result = Bid.Library.CA.Helper.Create(Issuer.CFCA, result.Content.GetSubject());
			Assert.True(result.CompletedSuccessfully);
			return result.Content;
		}

		[Fact]
		public void Certificate_EncryptThenDecrypt_GivesKeyBack()
		{
			var agency = CreateAgency();
			// The decrypted text must equal the original key string exactly.
			var cipher = agency.Encrypt("a1B2c3D4");
			Assert.True(cipher.CompletedSuccessfully);
			var plain = agency.Decrypt(cipher.Content);
			Assert.True(plain.CompletedSuccessfully);
			Assert.Equal("a1B2c3D4", plain.Content);
		}

		[Fact]
		public void Certificate_SignThenVerify_And_ChangedFileFails()
		{
			var agency = CreateAgency();
			string source = Path.GetTempFileName(), signed = Path.GetTempFileName(), target = Path.GetTempFileName();
			File.WriteAllText(source, "signed bid file content");
			Assert.True(agency.SignatureDocument(source, signed).CompletedSuccessfully);

			// Verification writes the signed content to target, so the original text is recovered
			// from the signed file.
			Assert.True(agency.VerifySignatureDocument(signed, target).CompletedSuccessfully);
			Assert.Equal("signed bid file content", File.ReadAllText(target));
			// A CFCA helper verifying the same attached signature reports the signer's CN, which
			// matches the test certificate's subject.
			Assert.Equal("Test Bidder", CAHelper.CreateCFCA().Content.VerifyFileSignatureAttached(signed, target).Certificate.CN);

			byte[] bytes = File.ReadAllBytes(signed);
			// ASCII decoding maps each byte to one char, so the char index of "bid file" is also
			// its byte index. Flipping the low bit turns 'b' (0x62) into 'c' (0x63). This relies
			// on the signed file holding the content as plain bytes.
			bytes[Encoding.ASCII.GetString(bytes).IndexOf("bid file")] ^= 1;
			File.WriteAllBytes(signed, bytes);
			Assert.False(agency.VerifySignatureDocument(signed, target).CompletedSuccessfully);
		}

		// Self-signed test certificate "CN=Test Bidder, O=Test" with its RSA key, made once with openssl; password test123.
		internal const string TestPfx =
			"MIIJcQIBAzCCCTcGCSqGSIb3DQEHAaCCCSgEggkkMIIJIDCCA98GCSqGSIb3DQEHBqCCA9AwggPMAgEAMIIDxQYJKoZIhvcNAQcB" +
			"MBwGCiqGSIb3DQEMAQMwDgQINwg9ZkCK/nYCAggAgIIDmI+x1Xw7c4uSdhFDR4DlKSY6NYlY7NzhEwqlHDHnCKvzyBntqCY0NtR1" +
			"iTzSt6xu5OjwWjV0U0CvbSFUDHb2Q5SoZf0QuHYlrkd0ZL4E2EFi0KRmbwSxVVXignrUs/3j+jeCn+fJwOrV6lPUzA7gFY7LvruD" +
			"qkwhdU4w9KFNetS6Fdj03/RyvcBEkLQSQll8xbdfYK/18wOM61qHXG3Vvu/VudyqjvqFnPt+dMeZ+n8Po5lmpN9paCm18tg2Want" +
			"k6Adm6psqMefvBcWWtuvAJXPjvQuMPp8aZpRD81MRf6QItW0tVkjFVOOc8u+7AAimERpkgLxeMbIw+j7QSO6YIoaeTUYiBvpGvQL" +
			"4EfK7Q2F5225595zzi+HnPrhibLEY4nKCTlSr5AyKhiaynRLUs7Zv2t2VU5hyMnN/vF+S94oWZlNjKSkUd3Mx1pQjgZ1cRmHYalN" +
			"knWIKe92A/+XttZ4WSM+UiDKE83nCtgaZKZE+Gcd+Ev+XLH4pgwIEIdKKwsu1xYZ7FHKrWGskkNu3lE6OE+e2zNuHuCe7wThQ+QM" +
			"8pV8QhBCaDMeTsaHbY1nJ34NTodeIXenUGM/5bbanmt79YIYxmAgnW9hWUVtendPRYNllx61OeX3xlsSqTXv1GcgQHhvTCdiCQYt" +
			"qprSCmBt/r59orYmVGqU5ggTNPT04c64+xTY1xGsDj7Rbwd9zzD850AutgnMwYB/XjWkVn3ntmkc9STx/0t3J6972Jn2aJkKD/gj" +
			"hD7NLwl7pSq4t0iAOWhOjSmlt2fqwftl63wopEImy3PxsQBvKB03iKv3OorpCGTAgkQtDQ9wLswP32yDi9KfllmCWC0LsrJPuiPV" +
			"zyBv3yKz6VBGTq4IqIDjSrwvVK0SewD4t13bDDrAar6ez2P/nDRXAmtxNkp14z0hzI5Ki4iWvsyDjB2TPjOjrDpiUU7xIzuTENvE" +
			"f74l6L12OS2svMNoCLv716AnlT6TneL4sMcZ1LK3tRRcthrtRRdJMSM2o+6aNRJH9wnuiJheUIHGSbdBXTjf/UCY+4HyDAG1dTJh" +
			"GwFZGJ/qhU9gsYsDhNaL3ES/r+mq3dFscWsbf0UxsTKlMprPuvwrXUWmuhnqeDp6XYalqCvuhv3On6y4ShSOIRoO4STQGkt13N0p" +
			"wghrWKP6ZhAXxrdOWPnE73d5ji6ygVNqNS7nPhSkNiYH8I2M1K+A1OlPGsaS/p9f5wvQhJ+rMIIFOQYJKoZIhvcNAQcBoIIFKgSC" +
			"BSYwggUiMIIFHgYLKoZIhvcNAQwKAQKgggTmMIIE4jAcBgoqhkiG9w0BDAEDMA4ECIjNQk65dFMNAgIIAASCBMARcRBqJ46VXWmT" +
			"PKmPfBZZ+EbBszmbQ7RAcThf/sjLVZAEAS3Zvv9OpioSDF69Pnmly49+dciBRTmRwhKd6XiOVqw6kUOTLUo2LCxv1922V6f134Zz" +
			"6/aO5Ili9GfXpehjr9+BCJyqnt+MK89ikoXnyuwDM4+jBsMsEP2Nl+m076Y608v1eULEJqNkBS0rN/csdQbdKVMQUWXgd4Kjd+4Z" +
			"txCF1hPJeRcWZ24uhhn/pnZ+IULxd0fsN1Ith0p43LpkJ9Ce7v7vtnYNRCx/388shj2kzzY0CjE5ycOpNQbQT/J6QXQF7EqECFxy" +
			"3T8WdfM/4LjopzUC/A50WBBWkzQS6jexGqXLRGxenK7AjOiOc16J2YgejnqKT/IzhgGlGKG4B6CKrudqAa4LlQdFcU9GVK5XEIG7" +
			"gYkRzf6QxvMnWM1jU5AdrxUhty7lCfOjx5f7rYy0BF8v0OnWR8aEmGTP23Z2ohjQnaKlgBy9wgRQIOUUqnYEkyCOVcViBjzZQuf9" +
			"Sl5m1JNZX/001LVloVdArKutRsXkf1VVaaTnlSRMGucx5aOaEX6Z85SpP/8WZhYPAJ7diN+GmPES98fB/nQeL+5vdEcI/Kp4ch/t" +
			"FWWXYXl9uxf/lXHlJ6sj+SckUm8sk8vU90lUfIfJxn6Bx9PehHfPYphG8cbsYGZ3r/kikNNK/wfzWo7feFgyOoR8CZcpcBIMrue3" +
			"Qo5XhnJ8j+rF0L1stAE0g5uacibAg4Lp+Et4K0pmxsyJKtXVXVrGH/z65Y6otTiGaEAWMG5ddQ395OQzI51JbsVpyqAmmOdvp60e" +
			"ywBUpjJNvGkKGVJkKlGPhHXo4TFVlgizNmvgofxFIQgN27SgOHGLkdxs3Kc/hGwy37/MD/r46DVb0Jqfw15Hox7njAA7heLG5MDq" +
			"6Nhw7M9uxHUBZWEOHydsSGQKlFFLPr6p69Cas/8bE1GK4OLw1P45nLEn72ce3ZlkU6DhbxJhMhaqAIS8PmsIX1gmT9NNIHmOXTiX" +
			"FgUh/8MByrNNKE6maFp97kFxP1Qit0pHIes2gmu8ebBnGVM1KiyP7P3w8e2M549+lPb8JZqyq6aq1ZPX6DtexZRwocM4gd+Xgti5" +
			"nLgtUOli3Fn2FYSISc0O++//muPc7QpVCb5GdZNaFtxWoDSszhdkfE5oSCN93yJ5l79Di2R49fXfhU9Lp2DRYkznMXJGs+6jc/O9" +
			"3tjHA3ReWFnOgS9RSS8bB49+E27/tNfCvQMC0bKXHAgeama+7XqoXIqKFFsMT+Y4Av82aGxj1ywRkxRjHyORbQrsp5feZLRrWAju" +
			"uyR19isk5hdhSuvnQ1piVrqBWoiO6YS92F1sig5uo3pGsfHektIziDHS4vuUdieKvAiJhsIVtmtkhefZB7GAsiOmI2fXFOPrempt" +
			"CGGeKX1G7vR6A5Fqj6PGOg3fZ7JSyzuZ+f/XzbLqg2UC9W4RXuEmfTWRoW4h+lzG9Wr/I2YmCgBR9e0IhTqeAaj43fmxD4pF7LU2" +
			"sp4GxFLXJ1igk9OVchyQA4y2Q3W4gak1chAFLFblupF87KefF/16taxm0lMLsHbwSLtnUDCqjnmgg2lppYeDE1ZquBoa1zgrD00c" +
			"uqL2UO8TMSUwIwYJKoZIhvcNAQkVMRYEFOowWg4L5t3cG8v7ipnxQ2BbQ1jAMDEwITAJBgUrDgMCGgUABBSTqhn1UfIgrcTWy3LD" +
			"x1H+XLeY2wQIAuj9ggpitRACAggA";
	}
}
