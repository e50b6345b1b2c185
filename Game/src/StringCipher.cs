/*
 * Provides string helpers: AES encryption and decryption with a Base64 text form, a random code
 * generator, and a hex MD5 digest of a score. Encrypt and Decrypt derive key and IV the same way
 * from the same password. Text from one therefore round-trips through the other only while
 * EncryptionKey and the derivation stay identical in both.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System;
using UnityEngine;

public static class StringCipher {
  private static string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

  private static string alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";

  /// <summary>
  /// Code length for GenerateOTP. Since characters may not repeat, it must stay at or below the 62
  /// alphabet characters or the loop never ends.
  /// </summary>
  private static int length = 6;

  private static string privateKey = "PRIVATE_KEY_PLACEHOLDER";

  private static RandomNumberGenerator otpRandom = RandomNumberGenerator.Create();

  public static string Encrypt(string clearText) {
    byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
    using(Aes encryptor = Aes.Create()) {
      Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
      // Key and then IV are read in sequence from one derivation stream. Decrypt reads them in the
      // same order, and swapping the order on either side gives a different key.
      encryptor.Key = pdb.GetBytes(32);
      encryptor.IV = pdb.GetBytes(16);
      using(MemoryStream ms = new MemoryStream()) {
        using(CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write)) {
          cs.Write(clearBytes, 0, clearBytes.Length);
          cs.Close();
        }
        clearText = Convert.ToBase64String(ms.ToArray());
      }
    }
    return clearText;
  }
  public static string Decrypt(string cipherText) {
    // Restores '+' characters that became spaces, for example after URL query decoding, before
    // Base64 parsing.
    cipherText = cipherText.Replace(" ", "+");
    byte[] cipherBytes = Convert.FromBase64String(cipherText);
    using(Aes encryptor = Aes.Create()) {
      Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
      encryptor.Key = pdb.GetBytes(32);
      encryptor.IV = pdb.GetBytes(16);
      using(MemoryStream ms = new MemoryStream()) {
        using(CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write)) {
          cs.Write(cipherBytes, 0, cipherBytes.Length);
          cs.Close();
        }
        cipherText = Encoding.Unicode.GetString(ms.ToArray());
      }
    }
    return cipherText;
  }
  public static string GenerateOTP() {
    string password = string.Empty;
    byte[] randomBytes = new byte[4];
    for(int i = 0; i < length; i++) {
      string temp = string.Empty;
      do {
        otpRandom.GetBytes(randomBytes);
        // Maps four random bytes onto an alphabet index: a value of 100 gives 100 % 62 = 38, the
        // letter 'm'. The do-while redraws whenever that character is already in the code.
        int rnd = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)alphabets.Length);
        temp = alphabets.ToCharArray()[rnd].ToString();
      } while(password.IndexOf(temp) != -1);
      password += temp;
    }
    return password;
  }

  public static string GetMd5Hash(int score) {
    System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
    // Convert the input string to a byte array and compute the hash.
    byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(privateKey + score));

    // Create a new Stringbuilder to collect the bytes 
    // and create a string.
    System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();


    // Loop through each byte of the hashed data 
    // and format each one as a hexadecimal string.
    for(int i = 0; i < data.Length; i++) {
      sBuilder.Append(data[i].ToString("x2"));
    }

    // Return the hexadecimal string.
    return sBuilder.ToString();
  }
}
