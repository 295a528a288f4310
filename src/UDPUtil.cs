/*
 * Builds and decodes the hex-text UDP packets exchanged with the antenna, and provides small
 * helpers around them. Command builders such as retopower, refreq and QueryTime put fixed header
 * bytes and a little-endian value into an array. They pass that array to Crc16Msg, which appends a
 * Crc16Calc checksum and wraps it in 0x7E delimiters, and getBufHexStr then renders the frame as
 * uppercase hex text. Decoders such as timestosl, freqstosl, powerstosl, systemtime and date20sln
 * take hex text from replies, reverse its byte order and convert it to decimal text. The remaining
 * members evaluate user formulas through JScript, read string resources, and send a host
 * description line to a fixed server endpoint.
 */
using Arthas.Controls;
using SELDELIA.models;
using Panuon.UI;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows;
using System.Net;
using System.Net.Sockets;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Globalization;

namespace SELDELIA
{
    /// <summary>
    /// The class is static so that CharAt can be an extension method, and it has no fields, so
    /// calls share no state.
    /// </summary>
    static class UDPUtil
    {


        /// <summary>
        /// 取字符串指定位置的字符
        /// </summary>
        /// <param name="s"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string CharAt(this string s, int index)
        {
            // An out-of-range index returns an empty string instead of throwing, so a caller can
            // append the result without a bounds check.
            if (index >= s.Length || index < 0) return "";
            return s.Substring(index, 1);
        }
        /// <summary>
        /// bytes转Hex格式的字符串
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        public static String getBufHexStr(byte[] raw)
        {
            // Each byte becomes two characters looked up in this table: the high nibble first,
            // then the low nibble, so 0x7E gives "7E".
            string HEX = "0123456789ABCDEF";
            if (raw == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(2 * raw.Length);
            for (int i = 0; i < raw.Length; i++)
            {
                byte b = raw[i];
                sb.Append(CharAt(HEX, (b & 0xF0) >> 4)).Append(
                        CharAt(HEX, (b & 0x0F)));
            }
            // The replacements work on whole bytes of the finished text: every byte pair 5E 5D
            // becomes 5E and every 5E 7D becomes 7E, so the returned string can be shorter than
            // twice the byte count.
            return Regex.Replace(sb.ToString(), "\\G((?:..)*?)5E([57])D", "$1$2E");
        }
        /// <summary>
        /// Hex格式的string转byte
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] getHexBytes(string str)
        {
            // Parses the text two characters at a time as base 16, so "7E0A" gives {0x7E, 0x0A}.
            // An odd trailing character is dropped, and a non-hex pair throws FormatException.
            byte[] bytes = new byte[str.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int n = Convert.ToInt32(str.Substring(i * 2, 2), 16);
                bytes[i] = (byte)n;
            }
            return bytes;
        }

        /// <summary>
        /// crc16校验算法，校验字符串方法入口，返回添加校验后的字节数组
        /// </summary>
        /// <param name="data_arr"></param>
        /// <returns></returns>
        public static byte[] Crc16Msg(byte[] data_arr)
        {
            // The result is 4 bytes longer than the input: a 0x7E delimiter, the data, the two CRC
            // bytes and a closing 0x7E. A 14-byte command therefore becomes an 18-byte frame.
            int[] wCRC_temp;
            wCRC_temp = Crc16Calc(data_arr, data_arr.Length);
            byte[] res = new byte[data_arr.Length + 4];
            res[0] = 0x7e;
            // crc[1] is the low byte and crc[0] the high byte, so the checksum goes out low byte
            // first: a CRC of 0x1234 is written as 34 12.
            res[res.Length - 3] = (byte)wCRC_temp[1];
            res[res.Length - 2] = (byte)wCRC_temp[0];
            res[res.Length - 1] = 0x7e;
            for (int i = 0; i < data_arr.Length; i++)
            {
                res[i + 1] = data_arr[i];
            }
            return res;
        }

