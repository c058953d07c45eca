/*
 * Computes an MD5 digest of a string's UTF-8 bytes and returns it as lowercase hexadecimal text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class Utility {
	// Hash utility
	public static string Md5Sum(string strToEncrypt) {
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++) {
			// Each byte becomes two hex digits, e.g. 10 gives "a", padded to "0a"; MD5's 16 bytes
			// thus already make 32 characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
