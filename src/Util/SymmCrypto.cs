using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace RaltaLia.Util {
    #region Class SymmCrypto
    /// <summary>
    /// Wraps a .NET symmetric algorithm with string keys and vectors and Base64 ciphertext.
    /// Instances built without a key return empty strings from Encrypt and Decrypt until the public
    /// Key field is set.
    /// </summary>
    internal class SymmCrypto {
        
        // Object reference to the selected service provider
        private SymmetricAlgorithm mobjCryptoService;
        public string Key;
        public string Vector;
        
        //--------------------------
        // Default constructor, uses the Rijndael service provider...
        public SymmCrypto() {
            //Create an instance of the RijndaelManaged class
            mobjCryptoService = new RijndaelManaged();
        }

        //--------------------------
        // Constructor with a Key/Vector, uses the Rijndael service provider...
        public SymmCrypto(string TheKey, string TheVector) {
            //Create an instance of the RijndaelManaged class
            mobjCryptoService = new RijndaelManaged();
            Key = TheKey;
            Vector = TheVector;
        }

        //--------------------------
        // Constructor to use when you wish to specify a service provider defined 
        //  within the enumeration...
        public SymmCrypto(SymmProvEnum NetSelected) {
            // All four members are covered. A value cast from outside the enumeration leaves the
            // provider null, and later key setup throws.
            switch (NetSelected) {
                case SymmProvEnum.DES:
                    mobjCryptoService = new DESCryptoServiceProvider();
                    break;
                case SymmProvEnum.RC2:
                    mobjCryptoService = new RC2CryptoServiceProvider();
                    break;
                case SymmProvEnum.Rijndael:
                    mobjCryptoService = new RijndaelManaged();
                    break;
                case SymmProvEnum.TripleDES:
                    mobjCryptoService = new TripleDESCryptoServiceProvider();
                    break;
            }
        }

        //--------------------------
        // Constructor to use when you wish to specify a service provider defined 
        //  within the enumeration...
        public SymmCrypto(SymmProvEnum NetSelected, string TheKey, string TheVector) {
            switch (NetSelected) {
                case SymmProvEnum.DES:
                    mobjCryptoService = new DESCryptoServiceProvider();
                    break;
                case SymmProvEnum.RC2:
                    mobjCryptoService = new RC2CryptoServiceProvider();
                    break;
                case SymmProvEnum.Rijndael:
                    mobjCryptoService = new RijndaelManaged();
                    break;
                case SymmProvEnum.TripleDES:
                    mobjCryptoService = new TripleDESCryptoServiceProvider();
                    break;
            }
            Key = TheKey;
            Vector = TheVector;
        }

    
        //--------------------------
        // Constructor to use when you wish to specify a service provider that exists
        // outside the enumeration...
        public SymmCrypto(SymmetricAlgorithm ServiceProvider) {
            // The given provider is used as is, with its own key sizes and IV length; Key and
            // Vector still have to be set.
            mobjCryptoService = ServiceProvider;
        }

        //--------------------------
        // This method will check the Legal Key size against the key provided and 
        // return a Byte array formatted accordingly, padding out unused key bits 
        // with blanks...
        private byte[] GetLegalKey(string Key) {
            // Grows the size from MinSize by SkipSize until it covers the key bits or reaches
            // MaxSize, then pads with spaces or truncates. For Rijndael, 128 to 256 in steps of
            // 64, a 20-character key is 160 bits, rounds to 192 and is padded to 24 characters; a
            // 40-character key is cut to 32. With SkipSize 0 the minimum is used. Only the first
            // size range is considered.
            if (mobjCryptoService.LegalKeySizes.Length > 0) {
                int lessSize = 0, moreSize = mobjCryptoService.LegalKeySizes[0].MinSize;
                while (Key.Length * 8 > moreSize && mobjCryptoService.LegalKeySizes[0].SkipSize > 0 && moreSize < mobjCryptoService.LegalKeySizes[0].MaxSize) {
                    moreSize += mobjCryptoService.LegalKeySizes[0].SkipSize;
                }
                if (Key.Length > moreSize / 8) {
                    return ASCIIEncoding.ASCII.GetBytes(Key.Substring(0, moreSize / 8));
                } else {
                    return ASCIIEncoding.ASCII.GetBytes(Key.PadRight(moreSize / 8, ' '));
                }
            } else {
                return ASCIIEncoding.ASCII.GetBytes(Key);
            }
        }

        //--------------------------
        // This method returns the first ivLength characters of the InitVector 
        // provided as a Byte array...
        private byte[] GetLegalIV(string Vector, int ivLength) {
            // Takes the first ivLength characters, so Vector must be at least that long or
            // Substring throws. Rijndael with its default 128-bit block needs 16, the DES family
            // 8.
            return ASCIIEncoding.ASCII.GetBytes(Vector.Substring(0, ivLength));
        }

        //--------------------------
        // Takes a string, converts it to a byte array of Legal key parameters and returns an
        // Base64 encoded string...
        public string Encrypt(string Source) {
            if (Source == null || Key == null || Source.Length == 0 || Key.Length == 0) {
                return "";
            }
            
            // convert source string to byte array
            byte[] buffer = ASCIIEncoding.ASCII.GetBytes(Source);
            //MemoryStream as destination...
            MemoryStream ms = new MemoryStream();

            //Create the Key and vector necessary for encryption..
            mobjCryptoService.Key = GetLegalKey(Key);
            // Key and IV are set again on every call, so changes to the Key or Vector fields apply
            // from the next call.
            mobjCryptoService.IV = GetLegalIV(Vector, mobjCryptoService.IV.Length);

            //create encryptor from the factory method
            ICryptoTransform ic = mobjCryptoService.CreateEncryptor();

            //CryptoStream where the operations take place...
            CryptoStream cs = new CryptoStream(ms, ic, CryptoStreamMode.Write);
            cs.Write(buffer, 0, buffer.Length);
            // Writes the last padded block; without it the final block is missing and the output
            // cannot be decrypted. GetBuffer below may be longer than the data, so only ms.Length
            // bytes are encoded.
            cs.FlushFinalBlock();

            //Return a Base64 string representation of the encrypted data.  This is what you would store in a database...
            return System.Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
        }

        //--------------------------
        // Takes a string, converts it to a byte array of Legal key parameters and returns an
        // Base64 encoded string...
        public static string Encrypt(string source, SymmProvEnum NetSelected, string TheKey, string TheVector) {
            SymmCrypto ssa = new SymmCrypto(NetSelected, TheKey, TheVector);
            return ssa.Encrypt(source);
        }


        /// <summary>
        /// Decrypt then create a hash of the results. Return as a Base64 String.
        /// <para>Hashes are normally only one way, once encryped the clear text is lost</para>
        /// </summary>
        /// <param name="Source"></param>
        /// <returns>md5 Base64 decrypted string</returns>
        public string DecryptToHashBase64(string Source) {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes the decrypted plain text, so different ciphertexts of the same text give the
            // same hash.
            return Convert.ToBase64String(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(this.Decrypt(Source))));
        }

        /// <summary>
        /// Decrypt then create a hash of the results. Return as an ASCII String.
        /// <para>Hashes are normally only one way, once encryped the clear text is lost</para>
        /// </summary>
        /// <param name="Source"></param>
        /// <returns>md5 ASCII decrypted string</returns>
        public string DecryptToHash(string Source) {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The MD5 bytes are decoded as ASCII, where bytes above 127 turn into '?', so this
            // string holds less than the Base64 form of all 16 bytes.
            return ASCIIEncoding.ASCII.GetString(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(this.Decrypt(Source))));
        }

        /// <summary>
        /// Hash string as md5 and return result as ASCII
        /// </summary>
        /// <param name="Source"></param>
        /// <returns>md5 hashed ASCII string</returns>
        public string Hash(string Source) {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Same lossy ASCII decoding of the hash bytes as DecryptToHash; HashBase64 keeps every
            // byte.
            return ASCIIEncoding.ASCII.GetString(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(Source)));
        }

        /// <summary>
        /// Hash string as md5 and return as Base64 string
        /// </summary>
        /// <param name="Source"></param>
        /// <returns>md5 Base64 string</returns>
        public string HashBase64(string Source) {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(Source))); 
        }

        

        //--------------------------
        // Note that you must supply the same key/IV combination that was used 
        // to encrypt the information. SymmProvEnum identifies what service
        // provider was used to encrypt the data...
        public string Decrypt(string Source) {
            // Null or empty source or key gives an empty string. Invalid Base64 throws
            // FormatException, and a wrong key or vector usually fails with a
            // CryptographicException while reading.
            if (Source == null || Key == null || Source.Length == 0 || Key.Length == 0) return "";
            //Transform the Base64 Source string into a byte array 
            //---------------------------------------------------------
            byte[] byIn = Convert.FromBase64String(Source);

            MemoryStream ms = new MemoryStream(byIn, 0, byIn.Length);

            //Create the Key and vector necessary for decryption..
            //---------------------------------------------------------
            mobjCryptoService.Key = GetLegalKey(Key);
            mobjCryptoService.IV = GetLegalIV(Vector, mobjCryptoService.IV.Length);

            //Create an ICryptoTransform that can be used to decrypt our data
            //---------------------------------------------------------
            ICryptoTransform ct = mobjCryptoService.CreateDecryptor();

            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
            // StreamReader decodes as UTF-8 by default, which reads ASCII plain text unchanged.
            StreamReader sr = new StreamReader(cs);


            //Return the Source string to the caller
            //---------------------------------------------------------
            return sr.ReadToEnd();
        }

        //--------------------------
        // Note that you must supply the same key/IV combination that was used 
        // to encrypt the information. SymmProvEnum identifies what service
        // provider was used to encrypt the data...
        public static string Decrypt(string source, SymmProvEnum NetSelected, string TheKey, string TheVector) {
            SymmCrypto ssa = new SymmCrypto(NetSelected, TheKey, TheVector);
            return ssa.Decrypt(source);
        }
        //--------------------------
        // Enumeration of the Service Providers that may be selected...
        public enum SymmProvEnum {
            Rijndael, RC2, TripleDES, DES
        }
    }
	#endregion
}
