/*
 * Encrypts and decrypts text with AES in two formats. Encrypt derives a 128-bit key from the
 * built-in password and salt, writes a 4-byte IV length, the random IV and the UTF-16 ciphertext
 * to EncryptFile.txt in isolated storage, then reads the whole file back and returns it as Base64.
 * Decrypt expects a stream with that same byte layout, already decoded from Base64. EncryptWeb and
 * DecryptWeb take password and salt from the caller, derive both key and IV from them with 10000
 * iterations, and exchange UTF-8 text as Base64 with no IV stored.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.IO.IsolatedStorage;

namespace SyteNia
{
    public class ULAes
    {
        private const string PasswordSalt = "PasswordSalt";//密钥
        private const string password = "pwdValue";//秘密密码

        #region 加密信息
        static public string Encrypt(string InputSource)
        {
            IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream myFileStreamIn;


            string result = null;

            //创建或打开文件
            if (!userStore.FileExists("EncryptFile.txt"))
            {

                myFileStreamIn = userStore.CreateFile("EncryptFile.txt");
                myFileStreamIn.Close();
            }
            else
            {
                // The file is recreated so it starts empty; OpenOrCreate below does not truncate,
                // so a shorter ciphertext would otherwise leave old bytes at the end.
                userStore.DeleteFile("EncryptFile.txt");
                myFileStreamIn = userStore.CreateFile("EncryptFile.txt");
                myFileStreamIn.Close();

            }



            try
            {
                using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream storageFileStream =
                               storage.OpenFile("EncryptFile.txt", FileMode.OpenOrCreate))
                    {
                        using (var algorithm = new AesManaged())
                        {
                            var deriveBytes = new Rfc2898DeriveBytes(password,
                                                                     System.Text.Encoding.UTF8.GetBytes(PasswordSalt));
                            // No iteration count is given, so the library default applies; Decrypt
                            // derives the same 16 bytes, a 128-bit key, the same way.
                            algorithm.Key = deriveBytes.GetBytes(16);

                            // Each AesManaged gets a random IV, so it is stored ahead of the
                            // ciphertext. Input "ab" is 4 UTF-16 bytes, padded to one 16-byte
                            // block, giving 4 + 16 + 16 = 36 bytes in the file and 48 Base64
                            // characters.
                            storageFileStream.Write(BitConverter.GetBytes(algorithm.IV.Length), 0, 4);
                            storageFileStream.Write(algorithm.IV, 0, algorithm.IV.Length);

                            using (var cryptoStream = new CryptoStream(
                                storageFileStream,
                                algorithm.CreateEncryptor(),
                                CryptoStreamMode.Write))
                            {
                                byte[] buffer =
                                    System.Text.Encoding.Unicode.GetBytes(InputSource);
                                cryptoStream.Write(buffer, 0, buffer.Length);
                                cryptoStream.FlushFinalBlock();
                            }
                        }

                        storageFileStream.Close();
                    }
                }


                //读出来

                using (IsolatedStorageFileStream readFs = userStore.OpenFile("EncryptFile.txt", FileMode.Open))
                {
                    try
                    {
                        // The file holds binary IV and ciphertext, so it is given back as Base64.
                        BinaryReader readInfo = new BinaryReader(readFs);

                        // The whole file, prefix and IV included, is returned; result stays null
                        // if an isolated storage error is caught.
                        result = Convert.ToBase64String(readInfo.ReadBytes((int)readFs.Length));

                        readInfo.Close();
                    }
                    catch (IsolatedStorageException)
                    {
                    }

                    readFs.Close();


                }
            }

            catch (IsolatedStorageException)
            {
            }

            return result;




        }
        #endregion





        #region 解密信息
        static public string Decrypt(Stream stream)
        {

            string result = null;

            using (var algorithm = new AesManaged())
            {
                var deriveBytes = new Rfc2898DeriveBytes(password,
                                                         System.Text.Encoding.UTF8.GetBytes(PasswordSalt));

                // Set the algorithm params
                algorithm.Key = deriveBytes.GetBytes(16);
                // Leaves the stream at the first ciphertext byte; format errors thrown by
                // ReadByteArray are outside the try below and reach the caller.
                algorithm.IV = ReadByteArray(stream);

                CryptoStream cs = new CryptoStream(stream, algorithm.CreateDecryptor(), CryptoStreamMode.Read);

                StreamReader sr = new StreamReader(cs, System.Text.Encoding.Unicode);
                try
                {

                    // Decoded as UTF-16 to match Encrypt; a wrong key or damaged data fails here
                    // and yields null, while on success disposing the reader also disposes the
                    // crypto stream and with it the caller's stream.
                    result = sr.ReadToEnd();

                    sr.Dispose();
                    cs.Dispose();

                    return result;

                }
                catch (Exception) { return null; }
            }



        }


       

        private static byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            // The length prefix is read in machine byte order, as BitConverter wrote it; a value
            // of 16 reads a 16-byte IV. Each Read must return every requested byte in one call, or
            // the method throws.
            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }
            return buffer;
        }

        #endregion





        public static string DecryptWeb(string dataToDecrypt, string password, string salt)
        {
            AesManaged aes = null;
            MemoryStream memoryStream = null;
            try
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, System.Text.Encoding.UTF8.GetBytes(salt), 10000);
                //Create AES algorithm with 256 bit key and 128-bit block size
                aes = new AesManaged();
                // AesManaged defaults to a 256-bit key and 128-bit block, so the first 32 derived
                // bytes become the key and the next 16 the IV, in the same order EncryptWeb uses.
                aes.Key = key.GetBytes(aes.KeySize / 8);
                aes.IV = key.GetBytes(aes.BlockSize / 8);


                //Decrypt
                memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write);
                byte[] dataToDecryptBytes = Convert.FromBase64String(dataToDecrypt);
                cryptoStream.Write(dataToDecryptBytes, 0, dataToDecryptBytes.Length);
                // Invalid Base64 throws above, and a wrong password or salt can fail at this
                // flush; either error propagates after finally disposes the stream and clears the
                // key.
                cryptoStream.FlushFinalBlock();


                byte[] plainBytes = memoryStream.ToArray();
                if (cryptoStream != null)
                {
                    cryptoStream.Dispose();
                }
                return System.Text.Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
            }

            finally
            {
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
                if (aes != null)
                {
                    aes.Clear();

                }

            }
        }

        public static string EncryptWeb(string dataToEncrypt, string password, string salt)
        {
            AesManaged aes = null;
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            try
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, System.Text.Encoding.UTF8.GetBytes(salt), 10000);
                //Create AES algorithm with 256 bit key and 128-bit block size
                aes = new AesManaged();
                aes.Key = key.GetBytes(aes.KeySize / 8);
                // Since the IV comes from password and salt, equal text, password and salt always
                // give equal Base64 output, and DecryptWeb can rebuild the IV without it being
                // stored.
                aes.IV = key.GetBytes(aes.BlockSize / 8);



                memoryStream = new MemoryStream();
                //Encrypt
                cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(dataToEncrypt);
                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                cryptoStream.FlushFinalBlock();



                // Read after FlushFinalBlock so the padded last block is included, before finally
                // closes the streams.
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            finally
            {
                if (cryptoStream != null)
                {
                    cryptoStream.Close();
                }
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
                if (aes != null)
                {
                    aes.Clear();

                }



            }
        }


    }
}
