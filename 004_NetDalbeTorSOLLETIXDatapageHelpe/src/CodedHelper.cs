/*
 * Encodes dates and strings into padded capital-letter text and back, and wraps DES encryption and
 * raw file input and output for that text. A private table (Coded and DecodedInter) maps digits
 * and hex letters to other capitals. Coded(DateTime) hides each encoded date digit behind a
 * six-character block of encoded random digits, which gives 56 characters per date, and
 * GetDateTime reads those digits back from fixed positions. Decoded expects two such blocks back
 * to back, the first holding the start date and the second the end date. Encrypt and Decrypt use
 * one DES key as both key and IV, and the padding methods share one static Random.
 */
using System;
using System.Linq;
using System.Text;


namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class CodedHelper
    {
        /// <summary>
        /// Key used by the one-argument Encrypt and Decrypt overloads; DES needs it to give exactly
        /// eight ASCII bytes.
        /// </summary>
        private static string sKeyDefault = "CHANGEME";
        /// <summary>
        /// One generator shared by Coded(DateTime) and CodedOuter, so the padding differs on every
        /// call even for the same input.
        /// </summary>
        private static System.Random ro = new System.Random();

        /// <summary>
        /// 编码处理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private  static string Coded(string str)
        {
            // Maps each character through a fixed table: digits 0-9 and hex letters A-F in either
            // case become capitals, and every other character is copied unchanged, so the output
            // is as long as the input. The checks run one after another on the same slot, but no
            // letter they produce is tested by a later check, so each character is replaced at
            // most once. Example: "07" gives "SH".
            string strCode = "";
            char[] p1 = str.ToCharArray();
            int i = 0;
            int count = str.Length;
            
            for( i = 0; i<count; i++)
            {
                if (p1[i] == '0')
                    p1[i] = 'S';

                if (p1[i] == '1')
                    p1[i] = 'W';

                if (p1[i] == '2')
                    p1[i] = 'Q';

                if (p1[i] == '3')
                    p1[i] = 'X';

                if (p1[i] == '4')
                    p1[i] = 'P';

                if (p1[i] == '5')
                    p1[i] = 'X';

                if (p1[i] == '6')
                    p1[i] = 'V';

                if (p1[i] == '7')
                    p1[i] = 'H';

                if (p1[i] == '8')
                    p1[i] = 'I';

                if (p1[i] == '9')
                    p1[i] = 'Z';

                // Upper and lower case hex letters map to the same capital, so case is lost and
                // DecodedInter gives back upper case only.
                if (p1[i] == 'A' || p1[i] == 'a')
                    p1[i] = 'T';

                if (p1[i] == 'B' || p1[i] == 'b')
                    p1[i] = 'Y';

                if (p1[i] == 'C' || p1[i] == 'c')
                    p1[i] = 'G';

                if (p1[i] == 'D' || p1[i] == 'd')
                    p1[i] = 'K';

                if (p1[i] == 'E' || p1[i] == 'e')
                    p1[i] = 'L';

                if (p1[i] == 'F' || p1[i] == 'f')
                    p1[i] = 'N';

                strCode += p1[i].ToString();
            }

            return strCode;

        }

        /// <summary>
        /// 解码处理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string DecodedInter(string str)
        {
            // Reverses Coded's table character by character: the ten digit codes and six letter
            // codes turn back into digits and A-F, and any other character is copied. Example:
            // "SZ" gives "09". A letter that is one of the codes, such as 'S' or 'T', is converted
            // even if Coded did not produce it.
            string strCode = "";
            char[] p1 = str.ToCharArray();
            int i = 0;
            int count = str.Length;

            for (i = 0; i < count; i++)
            {
                if (p1[i] == 'S')
                    p1[i] = '0';

                if (p1[i] == 'W')
                    p1[i] = '1';

                if (p1[i] == 'Q')
                    p1[i] = '2';

                if (p1[i] == 'X')
                    p1[i] = '3';

                if (p1[i] == 'P')
                    p1[i] = '4';

                if (p1[i] == 'X')
                    p1[i] = '5';

                if (p1[i] == 'V')
                    p1[i] = '6';

                if (p1[i] == 'H')
                    p1[i] = '7';

                if (p1[i] == 'I')
                    p1[i] = '8';

                if (p1[i] == 'Z')
                    p1[i] = '9';

                if (p1[i] == 'T')
                    p1[i] = 'A';

                if (p1[i] == 'Y')
                    p1[i] = 'B';

                if (p1[i] == 'G')
                    p1[i] = 'C';

                if (p1[i] == 'K')
                    p1[i] = 'D';

                if (p1[i] == 'L')
                    p1[i] = 'E';

                if (p1[i] == 'N')
                    p1[i] = 'F';

                strCode += p1[i].ToString();
            }

            return strCode;
        }
        
		/// <summary>
        /// 将日期信息进行编码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string Coded(DateTime dt)
        {
            // Builds a 56-character string: eight blocks of six encoded random digits, each
            // followed by one encoded date digit, in the order four year digits, two month digits,
            // two day digits. The date digits land at indexes 6, 13, 20 and 27 (year), 34 and 41
            // (month), and 48 and 55 (day), the positions GetDateTime reads back.
            int year =dt.Year;
            int month=dt.Month;
            int day=dt.Day;
            

            // The upper bound of Next is exclusive, so each value has exactly six digits and each
            // encoded block is six characters long; the fixed positions of the date digits depend
            // on this.
            int num = ro.Next(100000, 999999);
            int num2 = ro.Next(200000, 999999);
            int num3=ro.Next(200000, 999999);
            int num4=ro.Next(200000, 999999);
            int num5=ro.Next(200000, 999999);
            int num6=ro.Next(200000, 999999);
            int num7=ro.Next(200000, 999999);
            int num8=ro.Next(200000, 999999);
            int num9=ro.Next(200000, 999999);


            // Padding blocks go through the same table as the date digits, so padding and data use
            // the same alphabet.
            string s1 = Coded(num.ToString());
            string s1_1 = Coded(num2.ToString());
            string s2 = Coded(num3.ToString());
            string s3 = Coded(num4.ToString());
            string s4 = Coded(num5.ToString());

            string s4_4 = Coded(num6.ToString());
            string s5 = Coded(num7.ToString());

            string s7 = Coded(num9.ToString());

          
            // Needs a four-digit year; for a year below 1000 the encoded string is shorter and
            // Substring(3,1) throws ArgumentOutOfRangeException.
            string str_year=Coded(year.ToString());
            string str_year_1=str_year.Substring(0,1);
            string str_year_2=str_year.Substring(1,1);
            string str_year_3=str_year.Substring(2,1);
            string str_year_4=str_year.Substring(3,1);

            // Month and day are padded to two digits so every date gives the same length; month 7
            // becomes "07", encoded as "SH".
            string str_month=month.ToString();
            if(str_month.Length==1)
            {
                str_month="0"+str_month;
            }
            string str_month_end=Coded(str_month);
            string str_month_1=str_month_end.Substring(0,1);
            string str_month_2=str_month_end.Substring(1,1);


            string str_day=day.ToString();
            if(str_day.Length==1)
            {
                str_day="0"+str_day;
            }
            string str_day_end=Coded(str_day);
            string str_day_1=str_day_end.Substring(0,1);
            string str_day_2=str_day_end.Substring(1,1);


            string str1 = s1+ str_year_1 
                + s1_1 + str_year_2 
                + s2 + str_year_3 
                + s3 + str_year_4 
                + s4 + str_month_1
                + s4_4 + str_month_2 
                + s5 + str_day_1 
                + s7 + str_day_2;

            return str1;
        }

        /// <summary>
        /// 外部编码添加 6位随机数 
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
		public static string CodedOuter(string str)
        {
            // Emits seven characters for each input character: six encoded random digits, then the
            // character passed through the table. For "AB" the result has 14 characters, with 'T'
            // at index 6 and 'Y' at index 13. An empty input gives an empty string.
            string str1 = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                str1 += Coded(ro.Next(200000, 999999).ToString()) + Coded(str.ToCharArray()[i].ToString());
            }
            return str1;
        }

        /// <summary>
        /// 解密日期信息
        /// </summary>
        /// <param name="str"></param>
        /// <param name="dt"></param>
        public static void Decoded(string str, out DateTime dtFrom, out DateTime dtTo)
        {
            // Reads two consecutive 56-character date blocks, the one at offset 0 into dtFrom and
            // the one at offset 56 into dtTo, so the input needs at least 112 characters.
            GetDateTime(str, out dtFrom,false);
            GetDateTime(str, out dtTo,true);
        }

        private static void GetMacString(string str, out string strMac)
        {
            // Collects twelve single characters at indexes 112, 118 and so on up to 178, just
            // after two date blocks, and decodes each one; the input must have at least 179
            // characters.
            strMac = string.Empty;
          

            for (int i = 0; i < 12; i++)
            {
                strMac += DecodedInter(str.ToCharArray()[112 + i * 6].ToString());
            }
        }

        private static void GetDateTime(string str, out DateTime dt, bool isFrom)
        {
            // Passing true for isFrom moves every index by 56 to the second block; Decoded passes
            // true when it fills dtTo.
            int off = 0;

            if (isFrom)
            {
                off = 56;
            }

            // Indexes 6, 13, 20 and 27 are the characters that follow the first four six-character
            // padding blocks laid out by Coded(DateTime).
            string strYear = str.Substring(6 + off, 1) + str.Substring(13 + off, 1) + str.Substring(20 + off, 1) + str.Substring(27 + off, 1);
            // int.Parse throws FormatException if a decoded position is not a digit, and the
            // DateTime constructor throws for an impossible month or day, so malformed input
            // raises an exception instead of giving a default date.
            int year = int.Parse(DecodedInter(strYear));


            string strMonth = str.Substring(34 + off, 1) + str.Substring(41 + off, 1);
            int month = int.Parse(DecodedInter(strMonth));

            string strDay = str.Substring(48 + off, 1) + str.Substring(55 + off, 1);
            int day = int.Parse(DecodedInter(strDay));

            dt = new DateTime(year, month, day);

        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="pToEncrypty"></param>
        /// <returns></returns>
        public static string Encrypt(string pToEncrypty)
        {
            return Encrypt(pToEncrypty, sKeyDefault);
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string Encrypt(string pToEncrypt, string sKey)
        {
            // Encrypts the UTF-8 bytes with DES, using the ASCII bytes of sKey as both key and IV,
            // so sKey must give exactly eight bytes or the assignment to Key throws. The
            // provider's default CBC mode and PKCS7 padding apply.
            using (System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider())
            {
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(pToEncrypt);

                des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);

                des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

                using (System.IO.MemoryStream ms1 = new System.IO.MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms1, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        // FlushFinalBlock writes the padded last block. ToArray is called after
                        // the streams are closed, which MemoryStream still allows.
                        cs.FlushFinalBlock();
                        cs.Close();
                    }

                    ms1.Close();

                    // Each '+' in the Base64 text becomes a space; Decrypt turns spaces back into
                    // '+' before decoding, so the two methods must change together.
                    return Convert.ToBase64String(ms1.ToArray()).Replace("+", " ");
                }
            }
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <returns></returns>
        public static string Decrypt(string pToDecrypt)
        {
            return Decrypt(pToDecrypt, sKeyDefault);
        }

        /// <summary>
        /// DES 解密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string Decrypt(string pToDecrypt, string sKey)
        {
            // Base64 decoding runs outside the try, so text that is not valid Base64 throws
            // FormatException to the caller instead of giving an empty result.
            byte[] inputByteArray = Convert.FromBase64String(pToDecrypt.Replace(" ", "+"));

            using (System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider())
            {
                des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);

                des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

                    cs.Write(inputByteArray, 0, inputByteArray.Length);

                    try
                    {
                        // A wrong key or damaged data usually fails here on the padding check, and
                        // the catch then returns an empty string. An empty result therefore means
                        // either an encrypted empty string or a failed decryption.
                        cs.FlushFinalBlock();

                        string retStr = System.Text.Encoding.UTF8.GetString(ms.ToArray());

                        cs.Close();

                        return retStr;
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                    finally
                    {
                        ms.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 获取密钥
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <returns></returns>
        public static string GetSKey(string ipAddr)
        {
            // Splits on '-' and joins parts 2, 5, 4 and 1 in that order, so at least six parts are
            // needed or indexing throws IndexOutOfRangeException; "a-b-c-d-e-f" gives "cfeb". With
            // two-character parts the result is eight characters, the key length Encrypt and
            // Decrypt need.
            string[] arrs=ipAddr.Split('-'); 

            return arrs[2] + arrs[5] + arrs[4] + arrs[1];
        }
        
        /// <summary>
        /// 写二进制文件
        /// </summary>
        /// <param name="str"></param>
        /// <param name="fileName"></param>
        public static void WriteBinaryFile(string str, string fileName)
        {
            // FileMode.Create replaces any existing file. BinaryWriter writes the characters as
            // UTF-8 with no length prefix, so ReadBinaryFile returns the same text only when every
            // character is below 128.
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            bw.Write(str.ToCharArray(), 0, str.Length);

            bw.Close();
            fs.Close();
        }

        /// <summary>
        /// 读二进制文件
        /// </summary>
        /// <param name="str"></param>
        /// <param name="fileName"></param>
        public static string ReadBinaryFile(string fileName)
        {
            // Reads the whole file into the buffer with one Read call and turns each byte into one
            // char, so a multi-byte UTF-8 sequence comes back as several characters.
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open);

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);

            byte[] buffer = new byte[bw.BaseStream.Length];

            bw.BaseStream.Read(buffer, 0, Convert.ToInt32(bw.BaseStream.Length));

            bw.Close();
            fs.Close();

            string str = string.Empty;
            foreach (byte c in buffer)
            {
                str += ((char)(c)).ToString();
            }

            return str;
        }
    }
}
