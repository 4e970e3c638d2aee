// Replacement for ZPlayerPrefs, the outside helper that DataController saves through: it keeps each
// value encrypted in PlayerPrefs, with a key made from the password and salt given to Initialize,
// and with its type, so a value saved as a float reads as the default through GetInt.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs {
	static byte[] secret;

	public static void Initialize (string newPassword, string newSalt) {
		secret = Rfc2898DeriveBytes.Pbkdf2 (newPassword, Encoding.UTF8.GetBytes (newSalt), 10000, HashAlgorithmName.SHA256, 32);
	}

	static void Save (string key, string typed) {
		using (Aes aes = Aes.Create ()) {
			aes.Key = secret;
			byte[] cipher = aes.EncryptCbc (Encoding.UTF8.GetBytes (typed), aes.IV);
			PlayerPrefs.SetString (key, Convert.ToBase64String (aes.IV) + ":" + Convert.ToBase64String (cipher));
		}
	}

	// The saved text of that type, or null.
	static string Load (string key, string type) {
		string saved = PlayerPrefs.GetString (key, null);
		if (saved == null)
			return null;
		string[] part = saved.Split (':');
		using (Aes aes = Aes.Create ()) {
			aes.Key = secret;
			byte[] plain = aes.DecryptCbc (Convert.FromBase64String (part[1]), Convert.FromBase64String (part[0]));
			string typed = Encoding.UTF8.GetString (plain);
			return typed.StartsWith (type + ":") ? typed.Substring (type.Length + 1) : null;
		}
	}

	// The game always reads its values decrypted.
	public static int GetInt (string key, int defaultValue, bool decrypt) {
		string value = Load (key, "int");
		return value == null ? defaultValue : int.Parse (value, CultureInfo.InvariantCulture);
	}

	public static void SetInt (string key, int value) {
		Save (key, "int:" + value.ToString (CultureInfo.InvariantCulture));
	}

	public static float GetFloat (string key, float defaultValue, bool decrypt) {
		string value = Load (key, "float");
		return value == null ? defaultValue : float.Parse (value, CultureInfo.InvariantCulture);
	}

	public static void SetFloat (string key, float value) {
		Save (key, "float:" + value.ToString ("R", CultureInfo.InvariantCulture));
	}
}