        /// <summary>
        /// crc16算法
        /// </summary>
        /// <param name="data_arr"></param>
        /// <param name="data_len"></param>
        /// <returns></returns>
        public static int[] Crc16Calc(byte[] data_arr, int data_len)
        {
            // The checksum starts at 0 and covers only the unframed data. The ushort casts keep
            // each step within 16 bits even though wCRC is an int.
            int wCRC = 0;
            for (int i = 0; i < data_len; i++)
            {
                // Swaps the two bytes of the running value before each input byte is folded in.
                wCRC = (ushort)(((wCRC) << 8) | ((wCRC) >> 8));
                wCRC ^= data_arr[i] & 0x00FF;
                wCRC ^= (ushort)((wCRC & 0xFF) >> 4);
                wCRC ^= (ushort)((wCRC << 8) << 4);
                wCRC ^= (ushort)(((wCRC & 0xFF) << 4) << 1);
            }
            int[] crc = new int[2];
            // Splits the 16-bit value into its high byte (crc[0]) and low byte (crc[1]), so 0x1234
            // gives {0x12, 0x34}.
            crc[0] = wCRC / 256;
            crc[1] = wCRC % 256;
            return crc;
        }

        /// <summary>
        /// 将int转化为byte[4],用于为数据包添加相应的数据信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] intToByteArray(int a,int len)
        {
            // Fills the array from the end, most significant byte first, so a = 0x01020304 with
            // len 4 gives {01, 02, 03, 04}. With len 2, 0x12C gives {01, 2C}, and any bytes above
            // len are dropped.
            byte[] ret = new byte[len];
            for (int i = len; i > 0; i--)
            {
                if (i == len)
                {
                    ret[i - 1] = (byte)(a & 0xFF);
                }
                else
                {
                    ret[i - 1] = (byte)(((a >> ((len-i)*8)) & 0xFF));
                }
            }
            return ret;
        }

        /// <summary>
        /// 用于设置天线功率发送的数据包,返回值是设置功率的数据包
        /// </summary>
        /// <param name="power"></param>
        /// <returns></returns>
        public static string retopower(int power)                                           //转化 并生成数据包
        {
            // The power is scaled by 10 before packing, so power 25 is sent as 250 (0xFA).
            byte[] res_power = intToByteArray(power*10, 4);
            // The value bytes are placed in reverse, low byte first, so 250 appears as FA 00 00 00
            // after the fixed header.
            byte[] set_power = { 0xff, 0xff, 0xff, 0xff, 0x02, 0x00, 0x03, 0xff, 0x04, 0x00,res_power[3], res_power[2], res_power[1], res_power[0] };
            return getBufHexStr(Crc16Msg(set_power));
        }

        /// <summary>
        /// 用于天线设置采样频率的数据包，返回值为设置采样频率的数据包
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        public static string refreq(double freq)                                                     //频率转化函数 并生成数据包
        {
            // Convert.ToInt32 rounds freq × 1000 to the nearest integer, with ties going to the
            // even value. For example 915.25 gives 915250 (0xDF732), which the packet carries as
            // 32 F7 0D 00.
            int res_freq = Convert.ToInt32(freq * 1000);                                        //设置天线采样的频率
            byte[] res_fre = intToByteArray(res_freq, 4);   //转换为1bytes
            byte[] set_fre = { 0xff, 0xff, 0xff, 0xff, 0x02, 0x00, 0x05, 0xff, 0x04, 0x00, res_fre[3], res_fre[2], res_fre[1], res_fre[0] };
            return getBufHexStr(Crc16Msg(set_fre));
        }

        public static string QueryTime(int datetime)                                             //这个是设置天线的时间
        {
           
            // Only two bytes of the value are kept, and they are sent low byte first: 300 (0x012C)
            // goes out as 2C 01.
            byte[] time = intToByteArray(datetime, 2);
            byte[] query_time = {0xff, 0xff, 0xff, 0xff, 0x04, 0x00, 0x0a, 0xff, 0x05,0x00,0x05,0xb5,0x01, time[1],time[0] };
            //查询当前polling的时间  如果发送5E8C 5E01 00表示新的polling时间设置成功
            return getBufHexStr(Crc16Msg(query_time));
        }
        /// <summary>
        /// 删除前导零位，1：16进制转字符串，其他：保持不变
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string del0(string str, int x = 1)
        {

            // 用循环替代，并且匹配下一位不为空的字符
            while ((str.Length > 0) && (str.Substring(0, 1).Equals("0")))
            {
                // Leading '0' characters are removed one at a time, so "00004142" becomes "4142",
                // and an all-zero string becomes empty. With x == 1 the remaining hex is then
                // decoded to text, so "4142" gives "AB".
                str = str.Substring(1, str.Length - 1);
            }
            string s1 = str.Replace("^(0+)", "");
            if (x == 1)
            {
                return hexStr2Str(s1);
            }
            else
            {
                return s1;
            }
        }

