/*
 * Encrypts strings and decrypts Base64 text with one AES-GCM key kept in the Android Keystore
 * under SecureStorage.Alias, and creates that key on first use if it is absent. The key is fetched
 * once into a static field when the class initializes, and both Encrypt and Decrypt use it.
 * Encrypt prepends a fresh random 12-byte IV to the ciphertext, and Decrypt splits that IV back
 * off before decrypting.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Security;
using Android.Security.Keystore;
using Javax.Crypto;
using Javax.Crypto.Spec;
using Java.Security;
using Java.Util;
using System.Text;
using System.Linq;

namespace MeltaRo
{
	static class AndroidKeyStore
	{
		const string androidKeyStore = "AndroidKeyStore";
		const string cipherTransformationSymmetric = "AES/GCM/NoPadding";
		const int initializationVectorLen = 12; // bytes

		/// <summary>
		/// As a static initializer, a Keystore failure here surfaces as a type-initialization
		/// exception on first use.
		/// </summary>
		static ISecretKey key = GetKey();

		static ISecretKey GetKey()
		{
			// Lookup for the existing key
			var keyStore = KeyStore.GetInstance(androidKeyStore);
			keyStore.Load(null);

			var secretKey = keyStore.GetKey(SecureStorage.Alias, null);

			if (secretKey != null)
				return secretKey.JavaCast<ISecretKey>();

			// Key is not present yet, let's generate a new key

			var keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, androidKeyStore);
			var builder = new KeyGenParameterSpec.Builder(SecureStorage.Alias, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
				.SetBlockModes(KeyProperties.BlockModeGcm)
				.SetEncryptionPaddings(KeyProperties.EncryptionPaddingNone)
				.SetRandomizedEncryptionRequired(false);

			keyGenerator.Init(builder.Build());

			return keyGenerator.GenerateKey();
		}

		internal static byte[] Encrypt(string data)
		{
			// Generate a random initialization vector (IV)

			var iv = new byte[initializationVectorLen];
			new SecureRandom().NextBytes(iv);

			var clearData = Encoding.UTF8.GetBytes(data);

			var cipher = Cipher.GetInstance(cipherTransformationSymmetric);
			cipher.Init(CipherMode.EncryptMode, key, new GCMParameterSpec(128, iv));

			var encryptedData = cipher.DoFinal(clearData);

			// The layout is the IV followed by the ciphertext with its tag: a 5-byte UTF-8 string
			// yields 12 + 5 + 16 = 33 bytes.
			var result = new byte[iv.Length + encryptedData.Length];
			System.Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
			System.Buffer.BlockCopy(encryptedData, 0, result, iv.Length, encryptedData.Length);

			return result;
		}

		internal static byte[] Decrypt(string base64)
		{
			var encryptedData = Convert.FromBase64String(base64);

			// If less than 12 bytes are found, we know the value is not encrypted
			if (encryptedData.Length < initializationVectorLen)
				return null;

			var iv = new byte[initializationVectorLen];
			System.Buffer.BlockCopy(encryptedData, 0, iv, 0, initializationVectorLen);

			var cipher = Cipher.GetInstance(cipherTransformationSymmetric);
			cipher.Init(CipherMode.DecryptMode, key, new GCMParameterSpec(128, iv));

			// GCM checks the tag here, so altered data makes DoFinal throw instead of returning
			// bytes.
			return cipher.DoFinal(encryptedData, initializationVectorLen, encryptedData.Length - initializationVectorLen);
		}
	}
}
