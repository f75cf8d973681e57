/*
 * Hashes UTF-16 text together with salt bytes using SHA-512 and returns the 64-byte digest;
 * LegoAPI.CalculateChecksum calls it with a key as the salt.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class SHA512
{
	public static byte[] ComputeHash (string plainText, byte[] saltBytes)
	{
		byte[] plainBytes = Encoding.Unicode.GetBytes(plainText);
		byte[] plainTextWithSaltBytes = new byte[plainBytes.Length + saltBytes.Length];
		
		plainBytes.CopyTo(plainTextWithSaltBytes, 0);
		saltBytes.CopyTo(plainTextWithSaltBytes, plainBytes.Length - 1);
		
		HashAlgorithm hash = new SHA512Managed();
		byte[] hashBytes = hash.ComputeHash(plainTextWithSaltBytes);
		return hashBytes;
	}
}
