/*
 * Sends binary telegrams to devices over one TCP connection and reads their replies. Each device
 * is addressed by a 16-bit slave id. Most requests build a byte array that starts with a command
 * letter, then the slave id's high byte and low byte, and usually ends with an XOR checksum
 * followed by its bitwise complement. The request is written, the thread sleeps, and a single read
 * of up to 1208 bytes is handed to DataCollector for validation. The constructor opens the client
 * and stream, and every method reuses them one after another. conn_status is overwritten with a
 * text describing the latest outcome. Upload streams a file in 512-byte blocks and reports
 * progress to a Form2 through Invoke.
 */
namespace ParameterTool.Kommunikation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;
    using System.Net.Sockets;
    using System.Data;
    using System.Net;
    using ParameterTool.Funktionalität;

    public class TcpComm
    {
        /// <summary>
        /// The connection and its stream are shared by all request methods; reconnect replaces
        /// both.
        /// </summary>
        TcpClient client;
        NetworkStream stream;
        /// <summary>
        /// Status text that most operations overwrite to describe their last result, for callers to
        /// read or display.
        /// </summary>
        public string conn_status;
        /// <summary>
        /// Kept after construction so reconnect can reach the same endpoint again.
        /// </summary>
        private IPAddress ip_address;
        private int port_;

        public TcpComm(string IPAdress, int port)
        {
            // Parse throws on a malformed address, and Connect blocks and throws if the endpoint
            // cannot be reached, so construction fails instead of producing an unconnected object.
            this.ip_address = System.Net.IPAddress.Parse(IPAdress);
            this.port_ = port;
            this.client = new TcpClient();
            client.ReceiveTimeout = 3000; // Timeout wenn innerhalb 3 sekunden keine antwort mehr kommt
            this.client.Connect(ip_address, port_);
            this.stream = client.GetStream();
        }

        public void reconnect()
        {
            // Opens a new client to the stored endpoint with the same 3-second receive timeout;
            // later requests write to the new stream.
            this.client = new TcpClient();
            client.ReceiveTimeout = 3000; // Timeout wenn innerhalb 3 sekunden keine antwort mehr kommt
            this.client.Connect(ip_address, port_);
            this.stream = client.GetStream();
        }

        public void close()
        {
            // Closes the stream before the client; request methods fail after this until reconnect
            // is called.
            stream.Close();
            client.Close();
        }

        public int readParameter(ushort slave_id, string telegramm, ref List<byte> response)
        {
            // Cleared first so the list holds only this reply; the caller's list is refilled in
            // place.
            response.Clear();

            byte[] tcp_data = new byte[10];    // 10 Bytes große Tcp-Liste für Para Telegramm

            // Example: slave id 300 gives high byte 1 and low byte 44, sent big-endian in bytes 1
            // and 2, the same split every telegram here uses.
            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;
            
            tcp_data[0] = 0x50;     // 'P'   
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;

            //Welcher Erweiterte Telegramm Typ gesendet werden soll, wird hier angegeben. Wandelt hier selbst die Chars in ihre Einzelnen Bytes um.
            if (telegramm == "S")
                tcp_data[3] = 0x53; // 'S'
            else if (telegramm == "I")
                tcp_data[3] = 0x49; // 'I'
            else if (telegramm == "L")
                tcp_data[3] = 0x4C; // 'L'
            else if (telegramm == "V")
                tcp_data[3] = 0x56; // 'V' 

            // A telegram string other than S, I, L or V leaves byte 3 at its default of zero;
            // bytes 4 to 7 are the same for every read request.
            tcp_data[4] = 0x01;
            tcp_data[5] = 0x01;
            tcp_data[6] = 0x64;     // 'd'
            tcp_data[7] = 0x41;     // 'A'

            // Berechnung des CHK 
            byte temp_chks = 0;
            // The checksum is the XOR of bytes 0 to 7, and byte 9 holds its complement, so bytes 8
            // and 9 always XOR to 0xFF; for example 0x3A gives 0x3A and 0xC5.
            for (int i = 0; i < 8; i++) temp_chks = (byte)(temp_chks ^ tcp_data[i]);
            tcp_data[8] = temp_chks;
            tcp_data[9] = (byte)(~temp_chks);

            // Das hier ist einfach eine Instanz dieser Klasse, damit wir hinterher die Methoden der DataCollector-Klasse nutzen können
            DataCollector dc = new DataCollector();
            // Datenstrom wird hier geschrieben
            stream.Write(tcp_data, 0, tcp_data.Length);
            // Set only after Write returned, so this text means the request left the socket.
            conn_status = telegramm + "-Telegram zum Client geschrieben";
            // The fixed one-second pause gives the device time to answer before the single Read;
            // the 3-second receive timeout covers any further delay.
            Thread.Sleep(1000);
            
            // Read returns what has arrived so far, up to 1208 bytes, and the array is trimmed to
            // that count, so response holds exactly this read; if nothing arrives within the
            // timeout, Read throws an IOException.
            byte[] data = new byte[1208];


            //Datenstrom wird hier gelesen
            Array.Resize(ref data, stream.Read(data, 0, data.Length));
            response.AddRange(data);

            //Hier wird die Checksumme überprüft durch die CheckResponse methode.
            bool check_result = dc.checkResponse(ref response);

            if (check_result == true)
            {
                conn_status = "Parameter: Response vom Client entgegengenommen";
                // Returns the reply length on success; 0 means the checksum check failed.
                return response.Count;
            }
            else
            {
                conn_status = "Parameter: Keine Response vom Client erhalten";
                return 0;
            }
        }

        /// <summary>
        /// Requests the name list with a B telegram; unlike readParameter, the list is not cleared
        /// first, so the reply is appended after anything already in response.
        /// </summary>
        public Boolean getHKnames(ref List<byte> response, UInt16 slave_id)
        {

            // Two bytes longer than a read request because fixed bytes 8 and 9 come before the
            // checksum.
            byte[] tcp_data = new byte[12];
            
            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;
            
            tcp_data[0] = 0x50;     // 'P'
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;

            // Jetzt müssen wir dem Tcp Client mitteilen, welchen Telegramm-Type wir benötigen. In unserem Fall wird das Telegramm der Heizkreisnamen gebraucht.
            // Das B-Telegramm wird hier also zu dem Tcp-Server gesendet
            tcp_data[3] = 0x42;     // 'B'
            tcp_data[4] = 0x01;
            tcp_data[5] = 0x00;     
            tcp_data[6] = 0x64;     // 'd'
            tcp_data[7] = 0x41;     // 'A'
            tcp_data[8] = 0x80;
            tcp_data[9] = 0x00;

            // Berechnung des CHK 
            Byte temp_chks = 0;
            // The checksum covers bytes 0 to 9, and its complement goes in byte 11.
            for (int i = 0; i < 10; i++) temp_chks = (Byte)(temp_chks ^ tcp_data[i]);
            tcp_data[10] = temp_chks;
            tcp_data[11] = (Byte)(~temp_chks);
            

            DataCollector dc = new DataCollector();

            //Datenstrom wird hier geschrieben
            this.stream.Write(tcp_data, 0, tcp_data.Length);
            this.conn_status = "Heizkreisnamen: B-Telegram zum Client geschrieben";
            Thread.Sleep(1000);


            byte[] data = new byte[1208];

            
            //Datenstrom wird hier gelesen
            Array.Resize(ref data, stream.Read(data, 0, data.Length));
            // The trimmed reply is appended as received and then validated by checkResponse.
            response.AddRange(data);

            //Hier wird die Checksumme überprüft durch die CheckResponse methode.
            Boolean check_result = dc.checkResponse(ref response);

            if ( check_result == true )
            {
                this.conn_status = "Heizkreisnamen: Response vom Client entgegengenommen";
                return true;
            }
            else
            {
                this.conn_status = "Heizkreisnamen: Keine Response vom Client erhalten";
                return false;
            }
        }

        /// <summary>
        /// Sends a five-byte Q telegram with no checksum, and the reply is validated by
        /// checkQueryResponse instead of checkResponse.
        /// </summary>
        public Boolean ReadQuery(UInt16 slave_id, ref List<byte> response)
        {
            response.Clear();

            byte[] tcp_data = new byte[5];

            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;
            
            tcp_data[0] = 0x51;     // 'Q'
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;
            // Bytes 3 and 4 are sent as zero, and there is no checksum pair.
            tcp_data[3] = 0x00;
            tcp_data[4] = 0x00;

            // Das hier ist einfach eine Instanz dieser Klasse, damit wir hinterher die Methoden der DataCollector-Klasse nutzen können
            DataCollector dc = new DataCollector();
            //Datenstrom wird hier geschrieben
            stream.Write(tcp_data, 0, tcp_data.Length);
            // Same one-second pause and single read as the other requests, but no status text is
            // set before reading.
            Thread.Sleep(1000);


            byte[] data = new byte[1208];
            //Datenstrom wird hier gelesen
            Array.Resize(ref data, stream.Read(data, 0, data.Length));
            response.AddRange(data);


            //Hier wird die Checksumme überprüft durch die CheckResponse methode.
            Boolean check_result = dc.checkQueryResponse(ref response);

            if (check_result == true)
            {
                // Reuses the status texts of the name request, so a caller cannot tell from
                // conn_status which request produced them.
                this.conn_status = "Heizkreisnamen: Response vom Client entgegengenommen";
                return true;
            }
            else
            {
                this.conn_status = "Heizkreisnamen: Keine Response vom Client erhalten";
                return false;
            }
        }

        /// <summary>
        /// Sets the device clock to the local time. Only the write happens, and no reply is read,
        /// so true means only that the write did not throw.
        /// </summary>
        public Boolean SetUhr(ushort slave_id)
        {
            byte[] tcp_data = new byte[14];
            
            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;

            
            // Captured once so that all clock fields come from the same instant.
            DateTime aktuelleZeitundDatum = DateTime.Now;

            tcp_data[0] = 0x53;     // 'S'
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;
            tcp_data[3] = 0x55;     // 'U'
            tcp_data[4] = 0x30;     // '0'
            tcp_data[5] = 0x30;     // '0'
            // Field order is minute, hour, day, month, weekday, year; the weekday is the DayOfWeek
            // enum value, where Sunday is 0.
            tcp_data[6] = (byte)aktuelleZeitundDatum.Minute;
            tcp_data[7] = (byte)aktuelleZeitundDatum.Hour;
            tcp_data[8] = (byte)aktuelleZeitundDatum.Day;
            tcp_data[9] = (byte)aktuelleZeitundDatum.Month;
            tcp_data[10] = (byte)aktuelleZeitundDatum.DayOfWeek;
            // Only the year modulo 2000 is sent, truncated to one byte.
            tcp_data[11] = (byte)(aktuelleZeitundDatum.Year % 2000);

            Byte temp_chks = 0;
            // The XOR covers bytes 0 to 11, and the checksum and its complement go in bytes 12 and
            // 13.
            for (int i = 0; i < 12; i++) temp_chks = (Byte)(temp_chks ^ tcp_data[i]);
            tcp_data[12] = temp_chks;
            tcp_data[13] = (Byte)(~temp_chks);

            try
            {
                this.stream.Write(tcp_data, 0, tcp_data.Length);
                this.conn_status = "Uhrzeit wurde gesetzt.";
                return true;
            }
            catch (Exception ex)
            {
                this.conn_status = "Fehler beim Setzen: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes HKname as entry hk on the device at address with an S/M telegram, then reads back
        /// the returned name list and compares entry hk to confirm the write.
        /// </summary>
        public Boolean SetHKnames(string HKname, int hk, UInt16 address)
        {
            byte[] tcp_data = new byte[28];
            
            // The space fill pads the name field, so a short name is sent with trailing spaces up
            // to byte 25.
            for (int i = 0; i < tcp_data.Length; i++)
                tcp_data[i] = 0x20;     // alle tcp_data auf ' ' setzen

            List<Byte> response = new List<Byte>();

            // The accumulator is 16-bit, but an XOR of bytes never exceeds 0xFF, so the byte cast
            // below loses nothing.
            UInt16 temp_chks = 0;
            int address_Hi = address / 256;
            int address_Lo = address % 256;
            tcp_data[0] = 0x53;     // 'S'
            tcp_data[1] = (byte)address_Hi; 
            tcp_data[2] = (byte)address_Lo;     
            tcp_data[3] = 0x4D;     // 'M'
            tcp_data[4] = 0x15;
            tcp_data[5] = 0x00;
          
            // Indices 0 to 9 map to fixed codes; any other index is computed as 0xE1 minus hk, so
            // hk 10 gives 0xD7.
            switch (hk)
            {
                case 0: tcp_data[6] = 0xE1; break;  // 'á'  
                case 1: tcp_data[6] = 0xE0; break;  // 'à'
                case 2: tcp_data[6] = 0xDF; break;  // 'ß'
                case 3: tcp_data[6] = 0xDE; break;  // 'Þ'
                case 4: tcp_data[6] = 0xDD; break;  // 'Ý'
                case 5: tcp_data[6] = 0xDC; break;  // 'Ü'
                case 6: tcp_data[6] = 0xDB; break;  // 'Û'
                case 7: tcp_data[6] = 0xDA; break;  // 'Ú'
                case 8: tcp_data[6] = 0xE3; break;  // 'ã'
                case 9: tcp_data[6] = 0xE2; break;  // 'â'
                default: tcp_data[6] = (byte)(0xE1 - hk); break;
            }
            tcp_data[7] = 0x03;
            // Each char is cast to its low byte and placed from byte 8 on; up to 18 characters fit
            // before the checksum at byte 26.
            for (int i = 8; i < HKname.Length+8 ; i++)
                tcp_data[i] = (byte)HKname[i-8];
    
            // The checksum covers bytes 0 to 25, including the padded name.
            for (int i = 0; i < 26; i++) 
                temp_chks ^= tcp_data[i];
            
            tcp_data[26] = (Byte)(temp_chks);
            tcp_data[27] = (Byte)(~temp_chks);

            DataCollector dc = new DataCollector();
            // DataHandler parses the reply into HKnames, and the write is verified against that
            // parsed list.
            DataHandler data_handler = new DataHandler();
            List<HKname> HKnames = new List<HKname>();
            this.stream.Write(tcp_data, 0, tcp_data.Length);
            Thread.Sleep(1000);

            byte[] data = new byte[1208];
            Array.Resize(ref data, this.stream.Read(data, 0, data.Length));
            // The response list is local here, so the caller never sees the raw reply.
            response.AddRange(data);

            Boolean check_result = dc.checkResponse(ref response);

            if ( check_result == true )
            {
              
                // The reply is parsed as an M telegram; a parse failure skips the name comparison
                // and falls through to the failure status below.
                bool check_handle_resp = data_handler.HandleTelegramm("M", HKnames, response);

                if (check_handle_resp == true)
                {
                    // With more than 8 names returned, entry hk is compared after Trim, so the
                    // padding spaces sent above do not cause a mismatch.
                    if (HKnames.Count > 8)
                    {
                        if (HKnames[hk].Name.Trim() == HKname.Trim())
                        {
                            this.conn_status = "Heizkreisbezeichnung geschrieben";
                            return true;
                        }
                        else
                        {
                            this.conn_status = "Heizkreisbezeichnung nicht korrekt geschrieben";
                            return false;
                        }
                    }
                    else if (hk > 7)    // Fehler für HK7, weil Firmware zu alt
                    {
                        this.conn_status = "Error Firmware Speicherbez.";
                        return false;
                    }
                    else
                    {
                        if (hk < 7)
                        {
                            // With a short list, indices 0 to 6 are verified the same way, but a
                            // mismatch leaves conn_status empty.
                            if (HKnames[hk].Name.Trim() == HKname.Trim())
                            {
                                this.conn_status = "Heizkreisbezeichnung geschrieben";
                                return true;
                            }
                            else
                            {
                                this.conn_status = "";
                                return false;
                            }
                        }
                        // Reached only for hk equal to 7 with a short list: the result is false
                        // with an empty status.
                        this.conn_status = "";
                        return false;
                    }
                }
                // Reached when HandleTelegramm reports failure.
                this.conn_status = "Heizkreisbezeichnung nicht korrekt geschrieben";
                return false;
            }
            else
            {
                this.conn_status = "Heizkreisbezeichnung: Checksumme inkorrekt";
            }
            return false;
        }

        /// <summary>
        /// Indices 0 to 11 map to standard rates, for example 5 to 9600; any other index parses the
        /// Werte column of row 75 in DPKT and throws if that text is not an integer.
        /// </summary>
        public Int32 GetBaudRate(short index, DataTable DPKT)
        {
            switch (index)
            {
                case 0: return 300;
                case 1: return 600;
                case 2: return 1200;
                case 3: return 2400;
                case 4: return 4800;
                case 5: return 9600;
                case 6: return 14400;
                case 7: return 19200;
                case 8: return 28800;
                case 9: return 38400;
                case 10: return 57600;
                case 11: return 115200;
                default: return Int32.Parse(DPKT.Rows[75]["Werte"].ToString());
            }
        }

        /// <summary>
        /// Writes one 16-bit value at offset; byte 3 is S normally, or V when is_MR08 is set.
        /// </summary>
        public Boolean SendPar(UInt16 slave_id, UInt16 offset, short value, Boolean is_MR08)
        {
            byte[] tcp_data = new byte[10];
            List<Byte> response = new List<Byte>();

            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;

            int offsetHi = offset / 256;
            int offsetLo = offset % 256;

            tcp_data[0] = 0x53;     // 'S'
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;
            if(!is_MR08)
                tcp_data[3] = 0x53;     // 'S'
            else
                tcp_data[3] = 0x56;     // 'V'
            // Offset and value are sent low byte first, unlike the slave id: offset 0x0123 becomes
            // 0x23, 0x01, and value -2 becomes 0xFE, 0xFF.
            tcp_data[4] = (byte)offsetLo;
            tcp_data[5] = (byte)offsetHi;
            tcp_data[6] = (byte)value;
            tcp_data[7] = (byte)(value >> 8);

            Byte temp_chks = 0;
            for (int i = 0; i < 8; i++) temp_chks = (Byte)(temp_chks ^ tcp_data[i]);
            tcp_data[8] = temp_chks;
            tcp_data[9] = (Byte)(~temp_chks);


            DataCollector dc = new DataCollector();
            this.stream.Write(tcp_data, 0, tcp_data.Length);
            // Same one-second pause and single read; only the checksum of the reply decides
            // success.
            Thread.Sleep(1000);

            byte[] data = new byte[1208];
            Array.Resize(ref data, this.stream.Read(data, 0, data.Length));
            response.AddRange(data);

            Boolean check_result = dc.checkResponse(ref response);

            if ( check_result == true)
            {
                this.conn_status = "Sollwert geschrieben";
                return true;
            }
            else
            {
                this.conn_status = "Sollwert-Setting: Checksumme inkorrekt";
            }

            return false;
        }

        /// <summary>
        /// Chooses the pause in milliseconds between upload blocks from the setting in row 75 of
        /// DPKT, for example 5 gives 1350; unlisted values fall back to 4700, the same as 3; a
        /// non-integer throws.
        /// </summary>
        public int BlockTimeout(DataTable DPKT)
        {
            int Timeout;

            switch (int.Parse(DPKT.Rows[75]["Werte"].ToString()))
            {
                case 3: Timeout = 4700;
                    break;
                case 4: Timeout = 2500;
                    break;
                case 5: Timeout = 1350;
                    break;
                case 7: Timeout = 880;
                    break;
                case 9: Timeout = 640;
                    break;
                case 10: Timeout = 370;
                    break;
                default: Timeout = 4700;
                    break;
            }

            return Timeout;
        }

        /// <summary>
        /// Sends a T header carrying the file length, then the file in 512-byte blocks with a pause
        /// after each; runs inside a BackgroundWorker and updates Form2 controls through Invoke.
        /// </summary>
        public bool Upload(ushort slave_id, byte[] file, uint file_length, ref Form2 form2, bool is_MR08, DataTable DPKT, ref BackgroundWorker bgw, ref DoWorkEventArgs args)
        {
           
            // Copied to a local because lambdas cannot capture ref parameters, and the Invoke
            // callbacks below need the form.
            Form2 _form2 = form2;
            byte[] tcp_data; 

            // The non-MR08 header is 11 bytes with a checksum pair; the MR08 header stops after
            // the length at 9 bytes.
            if(!is_MR08)
                tcp_data = new byte[11];
            else
                tcp_data = new byte[9];

            int slaveHi = slave_id / 256;
            int slaveLo = slave_id % 256;

            tcp_data[0] = 0x54;     // 'T'
            tcp_data[1] = (byte)slaveHi;
            tcp_data[2] = (byte)slaveLo;
            tcp_data[3] = 0x00;
            tcp_data[4] = 0x00;
            

            // The length is sent big-endian: 1300, which is 0x514, becomes 00 00 05 14 in bytes 5
            // to 8.
            tcp_data[5] = (byte)((file_length >> 24) & 0x000000FF);          // MSB an der Stelle 5
            tcp_data[6] = (byte)((file_length >> 16) & 0x000000FF);          // Byte 2
            tcp_data[7] = (byte)((file_length >> 8) & 0x000000FF);           // Byte 3
            tcp_data[8] = (byte)((file_length >> 0) & 0x000000FF);           // LSB an der Stelle 8
            

            if(!is_MR08)
            {
                byte temp_chks = 0;
                // XOR of header bytes 0 to 8, with its complement following in byte 10.
                for (int i = 0; i < 9; i++)
                    temp_chks ^= tcp_data[i];

                tcp_data[9] = temp_chks;
                tcp_data[10] = (byte)~(temp_chks);
            }

            try
            {
                //Hier das Erweiterte Telegramm an die RV senden.
                stream.Write(tcp_data, 0, tcp_data.Length);


                //Hier benötigen wir einen Timeout je nach gewähltem Baudrate
                int block_timeout = BlockTimeout(DPKT);
                // The same pause is used after the header and after every block, so slower
                // settings stretch the whole upload.
                Thread.Sleep(block_timeout);


                uint remaining_length = file_length;
                byte[] data = new byte[512];

                // The destination index stays 0, so each block overwrites the start of data; the
                // source index moves forward 512 each pass.
                int sliding_index_source = 0;
                int sliding_index_dest = 0;
                while (remaining_length > 0)
                {
                    //Hier wird geschaut, ob der Nutzer abgebrochen hat, falls ja return true.

                    if (bgw.CancellationPending == true)
                    {
                        // Cancelling returns true with args.Cancel set, so the caller must check
                        // Cancel to tell it apart from completion; blocks already written stay
                        // sent.
                        args.Cancel = true;
                        return true;
                    }

                    // Der letzte Block kann kürzer als 512 Bytes sein
                    int block_length = (int)Math.Min(512, remaining_length);
                    // Example: 1300 bytes go out as blocks of 512, 512 and 276, after which
                    // remaining_length reaches 0 and the loop ends.
                    Array.Copy(file, sliding_index_source, data, sliding_index_dest, block_length);

                    stream.Write(data, 0, block_length);
                    sliding_index_source += 512;
                    remaining_length -= (uint)block_length;

                    // Invoke runs on the UI thread and waits for it; the label shows the number of
                    // blocks sent so far, 1, 2, 3 for the example above.
                    form2.lbl_current.Invoke(new Action(()=>
                    {
                        _form2.lbl_current.Text = (sliding_index_source / 512).ToString();
                    }));

                    form2.progressBar_upload.Invoke(new Action(()=>
                    {
                        // Advances the bar by its configured step once per block.
                        _form2.progressBar_upload.PerformStep();
                    }));

                    // Also waits after the last block before returning.
                    Thread.Sleep(block_timeout);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from writing or from Invoke, ends the upload with false and its
                // message in conn_status.
                conn_status = "Fehler beim Upload: " + ex.Message;
                return false;
            }
        }
    }
}
