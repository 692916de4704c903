/*
 * Encrypts and decrypts files and hex strings with AES in CBC mode. Every method uses the same
 * static key and IV, so output from the encrypt path can be read back by the decrypt paths. The
 * file methods stream the whole input through a CryptoStream, log any exception and return false
 * instead of throwing. The decryption overload that takes a file name picks a folder under the
 * user's temp path and forwards to the path-based overload. DecryptHexString first turns hex text
 * into bytes with ConvertHexStringToByteArray, and its exceptions propagate to the caller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace prepDATA20.Module
{
    internal class CryptoHandler
    {
        static byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_"); //Encoding:ASCII 16bytes
        static byte[] iv = new byte[16]; //no value



        public bool CreateEncryptedFile(in string inFilePath, in string outFilePath)
        {
            try
            {
                AesManaged aes = new AesManaged
                {
                    KeySize = 128,
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.Zeros
                };

                using (FileStream inStream = new FileStream(inFilePath, FileMode.Open))
                {
                    using (FileStream outStream = new FileStream(outFilePath, FileMode.Create))
                    {
                        using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
                        {
                            // The nested usings dispose the CryptoStream before the output file,
                            // so the final padded block is flushed into the file before it closes.
                            using (CryptoStream csEncrypt = new CryptoStream(outStream, encryptor, CryptoStreamMode.Write))
                            {
                                // The buffer is sized to the whole input, so one read usually
                                // covers the file. An empty file gives a zero-length buffer, and
                                // the loop ends at once.
                                byte[] buffer = new byte[inStream.Length];
                                int read;
                                while ((read = inStream.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    csEncrypt.Write(buffer, 0, read);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while encrypting the file.");
                return false;
            }

            return true;
        }

        public bool CreateDecryptedFile(in string sourceFilePath, in string destinationFileName,
            out string destinationFilePath)
        {
            // Output goes to a subfolder of the temp path named after the entry assembly, and the
            // folder is created on first use.
            string assemblyName = Assembly.GetEntryAssembly().GetName().Name;
            string tmpFolder = Path.Combine(Path.GetTempPath(), assemblyName);

            if (!Directory.Exists(tmpFolder))
            {
                Directory.CreateDirectory(tmpFolder);
            }

            // The out path is set before decrypting, so the caller receives it even when
            // decryption fails and false is returned.
            destinationFilePath = Path.Combine(tmpFolder, destinationFileName);

            return CreateDecryptedFile(in sourceFilePath, in destinationFilePath);
        }

        public bool CreateDecryptedFile(in string sourceFilePath, in string destinationFilePath)
        {
            try
            {
                AesManaged aes = new AesManaged
                {
                    KeySize = 128,
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.Zeros
                };

                using (FileStream inStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream outStream = new FileStream(destinationFilePath, FileMode.Create))
                    {
                        using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
                        {
                            using (CryptoStream csDecrypt = new CryptoStream(inStream, decryptor, CryptoStreamMode.Read))
                            {
                                // The buffer is sized from the encrypted file's length, and the
                                // decrypted output is never longer than that.
                                byte[] buffer = new byte[inStream.Length];
                                int read;
                                while ((read = csDecrypt.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    outStream.Write(buffer, 0, read);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while decrypting the file.");
                return false;
            }

            return true;
        }
        
        public string DecryptHexString(string hexString)
        {
            byte[] cipherTextBytes = ConvertHexStringToByteArray(hexString);

            using (Aes aesAlg = Aes.Create())
            {
                // Specify the decryption key and IV
                aesAlg.Key = key;
                aesAlg.IV = iv;

                // Set the mode and padding for decryption
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.Zeros;

                // Create a memory stream with the encrypted data
                using (MemoryStream msDecrypt = new MemoryStream(cipherTextBytes))
                {
                    // Create a decryptor for the AES algorithm
                    using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV))
                    {
                        // Create a cryptographic stream with the memory stream and decryptor
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            // Create a byte array to hold the decrypted data
                            byte[] decryptedBytes = new byte[cipherTextBytes.Length];

                            // Read the decrypted data from the cryptographic stream
                            int decryptedByteCount = csDecrypt.Read(decryptedBytes, 0, decryptedBytes.Length);

                            // Convert the decrypted bytes to string
                            string decryptedString = Encoding.UTF8.GetString(decryptedBytes, 0, decryptedByteCount).TrimEnd('\0');

                            return decryptedString;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns each pair of hex digits into one byte; for example, "0AFF" becomes {10, 255}. An
        /// odd length makes the last Substring run past the end and throw. Non-hex characters make
        /// Convert.ToByte throw. Neither exception is caught here.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hex)
        {
            // Create byte array
            byte[] cipherTextBytes = new byte[hex.Length / 2];
            
            for (int i = 0; i < hex.Length; i += 2)
            {
                cipherTextBytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            
            return cipherTextBytes;
        }
    }
}