        /// <summary>
        /// 16进制转字符串
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static string hexStr2Str(string hexStr)
        {
            // Only uppercase hex digits are found in this table.
            string str = "0123456789ABCDEF";
            char[] hexs = hexStr.ToCharArray();
            byte[] bytes = new byte[hexStr.Length / 2];
            int n;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each pair of characters becomes one byte: the first digit is weighted by 16 and
                // the second is added. An odd final character is ignored.
                n = str.IndexOf(hexs[2 * i]) * 16;
                n += (str.IndexOf(hexs[2 * i + 1]));
                bytes[i] = (byte)(n & 0xff);
            }
            // Encoding.Default is the system ANSI code page, so bytes above 0x7F decode to
            // whatever characters that code page assigns.
            return Encoding.Default.GetString(bytes);
        }
        /// <summary>
        /// 字符串转16进制
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static string str2HexStr(string hexStr)
        {
            // Each character's code is written in hex, padded to at least two digits and then
            // uppercased, so "ANT" gives "414E54". A character above 0xFF yields three or four
            // digits.
            char[] chars = hexStr.ToCharArray();
            StringBuilder hexString = new StringBuilder(hexStr.Length * 3);
            foreach (char c in chars)
            {
                int a = Convert.ToInt32(c);
                hexString.Append(Convert.ToString(a, 16).PadLeft(2, '0'));
            }
            return hexString.ToString().ToUpper();
        }

        /// <summary>
        /// 时间如果是从Opc server获得的，需要把14位时间字符串转换成一般模式如2019-09-25 19:53:11
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string stringtodate(string time)
        {
            // The input must be at least 14 characters long; shorter input throws
            // ArgumentOutOfRangeException.
            time = time.Substring(0, 4) + "-" + time.Substring(4, 2) + "-" + time.Substring(6, 2) + " " + time.Substring(8, 2) + ":" + time.Substring(10, 2) + ":" + time.Substring(12, 2);
            return time;
        }

        /// <summary>
        /// 系统时间的高低位转换
        /// </summary>
        /// <param name="systemtime"></param>
        /// <returns></returns>
        public static string systemtime(string systemtime)
        {
            // Reads 12 hex characters. Characters 4 to 11 form a 4-byte little-endian value, and
            // the first two bytes are read singly. For example "1E0A10000000" gives "16:10:30".
            string stime3 = systemtime.Substring(10, 2) + systemtime.Substring(8, 2) + systemtime.Substring(6, 2) + systemtime.Substring(4, 2);
            string sd = systemtime.Substring(2, 2);
            string sm = systemtime.Substring(0, 2);
            systemtime = int.Parse(stime3, NumberStyles.HexNumber).ToString() + ":" + int.Parse(sd, NumberStyles.HexNumber).ToString() + ":" + int.Parse(sm, NumberStyles.HexNumber).ToString();
            return systemtime;
        }

        /// <summary>
        /// 查询采样时间四字节高低位转换,并转换成秒，返回值就是查询的采样时间
        /// </summary>
        /// <param name="sltime"></param>
        /// <returns></returns>
        public static string timestosl(string sltime)
        {

            // Takes the first two hex bytes and puts the second before the first: "2C01" becomes
            // "012C", which is 300, and "0501" becomes "0105", which is 261.
            string stime4 = sltime.Substring(2, 2) + sltime.Substring(0, 2);
            return int.Parse(stime4, NumberStyles.HexNumber).ToString();


        }

