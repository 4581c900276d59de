using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ParameterTool
{
    internal class DataHandler
    {
        public DataHandler()
        {

        }

        /// <summary>
        /// Returns true for the listed marker values, such as a SHORT of 32766 or a BYTE of 254, so
        /// the cell is shown empty instead of as a number. An unknown interpretation returns false.
        /// </summary>
        bool CheckHide(double raw_value, string interpretation)
        {
            if ((interpretation == "SHORT") && (raw_value == 32766))
            {
                return true;
            }
            if ((interpretation == "BYTE") && ((raw_value == 126) || (raw_value == 254)))
            {
                return true;
            }
            if ((interpretation == "CHAR") && ((raw_value == 126) || (raw_value == 254)))
            {
                return true;
            }
            if ((interpretation == "LONG") && (raw_value == 2147483646))
            {
                return true;
            }
            if ((interpretation == "ULONG") && (raw_value == 4294967294))
            {
                return true;
            }
            if ((interpretation == "USHORT") && (raw_value == 65534))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a printf-style format string to invariant-culture text, so the decimal point is
        /// always '.'. An unrecognised format returns an empty string.
        /// </summary>
        public string HandleFormat(string format, double multiplied_value)
        {
            string handled_data = "";
            if (format == "%-.1f")
            {
                handled_data = multiplied_value.ToString("F1", CultureInfo.InvariantCulture);
            }
            if (format == "%-.0f")
            {
                handled_data = multiplied_value.ToString("F0", CultureInfo.InvariantCulture);
            }
            // Reads the rounded value's digits as hours and minutes: 5 gives "00:05", 930 gives
            // "09:30" and 1230 gives "12:30". Five or more characters fall back to the plain
            // number.
            if (format == "%02d:%02d")
            {
                char[] digits = ((multiplied_value).ToString("F0", CultureInfo.InvariantCulture)).ToCharArray();
                switch (digits.Length)
                {
                    case 1:
                        handled_data = "00:0" + digits[0];
                        break;
                    case 2:
                        handled_data = "00:" + digits[0] + digits[1];
                        break;
                    case 3:
                        handled_data = "0" + digits[0] + ":" + digits[1] + digits[2];
                        break;
                    case 4:
                        handled_data = digits[0].ToString() + digits[1] + ":" + digits[2] + digits[3];
                        break;
                    default:
                        handled_data = multiplied_value.ToString("F0", CultureInfo.InvariantCulture);
                        break;

                }
            }
            if (format == "%02d")
            {
                // Pads to two digits, e.g. 7 gives "07".
                handled_data = String.Format(CultureInfo.InvariantCulture, "{0:00}", multiplied_value);
            }
            // Adds 2000 before rounding, so 23 becomes "2023".
            if (format == "%04.0f")
            {
                multiplied_value += 2000.0;
                handled_data = multiplied_value.ToString("F0", CultureInfo.InvariantCulture);
                handled_data = String.Format("{0:D4}", handled_data);
            }
            if (format == "%-.2f")
            {
                handled_data = multiplied_value.ToString("F2", CultureInfo.InvariantCulture);
            }
            return handled_data;
        }

        /// <summary>
        /// Returns true only for a 23-byte reply whose byte at index 4 is 0x38. A 22-byte reply
        /// yields false whatever its byte 6 holds.
        /// </summary>
        bool ProcessResponse(List<byte> response)
        {
            if (response.Count == 23)
            {
                if (response[4] == 0x38)
                {
                    return true;
                }
            }
            else if (response.Count == 22)
            {
                if (response[6] == 0x31)
                {
                    return false;
                }
            }
            return false;
        }
        bool ProcessResponse(DataTable DPKT, List<byte> response, int first)
        {

            // Removes a 6-byte header and the 2 checksum bytes from the caller's list itself. What
            // is left is the packed values, read in row order starting at row index first - 1.
            response.RemoveRange(0, 6);
            response.RemoveRange(response.Count - 2, 2);

            double raw_value = 0.0;
            string data_str;
            string interpretation;
            int parameter_index = first - 1;
            for (int i = 0; i < response.Count;)
            {
                interpretation = (string)DPKT.Rows[parameter_index]["Interpretation"];
                if (interpretation == "SHORT")
                {
                    // Fields are little-endian: bytes 10 27 give 0x10 + 0x27*256 = 10000, and the
                    // Int16 cast turns FF FF into -1.
                    raw_value = (Int16)(response[i] + response[i + 1] * 256);
                    i += 2;
                }
                else if (interpretation == "BYTE")
                {
                    raw_value = response[i];
                    i += 1;
                }
                else if (interpretation == "CHAR")
                {
                    raw_value = (char)(response[i]);
                    i += 1;
                }
                else if (interpretation == "LONG")
                {
                    raw_value = response[i] + response[i + 1] * 256 + response[i + 2] * 256 * 256 + response[i + 3] * 256 * 256 * 256;
                    i += 4;
                }
                else if (interpretation == "ULONG")
                {
                    // The uint cast makes the four bytes an unsigned value, so FF FF FF FF gives
                    // 4294967295.
                    raw_value = (uint)(response[i] + response[i + 1] * 256 + response[i + 2] * 256 * 256 + response[i + 3] * 256 * 256 * 256);
                    i += 4;
                }
                else if (interpretation == "USHORT")
                {
                    raw_value = (UInt16)(response[i] + response[i + 1] * 256);
                    i += 2;
                }
                if (CheckHide(raw_value, interpretation))
                {
                    data_str = "";
                }
                else
                {
                    // Mul is parsed with the invariant culture and multiplied in. Mul "0.1" with
                    // raw 235 gives 23.5, shown as "23.5" under "%-.1f".
                    double scaled_value = Double.Parse((string)DPKT.Rows[parameter_index]["Mul"], CultureInfo.InvariantCulture) * raw_value;

                    data_str = HandleFormat((string)DPKT.Rows[parameter_index]["Format"], scaled_value);
                }
                // Each decoded field fills the Werte cell of the next row, so the table's rows
                // must follow the reply's field order.
                DPKT.Rows[parameter_index]["Werte"] = data_str;
                ++parameter_index;
            }
            return true;
        }

        bool ProcessResponse(List<HKname> names_list, List<byte> response)
        {

            // GetRange makes a copy, so unlike the value parser, the caller's list keeps its
            // 8-byte header and 2-byte trailer.
            response = response.GetRange(8, response.Count - 8);
            response.RemoveRange(response.Count - 2, 2);

            string data = System.Text.Encoding.Default.GetString(response.ToArray());

            int name_length = 0;
            // Splits on NUL: bytes A B NUL C NUL add "AB" and "C". Characters after the last NUL
            // are dropped, and two NULs in a row add an empty name.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == '\0')
                {
                    // name_length is the length of the current name, so the name starts that
                    // many characters before the NUL.
                    names_list.Add(new HKname(data.Substring(i - name_length, name_length)));
                    // Set to -1 because the increment below brings it back to 0 for the next name.
                    name_length = -1;
                }
                ++name_length;
            }
            return true;

        }
        /// <summary>
        /// Both halves "-1" means no serial number is set. Otherwise the strings are joined and
        /// left-padded to 8, so "12" and "345" give "00012345".
        /// </summary>
        public string Serialnumber(string HI, string LO)
        {
            string serial_number;
            if (HI == "-1" && LO == "-1")
            {
                serial_number = "nicht gesetzt";
            }
            else
            {
                serial_number = HI + LO;
                serial_number = serial_number.PadLeft(8, '0');
            }
            return serial_number;
        }
        public bool HandleTelegramm(string telegramm, DataTable DPKT, List<byte> response)
        {
            if (telegramm == "S")
            {
                return ProcessResponse(DPKT, response, 1);
            }
            else if (telegramm == "L")
            {
                return ProcessResponse(DPKT, response, 601);
            }
            else if (telegramm == "I")
            {
                return ProcessResponse(DPKT, response, 601);
            }
            else if (telegramm == "V")
            {
                return ProcessResponse(DPKT, response, 1);
            }
            return false;
        }
        public bool HandleTelegramm(string telegramm, List<HKname> string_list, List<byte> response)
        {
            if (telegramm == "B" || telegramm == "M")
            {
                return ProcessResponse(string_list, response);
            }
            return false;
        }
        public bool HandleTelegramm(string telegramm, List<byte> response)
        {
            if (telegramm == "Q")
            {
                return ProcessResponse(response);
            }
            return false;
        }

    }
}
