/*
 * Drives a request and response protocol with bus devices, addressed by a 16-bit number, over the
 * single SerialPort held in sp. Callers call Open first; each bus method checks sp.IsOpen and
 * otherwise sets busStatus and returns false. Most telegrams start with a command byte, then the
 * address high byte and low byte, then payload, and end with the XOR of the preceding bytes
 * followed by its bitwise complement. Methods that expect a reply create a DataCollector over the
 * same port and list, start it listening, write the request, then poll it until a check succeeds
 * or its timer_elapsed flag is set. Upload instead streams a file in 512-byte blocks, paced by
 * sleeps chosen from the baud rate, and reports progress to a Form2 from a BackgroundWorker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using iTextSharp.text;
using iTextSharp.text.pdf;



namespace ParameterTool
{
    public class DataBus
    {
        /// <summary>
        /// Text result of the last operation, for the caller to show after a bool return. Upload's
        /// successful and cancelled returns and SendPar's early return for start 75 leave the
        /// previous text in place.
        /// </summary>
        public string busStatus;
        /// <summary>
        /// Every bus method uses this one port, and it is passed by ref into each DataCollector so
        /// the collector works on the same instance. SendPar can swap in a new SerialPort with
        /// default settings, after which Open has to be called again.
        /// </summary>
        SerialPort sp = new SerialPort();

        public DataBus()
        {
        }


        /// <summary>
        /// Settings are applied only while the port is closed. If it is already open, the method
        /// returns true and ignores the new name, rate and framing. Timeouts are fixed at 4200 ms.
        /// An Open failure returns false with the exception message in busStatus.
        /// </summary>
        public bool Open(string portName, int baudRate, int databits, Parity parity, StopBits stopBits)
        {
            if (!sp.IsOpen)
            {
                sp.PortName = portName;
                sp.BaudRate = baudRate;
                sp.DataBits = databits;
                sp.Parity = parity;
                sp.StopBits = stopBits;
                sp.ReadTimeout = 4200;
                sp.WriteTimeout = 4200;

                try
                {
                    sp.Open();
                }
                catch (Exception exception)
                {
                    busStatus = String.Format("Error bei Öffnen von Port {0}: ", sp.PortName) + exception.Message;
                    return false;
                }
                busStatus = String.Format("{0} Port geöffnet", portName);
                return true;
            }
            busStatus = String.Format("{0} bereits geöffnet", portName);
            return true;
        }


        /// <summary>
        /// Returns false both when Close throws and when the port was not open, so false does not
        /// by itself mean the port is still open.
        /// </summary>
        public bool Close()
        {
            if (sp.IsOpen)
            {
                try
                {
                    sp.Close();
                }
                catch (Exception exception)
                {
                    busStatus = String.Format("Error bei Schließen von Port {0}: ", sp.PortName) + exception.Message;
                    return false;
                }
                busStatus = String.Format("{0} Port geschlossen", sp.PortName);
                return true;
            }
            busStatus = String.Format("Port {0} nicht offen", sp.PortName);
            return false;
        }

        /// <summary>
        /// Copies name, data bits, parity and stop bits from sp onto another port but uses the
        /// given baud rate and the same 4200 ms timeouts. An already open port is left untouched,
        /// and open failures are swallowed without any signal to the caller.
        /// </summary>
        void OpenCollectorPort(ref SerialPort collector_port, int baud_rate)
        {
            if (!collector_port.IsOpen)
            {
                collector_port.PortName = sp.PortName;
                collector_port.BaudRate = baud_rate;
                collector_port.DataBits = sp.DataBits;
                collector_port.Parity = sp.Parity;
                collector_port.StopBits = sp.StopBits;
                collector_port.ReadTimeout = 4200;
                collector_port.WriteTimeout = 4200;

                try
                {
                    collector_port.Open();
                }
                catch
                {
                    return;
                }
                return;
            }
            return;
        }

        /// <summary>
        /// Closes sp itself, not a separate collector port, and swallows any exception from Close.
        /// </summary>
        void CloseCollectorPort()
        {
            if (sp.IsOpen)
            {
                try
                {
                    sp.Close();
                }
                catch
                {
                    return;
                }
                return;
            }
            return;
        }

        /// <summary>
        /// Sends a fixed 12-byte request to the device and lets DataCollector gather the reply into
        /// response. This method does not clear response itself. On timeout it also closes the
        /// port, so the caller must Open again before the next request.
        /// </summary>
        public bool GetHKnames(ref List<byte> response, UInt16 address)
        {
            byte[] message = new byte[12];
            // High byte first, then low byte: address 300 gives adr1 1 and adr2 44, because 300 =
            // 1 * 256 + 44.
            int adr1 = address / 256;
            int adr2 = address % 256;

            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                message[0] = 80;
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                message[3] = 66;    // Message type B
                message[4] = 1;
                message[5] = 0;
                message[6] = 100;
                message[7] = 65;    // Message type A
                message[8] = 128;
                message[9] = 0;
                byte chksum = 0;

                // Trailer: bytes 10 and 11 carry the XOR of bytes 0 to 9 and its complement. For
                // example, an XOR of 0x3A gives the pair 0x3A, 0xC5, so the pair always XORs to
                // 0xFF.
                for (int i = 0; i < 10; i++)
                {
                    chksum ^= message[i];
                }
                message[10] = chksum;
                message[11] = (byte)~chksum;

                try
                {
                    // The collector is created and started before the request is written, so it is
                    // already listening when the reply starts to arrive.
                    DataCollector collector = new DataCollector(ref sp, ref response);
                    collector.StartListening();

                    sp.Write(message, 0, message.Length);
                    // The loop calls checkResponse continuously with no pause until it reports a
                    // complete reply or the collector's timer runs out.
                    while (!collector.timer_elapsed)
                    {
                        if (collector.checkResponse())
                        {
                            collector.Dispose();
                            busStatus = "Heizkreisbezeichnungen gelesen";
                            return true;
                        }
                    }
                    // Timeout path: the collector's buffer is cleared and the collector is
                    // disposed. The port is then closed, and the collector's error_status becomes
                    // busStatus.
                    collector.ClearDataBuffer();
                    collector.Dispose();
                    this.Close();
                    busStatus = collector.error_status;
                    return false;
                }
                catch (Exception ex)
                {
                    busStatus = "Error in read HK names event: " + ex.Message;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet. Adresse und Baudrate überprüfen.";
                return false;
            }
        }


        /// <summary>
        /// Byte 3 is set only when type is 0 and telegramm is one of S, I, L or V. For any other
        /// combination it stays 0 from the array's default and the request is still sent. response
        /// is cleared first so it holds only this reply. A timeout leaves the port open; an
        /// exception closes it.
        /// </summary>
        public bool ReadBus(UInt16 address, int type, string telegramm, ref List<byte> response)
        {
            byte[] message = new byte[10];

            int adr1 = address / 256;      // get address 2 highest bytes
            int adr2 = address % 256;      // get address 2 lowest bytes       

            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                response.Clear();

                message[0] = 80;
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                if (type == 0 && telegramm == "S")
                {
                    message[3] = 83;    // Message type S
                }
                else if (type == 0 && telegramm == "I")
                {
                    message[3] = 73;    // Message type I
                }
                else if (type == 0 && telegramm == "L")
                {
                    message[3] = 76;    // Message type L
                }
                else if (type == 0 && telegramm == "V")
                {
                    message[3] = 86;    // Message type V
                }
                // Bytes 4 to 7 are fixed. The checksum covers bytes 0 to 7 and goes into bytes 8
                // and 9, giving a 10-byte request.
                message[4] = 1;
                message[5] = 1;
                message[6] = 100;
                message[7] = 65;    // Message type A
                byte chksum = 0;

                for (int i = 0; i < 8; i++)
                {
                    chksum ^= message[i];
                }
                message[8] = chksum;
                message[9] = (byte)~chksum;

                try
                {
                    DataCollector collector = new DataCollector(ref sp, ref response);
                    collector.StartListening();

                    sp.Write(message, 0, message.Length);
                    while (!collector.timer_elapsed)
                    {
                        if (collector.checkResponse())
                        {
                            collector.Dispose();
                            busStatus = "Parameter gelesen";
                            return true;
                        }
                    }
                    collector.ClearDataBuffer();
                    collector.Dispose();
                    busStatus = collector.error_status;
                    return false;

                }
                catch (Exception ex)
                {
                    Close();
                    busStatus = "Fehler beim Lesen: " + ex.Message + "\nWahl des COM-Ports überprüfen.";
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet.";
                return false;
            }
        }

        /// <summary>
        /// Builds a 5-byte request: the command byte, the address high and low bytes, and two zero
        /// bytes, with no checksum trailer. Completion is judged by checkQueryResponse instead of
        /// checkResponse. A timeout leaves the port open; an exception closes it.
        /// </summary>
        public bool ReadQuery(UInt16 address, int type, ref List<byte> response)
        {
            byte[] message = new byte[5];
            int adr1 = address / 256;      // get address 2 highest bytes
            int adr2 = address % 256;      // get address 2 lowest bytes

            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                response.Clear();

                message[0] = 81;    // 'Q'
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                message[3] = 0;
                message[4] = 0;

                try
                {
                    DataCollector collector = new DataCollector(ref sp, ref response);
                    collector.StartListening();

                    sp.Write(message, 0, message.Length);
                    while (!collector.timer_elapsed)
                    {
                        if (collector.checkQueryResponse())
                        {
                            collector.Dispose();
                            busStatus = "Parameter gelesen";
                            return true;
                        }
                    }
                    collector.ClearDataBuffer();
                    collector.Dispose();
                    busStatus = collector.error_status;
                    return false;
                }
                catch (Exception ex)
                {
                    Close();
                    busStatus = "Fehler beim Lesen: " + ex.Message;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet.";
                return false;
            }
        }

        /// <summary>
        /// Writes the name for circuit hk. It then checks the write by parsing the reply as an "M"
        /// telegram with DataHandler and comparing the trimmed name at index hk with the trimmed
        /// HKname.
        /// </summary>
        public bool SetHKnames(string HKname, int hk, UInt16 address)
        {
            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                #region message setup
                // The buffer starts as 28 spaces, so name bytes that HKname does not fill are
                // space padded. The name is copied from byte 8 on, one byte per character, keeping
                // only the low 8 bits of each char.
                byte[] message = new byte[28];
                for (int i = 0; i < message.Length; i++)
                {
                    message[i] = 32;    // ' '
                }
                List<byte> response = new List<byte>();

                byte chksum = 0;
                int adr1 = address / 256;
                int adr2 = address % 256;

                message[0] = 83;    // 'S'
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                message[3] = 77;    // 'M'
                message[4] = 21;
                message[5] = 0;

                // Selects the target byte for the circuit. hk 0 to 7 map to 225 - hk, so hk 2
                // gives 223 and hk 7 gives 218. hk 8 and 9 get 227 and 226.
                switch (hk)
                {
                    case 8: message[6] = 227; break;
                    case 9: message[6] = 226; break;
                    default: message[6] = (byte)(225 - hk); break;
                }

                message[7] = 3;     // 'null' des strings Abgleich
                for (int j = 8; j < HKname.Length + 8; j++)
                {
                    message[j] = (byte)HKname[j - 8];
                }
                // The checksum covers bytes 0 to 25 (header, marker and name area) and is stored
                // with its complement in bytes 26 and 27.
                for (int j = 0; j < 26; j++)
                {
                    chksum ^= message[j];
                }
                message[26] = chksum;
                message[27] = (byte)~chksum;
                #endregion

                try
                {
                    DataHandler dataHandler = new DataHandler();
                    List<HKname> telegramm = new List<HKname>();
                    // response is local here. Only its parsed form in telegramm is used for the
                    // check, and the raw bytes are not returned to the caller.
                    DataCollector collector = new DataCollector(ref sp, ref response);
                    collector.StartListening();

                    sp.Write(message, 0, message.Length);
                    while (!collector.timer_elapsed)
                    {
                        if (collector.checkResponse())
                        {
                            collector.Dispose();
                            if (dataHandler.HandleTelegramm("M", telegramm, response))
                            {
                                // A reply with more than 8 entries lets any hk up to the list size
                                // be compared directly. With 8 or fewer entries, hk above 7 is
                                // rejected, and hk below 7 is compared against its entry.
                                if (telegramm.Count > 8)
                                {
                                    if (telegramm[hk].Name.Trim() == HKname.Trim())
                                    {
                                        busStatus = "Heizkreisbezeichnung geschrieben";
                                        return true;
                                    }
                                    else
                                    {
                                        busStatus = "Heizkreisbezeichnung nicht korrekt geschrieben";
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (hk > 7)
                                    {
                                        busStatus = "Error Firmware Speicherbez.";
                                        return false;
                                    }

                                    if (hk < 7)
                                    {
                                        if (telegramm[hk].Name.Trim() == HKname.Trim())
                                        {
                                            busStatus = "Heizkreisbezeichnung geschrieben";
                                            return true;
                                        }
                                        busStatus = "Heizkreisbezeichnung nicht korrekt geschrieben";
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                busStatus = "Heizkreisbezeichnung nicht korrekt geschrieben";
                                return false;
                            }
                        }
                    }
                    // Timeout path, handled as in GetHKnames: the buffer is cleared, the collector
                    // is disposed, the port is closed, and the collector's error_status is
                    // reported.
                    collector.ClearDataBuffer();
                    collector.Dispose();
                    Close();
                    busStatus = collector.error_status;
                    return false;
                }
                catch (Exception ex)
                {
                    Close();
                    busStatus = "Fehler beim Setzen des Heizkreisnamens " + hk + ": " + ex;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet";
                return false;
            }
        }

        /// <summary>
        /// Sends the current local time as minute, hour, day, month, weekday and year byte, and
        /// does not wait for a reply. true means only that the 14 bytes were written. DayOfWeek
        /// counts Sunday as 0 through Saturday as 6. The checksum covers bytes 0 to 11.
        /// </summary>
        public bool SetUhr(UInt16 address)
        {
            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                byte[] message = new byte[14];

                byte chksum = 0;
                int adr1 = address / 256;
                int adr2 = address % 256;
                DateTime time = DateTime.Now;

                message[0] = 83;
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                message[3] = 85;
                message[4] = 48;
                message[5] = 48;
                message[6] = (byte)time.Minute;
                message[7] = (byte)time.Hour;
                message[8] = (byte)time.Day;
                message[9] = (byte)time.Month;
                message[10] = (byte)time.DayOfWeek;
                // Year modulo 2000 gives the two-digit year for years 2000 to 2099.
                message[11] = (byte)(time.Year % 2000);
                for (int j = 0; j < 12; j++)
                {
                    chksum ^= message[j];
                }
                message[12] = chksum;
                message[13] = (byte)~chksum;

                try
                {
                    sp.Write(message, 0, message.Length);
                    busStatus = "Uhrzeit wurde gesetzt.";
                    return true;
                }
                catch (Exception ex)
                {
                    busStatus = "Fehler beim Setzen: " + ex.Message;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet.";
                return false;
            }
        }

        /// <summary>
        /// Maps indexes 0 to 11 onto the listed standard rates, so index 5 gives 9600. Any other
        /// index, such as 12 or -1, returns the rate currently set on sp.
        /// </summary>
        public int GetBaudRate(short index)
        {
            int baud_rate;
            switch (index)
            {
                case 0: baud_rate = 300; break;
                case 1: baud_rate = 600; break;
                case 2: baud_rate = 1200; break;
                case 3: baud_rate = 2400; break;
                case 4: baud_rate = 4800; break;
                case 5: baud_rate = 9600; break;
                case 6: baud_rate = 14400; break;
                case 7: baud_rate = 19200; break;
                case 8: baud_rate = 28800; break;
                case 9: baud_rate = 38400; break;
                case 10: baud_rate = 57600; break;
                case 11: baud_rate = 115200; break;
                default: baud_rate = sp.BaudRate; break;
            }
            return baud_rate;
        }

        /// <summary>
        /// Writes a signed 16-bit value to the parameter at start. Byte 3 chooses the variant
        /// according to is_MR08. Both start and value are sent low byte first: start 300 gives
        /// bytes 44 then 1, and value -2 gives 0xFE then 0xFF.
        /// </summary>
        public bool SendPar(UInt16 address, UInt16 start, Int16 value, bool is_MR08, string com_port, int baud_rate)
        {
            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                byte[] message = new byte[10];
                List<byte> response = new List<byte>();
                int adr1 = address / 256;
                int adr2 = address % 256;
                int startadr1 = start / 256;
                int startadr2 = start % 256;

                message[0] = 83;      //'S'
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                if (!is_MR08)
                {
                    message[3] = 83;      //'S'  
                }
                else
                {
                    message[3] = 86;      //'V'      
                }
                message[4] = (byte)startadr2;
                message[5] = (byte)startadr1;
                message[6] = (byte)value;
                // Shifting the Int16 right keeps the sign, and the byte cast keeps only the low 8
                // bits, so the pair rebuilds the two's-complement value.
                message[7] = (byte)(value >> 8);
                byte chksum = 0;

                for (int j = 0; j < 8; j++)
                {
                    chksum ^= message[j];
                }
                message[8] = chksum;
                message[9] = (byte)~chksum;

                try
                {
                    DataCollector collector = new DataCollector(ref sp, ref response);
                    collector.StartListening();

                    sp.Write(message, 0, message.Length);
                    // manchmal keine Antwort auf RAS reset send 
                    if (start == 75)
                    {
                        // For start 75 the method waits a full ReadTimeout of 4200 ms without
                        // checking for a reply, then closes sp and replaces it with a fresh port.
                        // It returns true, and busStatus keeps its previous text. Callers must
                        // call Open again before the next bus operation.
                        Thread.Sleep(sp.ReadTimeout);
                        collector.ClearDataBuffer();
                        this.sp.Close();
                        this.sp = new SerialPort();
                        return true;
                    }
                    while (!collector.timer_elapsed)
                    {
                        if (collector.checkResponse())
                        {
                            collector.Dispose();
                            busStatus = "Sollwert geschrieben";
                            return true;
                        }
                    }
                    collector.ClearDataBuffer();
                    collector.Dispose();
                    busStatus = collector.error_status;
                    return false;
                }
                catch (Exception ex)
                {
                    busStatus = "Fehler beim Setzen: " + ex.Message;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet.";
                return false;
            }
        }

        /// <summary>
        /// Pause in milliseconds used after the upload header and after each 512-byte block, chosen
        /// from the current baud rate. 9600 gives 1350 ms; rates not listed, such as 1200 or
        /// 115200, fall back to 4700.
        /// </summary>
        int BlockTimeout()
        {
            switch (sp.BaudRate)
            {
                case 2400: return 4700;
                case 4800: return 2500;
                case 9600: return 1350;
                case 19200: return 880;
                case 38400: return 640;
                case 57600: return 370;
                default: return 4700;
            }
        }

        /// <summary>
        /// Sends a header carrying the file length, then streams the file in 512-byte blocks
        /// without reading any reply. Cancellation sets args.Cancel and returns true. The length is
        /// big endian in bytes 5 to 8, so 1300 gives 0, 0, 5, 20.
        /// </summary>
        public bool Upload(UInt16 address, Byte[] file, uint file_length, ref Form2 form2, bool is_MR08, ref BackgroundWorker bgw, ref DoWorkEventArgs args)
        {
            // Copied to a local because C# does not allow a ref parameter to be captured in the
            // lambdas that update the form below.
            Form2 _form2 = form2;

            if (sp.IsOpen)
            {
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                byte[] message;
                // Without is_MR08, the header has 11 bytes and ends in the XOR/complement trailer
                // over bytes 0 to 8. With is_MR08 it has 9 bytes and no checksum.
                if (!is_MR08)
                {
                    message = new byte[11];
                }
                else
                {
                    message = new byte[9];
                }

                byte chksum;
                int adr1 = address / 256;
                int adr2 = address % 256;
                uint data_size;
                int sliding_index_source;
                int sliding_index_destination;

                message[0] = 84;      //'T'
                message[1] = (byte)adr1;
                message[2] = (byte)adr2;
                message[3] = 0;
                message[4] = 0;
                message[5] = (byte)((file_length >> 24) & 255);
                message[6] = (byte)((file_length >> 16) & 255);
                message[7] = (byte)((file_length >> 8) & 255);
                message[8] = (byte)((file_length >> 0) & 255);
                if (!is_MR08)
                {
                    chksum = 0;
                    for (int i = 0; i < 9; i++)
                    {
                        chksum ^= message[i];
                    }
                    message[9] = chksum;
                    message[10] = (byte)~chksum;
                }
                try
                {
                    sp.Write(message, 0, message.Length);

                    sliding_index_source = 0;
                    uint block_timeout = (uint)BlockTimeout();
                    // Waits one block timeout after the header before the first data block is
                    // sent.
                    Thread.Sleep((int)block_timeout);

                    data_size = file_length;
                    byte[] data_block = new byte[512];
                    sliding_index_destination = 0;

                    // data_size is unsigned and drops by the block sent per pass; the last block
                    // holds only the bytes that remain, so file needs file_length bytes.
                    while (data_size > 0)
                    {
                        if (bgw.CancellationPending == true)
                        {
                            args.Cancel = true;
                            return true;
                        }
                        else
                        {
                            // With file_length 1300 the blocks are 512, 512 and 276 bytes.
                            // data_size falls to 788, then 276, then 0, which ends the loop
                            // without unsigned underflow.
                            int block_length = (int)Math.Min(512, data_size);
                            // The destination index stays 0, so data_block is reused for each
                            // block while the source offset grows by 512 per pass.
                            Array.Copy(file, sliding_index_source, data_block, sliding_index_destination, block_length);
                            sp.Write(data_block, 0, block_length);
                            sliding_index_source = sliding_index_source + 512;
                            data_size = data_size - (uint)block_length;
                            // Upload runs on the BackgroundWorker thread, so Invoke marshals the
                            // label and progress bar updates onto the UI thread and blocks until
                            // they run. For 1300 bytes the label shows 1, 2 and then 3.
                            // PerformStep advances by the bar's Step, so the caller must size
                            // Maximum and Step to the block count.
                            _form2.lbl_current.Invoke(new Action(() => _form2.lbl_current.Text = (Convert.ToString(sliding_index_source / 512))));
                            _form2.progressBar_upload.Invoke(new Action(() => _form2.progressBar_upload.PerformStep()));
                            Thread.Sleep((int)block_timeout);
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    busStatus = "Fehler beim Upload: " + ex.Message;
                    return false;
                }
            }
            else
            {
                busStatus = "Serial Port nicht geöffnet.";
                return false;
            }
        }

        /// <summary>
        /// Reads a fixed number of bytes synchronously: 1208 for S or L and 706 for I. Any other
        /// telegram reads nothing. The array must be at least that long, and each ReadByte can
        /// throw TimeoutException after the 4200 ms read timeout.
        /// </summary>
        void GetResponse(ref Byte[] response, string telegramm)
        {
            if (telegramm == "S" || telegramm == "L")
            {
                for (int i = 0; i < 1208; i++)
                {
                    response[i] = (byte)sp.ReadByte();
                }
                return;
            }
            else if (telegramm == "I")
            {
                for (int i = 0; i < 706; i++)
                {
                    response[i] = (byte)sp.ReadByte();
                }
            }
        }

        /// <summary>
        /// XORs the first laenge - 2 bytes and stores the result and its complement in CRC. This is
        /// the same trailer scheme the outgoing requests use.
        /// </summary>
        void DoppelCRC(List<byte> message, int laenge, ref byte[] CRC)           // Checksumberechnung nur für Lesen (typ2!)
        {
            byte chksumxor = 0;
            for (int i = 0; i < laenge - 2; i++)
            {
                chksumxor ^= message[i];
            }
            CRC[0] = chksumxor;
            CRC[1] = (byte)~chksumxor;
        }

        bool CheckChecksum(List<byte> response, int type, string telegramm)
        {
            int laenge = 0;
            if (type == 0 && telegramm == "V")
            {
                laenge = 872;
            }
            else if ((type == 0 && telegramm == "S") || (telegramm == "L"))
            {
                laenge = 1208;
            }
            else if (type == 0 && telegramm == "I")
            {
                laenge = 706;
            }
            byte[] CRC = new byte[2];
            DoppelCRC(response, laenge, ref CRC);
            if (CRC[0] == response[laenge - 2] && CRC[1] == response[laenge - 1])
            {
                return true;
            }
            return false;
        }
    }
}
