using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ElroRix
{
    internal class CSEncryptDecrypt
    {
        /// <summary>
        /// Only static members are used, and the private constructor stops instances from being
        /// created.
        /// </summary>
        private CSEncryptDecrypt() { }

            //================================= declare external functions here ========================================
        [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory")]
        public static extern bool ZeroMemory(IntPtr Destination, int Length);
       
        /// <summary>
        /// Returns a new random 8-byte DES key as an 8-character string.
        /// </summary>
        public static string GenerateKey()
        {
            DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)DESCryptoServiceProvider.Create();
            // Any key byte above 127 decodes to '?' in ASCII, so encoding this string back to
            // bytes can give a different key.
            return ASCIIEncoding.ASCII.GetString(desCrypto.Key);
        }


        /// <summary>
        /// Encrypts a whole file with DES, using the default CBC mode and PKCS7 padding.
        /// </summary>
        private static void EncryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read );
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // sKey must encode to exactly 8 ASCII bytes, because DES needs an 8-byte key and IV.
            // Any other length makes the setter throw. The same bytes serve as both key and IV, so
            // DecryptFile must be given the same string.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);
            // The input is read into one buffer the size of the file, so memory use grows with the
            // file.
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            // Closing the CryptoStream first writes the padded final block into fsEncrypted and
            // closes it. The later Close on fsEncrypted is then a second close, which is allowed.
            cryptostream.Close();
            fsInput.Close();
            fsEncrypted.Close(); 
        }


        /// <summary>
        /// Reverses EncryptFile, provided the same 8-character key is used.
        /// </summary>
        private static void DecryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            //A 64 bit key and IV is required for this provider.
            //Set secret key For DES algorithm.
            DES.Padding = System.Security.Cryptography.PaddingMode.None;
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            //Set initialization vector.
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            // The last padding setting wins. PKCS7 matches the default EncryptFile uses; a
            // different mode would leave padding bytes in the output or throw on the last block.
            DES.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            //Create a file stream To read the encrypted file back.
            FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            //Create a DES decryptor from the DES instance.
            ICryptoTransform desdecrypt = DES.CreateDecryptor();
            //Create crypto stream set To read And do a DES decryption transform on incoming bytes.
            CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
            //Write the contents of the decrypted file.
            StreamWriter fsDecrypted = new StreamWriter(sOutputFilename);

            // The decrypted bytes are read as text (UTF-8 unless a byte order mark says otherwise)
            // and written back as UTF-8. The output therefore matches the original bytes only when
            // the input was such text.
            fsDecrypted.Write(new StreamReader(cryptostreamDecr).ReadToEnd());
            fsDecrypted.Flush();
            fsDecrypted.Close();
            cryptostreamDecr.Close();
        }

        /// <summary>
        /// Encrypts a string with a fixed 8-character key and returns the ciphertext as Base64
        /// through sOutputString. DecryptString uses the same key, mode and padding.
        /// </summary>
        public static void EncryptString(string sInputString, ref string sOutputString)
        {
            string key = "CHANGEME";

            // Create Byte array of the string
            UnicodeEncoding textConverter = new UnicodeEncoding();
            // UnicodeEncoding is UTF-16, two bytes per character. "abc" gives 6 bytes.
            byte[] arrayInput = new byte[textConverter.GetByteCount(sInputString)];
            arrayInput = textConverter.GetBytes(sInputString);

            // Create a MemoryStream that is the length of the array
            MemoryStream memStreamEncryptedData = new MemoryStream(arrayInput.Length);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            //A 64 bit key and IV is required for this provider.
            //Set secret key For DES algorithm.
            DES.Mode = CipherMode.CBC;
            // The key string is 8 ASCII characters, giving the 8 bytes DES requires, and it is
            // reused as the IV.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(key);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(key);
            // Zeros padding fills the last block up to 8 bytes. The 6 bytes of "abc" become 8, and
            // 8 bytes become 12 Base64 characters.
            DES.Padding = System.Security.Cryptography.PaddingMode.Zeros;



            //Create a DES encryptor from the DES instance.
            ICryptoTransform desencrypt = DES.CreateEncryptor();

            //Position this at the beginning of the stream
            memStreamEncryptedData.Position = 0;

            //Create crypto stream set to read and do a DES encryption transform on incoming bytes.
            CryptoStream cryptostream = new CryptoStream(memStreamEncryptedData, desencrypt, CryptoStreamMode.Write);

            //Position this to the begnning of the stream
            memStreamEncryptedData.Position = 0;

            //Write Input file bytes into to the Memory stream
            cryptostream.Write(arrayInput, 0, arrayInput.Length);
            // Without FlushFinalBlock, the last partial block stays buffered inside the
            // CryptoStream and never reaches the MemoryStream.
            cryptostream.FlushFinalBlock();

            //Position this to the begnning of the stream
            memStreamEncryptedData.Position = 0;

            //The code snippet given below builds a Data array from the memory 
            byte[] arrayOutput = memStreamEncryptedData.ToArray();

            //Convert the output into a string
            sOutputString = Convert.ToBase64String(arrayOutput);
        }

        /// <summary>
        /// Reverses EncryptString. On any error a message box is shown and sOutputString keeps the
        /// value the caller passed in.
        /// </summary>
        public static void DecryptString(string sInputString, ref string sOutputString)
        {
            try
            {
                string key = "CHANGEME";

                UnicodeEncoding textConverter = new UnicodeEncoding();

                //array of Bytes created for decryption
                byte[] arrayInput = Convert.FromBase64String(sInputString);

                //create a memory steam that receives the decrypted data
                MemoryStream memStreamDecryptedData = new MemoryStream();

                //reset the position to 0
                memStreamDecryptedData.Position = 0;

                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                DES.Mode = CipherMode.CBC;
                // Zeros padding is not removed on decryption, which is why trailing '\0'
                // characters are trimmed below. A string that really ended in '\0' loses those
                // characters too.
                DES.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                //Set secret key For DES algorithm.
                DES.Key = ASCIIEncoding.ASCII.GetBytes(key);
                //Set initialization vector.
                DES.IV = ASCIIEncoding.ASCII.GetBytes(key);

                //Create a DES decryptor from the DES instance.
                ICryptoTransform desdecrypt = DES.CreateDecryptor();

                //Create crypto stream set To read And do a DES decryption transform on incoming bytes.
                CryptoStream cryptostreamDecr = new CryptoStream(memStreamDecryptedData, desdecrypt, CryptoStreamMode.Write);

                //write the original byte array to the crypto stream that will produce a decrypted byte array
                cryptostreamDecr.Write(arrayInput ,0, arrayInput.Length);
                // Ciphertext whose length is not a multiple of 8 bytes throws here. Bad Base64 has
                // already thrown FormatException at FromBase64String.
                cryptostreamDecr.FlushFinalBlock();

                //Close the memory streams
                memStreamDecryptedData.Close();

                // The zero padding of the last block is not part of the text.
                sOutputString = textConverter.GetString(memStreamDecryptedData.ToArray()).TrimEnd('\0');

            }
            catch (Exception excep)
            {
                // Errors are reported to the user and not rethrown, so callers cannot tell failure
                // from success except by an unchanged output string.
                MessageBox.Show(excep.Message, "Test Button", MessageBoxButtons.OK);
            }
        }
    }
}
