/*
 * Builds a three-part signature for a REST request. It takes a period from the corrected clock and
 * uses it to pick an entry of otps. It draws a random number and SHA-1 hashes otp + random + hiK +
 * userID into lowercase hex.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN RestAPI 安全相關.
	/// </summary>
	public partial class LCRestAPISecurity
	{
		public static readonly string[] otps = {				"OTP_PLACEHOLDER_00",
																"OTP_PLACEHOLDER_01",
																"OTP_PLACEHOLDER_02",
																"OTP_PLACEHOLDER_03",
																"OTP_PLACEHOLDER_04",
																"OTP_PLACEHOLDER_05",
																"OTP_PLACEHOLDER_06",
																"OTP_PLACEHOLDER_07",
																"OTP_PLACEHOLDER_08",
																"OTP_PLACEHOLDER_09"
														};
		public static readonly string hiK = "HIK_PLACEHOLDER";
		
		public static string[] GenerateLCSecurityKey()
		{
			// Signs for the userId held in LCSocialPlatform.myUserInfo.
			return GenerateLCSecurityKey(LCSocialPlatform.myUserInfo.userId);
		}
		
		public static string[] GenerateLCSecurityKey(string userID)
		{
			string[] lastOTP_ranR_otp = new string[3];

			// 取週期
			double timestamp = LCTimeHelper.currentTimestamp;
			// The period advances once every 10 seconds and wraps after 3779 steps.
			int period = (int)(timestamp/10d%3779);			
			
			// 取亂數
			byte[] randomBytes = new byte[4];
			RandomNumberGenerator.Create().GetBytes(randomBytes);
			// The uint modulo 99999 gives 0 to 99998, so ranR is 1 to 99999; a raw value of 0
			// yields "1".
			string ranR = (1 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 99999u)).ToString();
			
			// 取時長對應otp
			string otp = otps[period];
			
			// 數位簽章
			string stringForSHA = otp + ranR + hiK + userID;

			SHA1 sha1 = SHA1.Create();
			ASCIIEncoding encoding = new ASCIIEncoding();
			byte [] stream = null;
			StringBuilder sb = new StringBuilder();
			stream = sha1.ComputeHash (encoding.GetBytes(stringForSHA));
			// Each hash byte becomes two hex digits, so the 20-byte SHA-1 digest yields 40
			// characters.
			for (int i = 0; i < stream.Length; i++) sb.AppendFormat("{0:x2}", stream[i]);
			string lastOTP = sb.ToString();
			
			// Result layout is the hash, then ranR, then the timestamp used for the period.
			lastOTP_ranR_otp[0] = lastOTP;
			lastOTP_ranR_otp[1] = ranR;
			lastOTP_ranR_otp[2] = timestamp.ToString();
			
			return lastOTP_ranR_otp;
		}
	}
}