        /// <summary>
        /// 查询采样频率四字节高低位转换,并给与换算，返回值就是查询的采样频率
        /// </summary>
        /// <param name="a1"></param>
        /// <returns></returns>
        public static string freqstosl(string a1)
        {
            string freqsl;
            // Reverses three little-endian bytes into one hex number, dropping a zero leading
            // digit. "32F70D" becomes "DF732", which is 915250, and the division by 1000 below
            // gives "915.25", the value refreq packed.
            if (a1.Substring(4, 1).Equals("0"))
            {
                freqsl = a1.Substring(5, 1) + a1.Substring(2, 2) + a1.Substring(0, 2);
            }
            else
            {
                freqsl = a1.Substring(4, 2) + a1.Substring(2, 2) + a1.Substring(0, 2);
            }
            double fd;
            // NumberStyles.HexNumber does not accept a "0x" prefix, so a prefix is removed before
            // parsing.
            if (freqsl.Substring(0, 2).Equals("0x"))
            {
                fd = int.Parse(freqsl.Substring(2, freqsl.Length - 2), NumberStyles.HexNumber);
            }
            else
            {
                fd = int.Parse(freqsl, NumberStyles.HexNumber);
            }
            fd = fd / 1000;
            // fd.ToString uses the current culture, so the decimal separator follows the user's
            // regional settings.
            return fd.ToString();
        }

