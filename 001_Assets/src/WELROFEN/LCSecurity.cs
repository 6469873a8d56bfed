/*
 * Wraps AES in a small container: encryption prepends the four-byte headLCAES marker to ciphertext
 * made with the static keyLCAES. IsEncryptedByLCAES tests for that marker, and decryption strips
 * it before decrypting. Both transforms must keep the same key, mode and padding, or decryption
 * fails.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN 安全性加密功能.
	/// </summary>
	public class LCSecurity
	{
		public LCSecurity(){}
		
		/// <summary>
		/// Marker written at the start of every encrypted output; changing it makes existing data
		/// fail IsEncryptedByLCAES.
		/// </summary>
		static byte[] headLCAES = new byte[]{(byte)'L', (byte)'C', 128, (byte)'R'};
		/// <summary>
		/// AES accepts only 16, 24 or 32 byte keys; another length makes setting Key throw.
		/// </summary>
		static byte[] keyLCAES = System.Text.Encoding.ASCII.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_XX!");
		
		/// <summary>
		/// 是否經過LCAES加密的bytes
		/// </summary>
		/// <returns><c>true</c> if is encrypted by WELROFEN AES. otherwise, <c>false</c>.</returns>
		/// <param name="bytes">Bytes.</param>
		public static bool IsEncryptedByLCAES(byte[] bytes)
	    {
			// Strictly greater, so null or a header-only four-byte array returns false.
			if(bytes != null && bytes.Length > headLCAES.Length)
			{
		        byte[] head = new byte[headLCAES.Length];
		        Array.Copy(bytes, 0, head, 0, headLCAES.Length);
		
				if (head.SequenceEqual(headLCAES))
				{				
					return true;
				}
				else
					return false;
			}
			else
				return false;
	    }
        /// <summary>
        /// 以LC AES加密
        /// </summary>
        /// <param name="bytes">Bytes.</param>
        public static byte[] EncryptBytesByLCAES(byte[] bytes)
	    {
			RijndaelManaged aesProvider 
			= new RijndaelManaged();
			aesProvider.Key = keyLCAES;
			// ECB uses no IV, which is why the output holds only the marker and the ciphertext.
			aesProvider.Mode = CipherMode.ECB;
			aesProvider.Padding = PaddingMode.PKCS7;
			ICryptoTransform cryptoTransform = aesProvider.CreateEncryptor();
			byte[] tmp = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);         
			// PKCS7 pads to whole 16-byte blocks: 10 input bytes give 16 ciphertext bytes, 20 in
			// all; 16 input bytes give 32, then 36.
			byte[] encrypted = new byte[tmp.Length + headLCAES.Length];
			
			Array.Copy(headLCAES, 0, encrypted, 0, headLCAES.Length);	        
			Array.Copy(tmp, 0, encrypted, headLCAES.Length, tmp.Length);
			
			return encrypted;
	    }     
        /// <summary>
        /// 以LC AES解密
        /// </summary>
        /// <param name="bytes">Bytes.</param>
        public static byte[] DecryptBytesByLCAES(byte[] bytes)
	    {
	        // Drops the first four bytes without checking them, so call it only on data that
	        // passed IsEncryptedByLCAES; input under four bytes throws.
	        byte[] encrypted = new byte[bytes.Length-headLCAES.Length];
	        
	        Array.Copy(bytes, headLCAES.Length, encrypted, 0, bytes.Length-headLCAES.Length);        
			RijndaelManaged aesProvider 
			= new RijndaelManaged();
			aesProvider.Key = keyLCAES;
			aesProvider.Mode = CipherMode.ECB;
			aesProvider.Padding = PaddingMode.PKCS7;
			ICryptoTransform cryptoTransform = aesProvider.CreateDecryptor();
	        // A wrong key or damaged data usually throws here when the padding check fails.
	        byte[] decrypted = cryptoTransform.TransformFinalBlock(encrypted, 0, encrypted.Length);
	
	        return decrypted;
	
	    }     
	}
}
