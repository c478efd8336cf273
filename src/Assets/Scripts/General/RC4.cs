using System;
using System.Text;

// RC4 stream cipher; the cipher text is kept as a hex string (printable, fits PlayerPrefs)
public class RC4
{
	public static string Encrypt(string key, string text)
	{
		return Convert.ToHexString(Crypt(key, Encoding.UTF8.GetBytes(text)));
	}

	// Returns an empty string when cipher is not a hex string made by Encrypt
	public static string Decrypt(string key, string cipher)
	{
		byte[] data;
		try {
			data = Convert.FromHexString(cipher);
		}
		catch (FormatException) {
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Crypt(key, data));
	}

	private static byte[] Crypt(string key, byte[] data)
	{
		byte[] k = Encoding.UTF8.GetBytes(key);
		byte[] s = new byte[256];
		for (int i = 0; i < 256; i++) s[i] = (byte)i;
		for (int i = 0, j = 0; i < 256; i++) {
			j = (j + s[i] + k[i % k.Length]) & 255;
			byte t = s[i]; s[i] = s[j]; s[j] = t;
		}
		byte[] result = new byte[data.Length];
		for (int n = 0, i = 0, j = 0; n < data.Length; n++) {
			i = (i + 1) & 255;
			j = (j + s[i]) & 255;
			byte t = s[i]; s[i] = s[j]; s[j] = t;
			result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
		}
		return result;
	}
}