        /// <summary>
        /// 查询发射功率四字节高低位转换,并给与换算，返回值就是查询的发射功率
        /// </summary>
        /// <param name="slpower"></param>
        /// <returns></returns>
        public static string powerstosl(string slpower)
        {
            string powersl;
            // Both branches build the same result: the second byte is placed before the first, so
            // "FA00" becomes "00FA".
            if (slpower.Substring(2, 1).Equals("0"))
            {
                powersl = slpower.Substring(2, 2) + slpower.Substring(0, 2);
            }
            else
            {
                powersl = slpower.Substring(2, 2) + slpower.Substring(0, 2);
            }
            int pind;
            if (powersl.Substring(0, 2).Equals("0x"))
            {
                pind = int.Parse(powersl.Substring(2, powersl.Length - 2), System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                pind = int.Parse(powersl, System.Globalization.NumberStyles.HexNumber);
            }
            // With the example above, 250 / 10 + 10 = 35. The integer division drops any
            // remainder, so 255 also gives 35.
            pind = pind / 10 + 10;               //设置的时候除以10反给设置对话框，跟设置功率对应
            return pind.ToString();
        }

        /// <summary>
        ///  工艺流程卡UDP包的组装
        /// </summary>
        /// <param name="AntennaInfor"></param> 组装信息
        /// <param name="x"></param> 0发送UDP组装包，1解析UDP的包，3插入用户自定义值，4出厂时间写入
        /// <returns></returns>
        public static string date20sln(string AntennaInfor, int x)
        {
            string sb = "0";
            string konglist = null;
            // Hex-encodes the text and builds a 40-character field: two decimal digits for the hex
            // length, then zero padding, then the hex. "ANT" becomes "414E54", which gives "06",
            // 32 zeros and "414E54".
            if (x == 0)
            {
                string insb = str2HexStr(AntennaInfor);            //插入头码的值   
                if (insb.Length >= 10)
                {
                    // The padding grows only while the hex is shorter than 38 characters. For
                    // longer hex, sb stays "0" and the field grows beyond 40 characters.
                    for (int i = 1; i < 38 - insb.Length; i++)
                    {
                        sb = sb + "0";
                    }
                    konglist = insb.Length.ToString() + sb + insb;
                }
                else
                {
                    for (int i = 1; i < 38 - insb.Length; i++)
                    {
                        sb = sb + "0";
                    }
                    konglist = "0" + insb.Length.ToString() + sb + insb;
                }

            }
            else if (x == 1)                                       //model上的值转换成int类型的值
            {
                // Reads the 40-character field at offset 28 of a reply, so the input must be at
                // least 68 characters long. The first two characters are parsed as a decimal
                // length, and only that many trailing hex characters are decoded. A length above
                // 36 leaves the result null.
                string hexs1 = AntennaInfor.Substring(28, 40);
                int hx = int.Parse(hexs1.Substring(0, 2));
                if (hx <= 36)
                {
                    konglist = hexStr2Str(hexs1.Substring(40 - hx, hx));
                }
            }
            else if (x == 3)
            {
                string insb = str2HexStr(AntennaInfor);      //插入用户自定义值
                // Left-pads the hex-encoded text with zeros to 40 characters, with no length
                // prefix: "ANT" gives 34 zeros followed by "414E54".
                sb = "";
                for (int i = 0; i < 40 - insb.Length; i++)
                {
                    sb = sb + "0";
                }
                konglist = sb + insb;
            }
            else if (x == 4)
            {
                // Here the input is decoded from hex to text first, and the decoded text is then
                // left-padded with zeros to 44 characters. Any x other than 0, 1, 3 or 4 returns
                // null.
                string insb = hexStr2Str(AntennaInfor);      //出厂时间写入，
                for (int i = 1; i < 44 - insb.Length; i++)
                {
                    sb = sb + "0";
                }
                konglist = sb + insb;
            }
            return konglist;
        }

        /// <summary>
        /// 解析表达式
        /// </summary>
        /// <param name="expression"></param> 表达式
        /// <param name="v"></param> 表达式中val的取值
        /// <returns></returns>
        public static string expressionValue(string expression, string v)
        {
            // An empty expression returns the raw value unchanged, so parameters without a rule
            // show the device value as it is.
            if (expression == null || expression == "")
            {
                return v.ToString();
            }
            else
            {
                //只允许数值代入表达式
                if (v != null && !Regex.IsMatch(v, @"^\s*[-+]?(0[xX][0-9A-Fa-f]+|(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?)\s*$"))
                {
                    // A value that is not a single decimal, exponent or 0x-hex number is returned
                    // as it is and never evaluated.
                    return v;
                }
                //解析表达式
                expression = expression.Replace("val", v);
                // Every occurrence of "val" has already been replaced by the numeric text, so
                // "val/10" with v = "250" evaluates "250/10" and returns "25".
                Microsoft.JScript.Vsa.VsaEngine ve = Microsoft.JScript.Vsa.VsaEngine.CreateEngine();
                object result = Microsoft.JScript.Eval.JScriptEvaluate(expression, ve);
                return result.ToString();
            }
        }

        /// <summary>
        /// 获取指定资源id的内容
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Key(string key)
        {
            // FindResource throws when the key is missing, and the as-cast gives null when the
            // resource is not a string.
            return Application.Current.FindResource(key) as string;
        }

        /// <summary>
        /// 向服务器发送主机信息
        /// </summary>
        /// <param name="udpClient"></param>
        public static void sendHostInfo(UdpClient udpClient)
        {
            try
            {
                // Builds one line of the form date "T" time, host name, MAC, version, followed by
                // a newline. The date and time formats follow the current culture.
                string hostInfo = DateTime.Now.ToShortDateString() + "T" + DateTime.Now.ToShortTimeString() + "," + GetHostName() + "," + GetMacAddressByNetworkInformation() + "," + Key("versionNum") + '\n';
                byte[] sendHostInfo = Encoding.Default.GetBytes(hostInfo);
                // Any failure, including resolving the MAC, formatting or sending, is caught and
                // ignored, so callers never see an error from this report.
                udpClient.Send(sendHostInfo, sendHostInfo.Length, new IPEndPoint(IPAddress.Parse("203.0.113.10"), 11010));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取主机名称
        /// </summary>
        /// <returns></returns>
        public static string GetHostName()
        {
            return Dns.GetHostName();   //获取本机名
        }

        /// <summary>
        /// 获取本机mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddressByNetworkInformation()//获取本机的MAC地址
        {
            string regstr = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\";
            string macaddr = string.Empty;

            try
            {
                System.Net.NetworkInformation.NetworkInterface[] nets = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                foreach (System.Net.NetworkInformation.NetworkInterface net in nets)
                {
                    // Only Ethernet adapters that report a physical address are considered.
                    if (net.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Ethernet) continue;
                    if (net.GetPhysicalAddress().ToString().Length == 0) continue;
                    string registryPath = regstr + net.Id + @"\Connection";
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryPath))
                    {
                        if (key != null)
                        {
                            string pnpInstanceID = key.GetValue("PnpInstanceID", "").ToString();
                            int mediaSubType = Convert.ToInt32(key.GetValue("MediaSubType", 0));
                            // The first adapter whose registry PnpInstanceID begins with "PCI"
                            // wins, and the loop stops there. If none matches, or an exception
                            // occurs, the result is an empty string.
                            if (pnpInstanceID.Length > 3 && pnpInstanceID.Substring(0, 3) == "PCI")
                            {
                                macaddr = net.GetPhysicalAddress().ToString();
                                // Inserts colons at offsets 2, 5, 8, 11 and 14, turning
                                // "AABBCCDDEEFF" into "AA:BB:CC:DD:EE:FF".
                                for (int i = 1; i < 6; i++)
                                {
                                    macaddr = macaddr.Insert(3 * i - 1, ":");
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return macaddr;
        }
    }
}
