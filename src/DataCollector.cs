/*
 * Gathers bytes arriving on a serial port into a byte list shared with the constructor's caller,
 * and judges whether they form a complete reply. StartListening hooks the port's DataReceived
 * event and starts a one-shot timer. When the timer fires, it sets timer_elapsed, and error_status
 * tells whether nothing arrived or the bytes failed the check. The check methods test either the
 * shared list under its lock or a list passed in. Dispose only unhooks the two handlers.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Timers;

namespace ParameterTool
{
    internal class DataCollector : IDisposable
    {
        private SerialPort _serialPort;
        public List<byte> _data;
        private System.Timers.Timer _timer;
        public bool timer_elapsed;
        public string error_status;


        public DataCollector()
        {
            
        }
        /// <summary>
        /// The port and list are stored as the same objects the caller holds, so bytes added here
        /// appear in the caller's list.
        /// </summary>
        public DataCollector(ref SerialPort serialPort, ref List<byte> data)
        {
            _serialPort = serialPort;
            _data = data;
        }

        /// <summary>
        /// Runs on the port's event thread and appends whatever bytes have arrived to the caller's
        /// list. The list is locked, as the caller checks and clears it on its own thread.
        /// </summary>
        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int bytesToRead = _serialPort.BytesToRead;
            byte[] newData = new byte[bytesToRead];
            _serialPort.Read(newData, 0, bytesToRead);

            lock (_data)
                _data.AddRange(newData);
        }



        public void StartListening()
        {
            _serialPort.DataReceived += SerialPortDataReceived;

            _timer = new System.Timers.Timer();
            // Lower baud rates wait longer: ReadTimeout is scaled by 57600 over BaudRate in
            // integer math. So 500 ms at 9600 baud gives 3000 ms, and at 115200 baud gives 250 ms.
            _timer.Interval = _serialPort.ReadTimeout * 57600 / _serialPort.BaudRate;
            _timer.Elapsed += OnTimedEvent;
            _timer.AutoReset = false;
            _timer.Enabled = true;
            // Cleared for this run; only OnTimedEvent sets it back to true.
            timer_elapsed = false;
        }

        public void ClearDataBuffer()
        {
            // Bytes pending on the port are read into a throwaway array, then both port buffers
            // are discarded, so the next reply starts from an empty list.
            int bytesToRead = _serialPort.BytesToRead;
            byte[] newData = new byte[bytesToRead];
            lock (_data)
                _data.Clear();
            _serialPort.Read(newData, 0, bytesToRead);
            _serialPort.DiscardInBuffer();
            _serialPort.DiscardOutBuffer();
        }

        /// <summary>
        /// Fires once, since AutoReset is false. Bytes collected mean a reply came but never
        /// passed the check.
        /// </summary>
        public void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (_data.Count == 0)
            {
                error_status = "Read Timeout. Adresse und Baudrate überprüfen. ";
            }
            else
            {
                error_status = "CRC Error. ";
            }
            timer_elapsed = true;

        }

        /// <summary>
        /// Passes when there are at least four bytes and the last two are the XOR of all earlier
        /// bytes and that XOR's complement. For example, 01 02 03 FC passes, since 01 XOR 02 is 03
        /// and its complement is FC.
        /// </summary>
        public bool checkResponse()
        {
            lock (_data)
            {
                byte[] crc = new byte[2];
                byte sum = 0;

                int count = _data.Count;
                if (count >= 4)
                {
                    for (int i = 0; i <= count - 3; i++)
                    {
                        sum ^= _data[i];
                    }

                    crc[0] = sum;
                    crc[1] = (byte)~sum;
                    if ((crc[0] == _data[count - 2]) && (crc[1] == _data[count - 1]))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Checks the reply as it was read: its last byte may be zero, the complement of 0xFF.
        /// </summary>
        public bool checkResponse(ref List<byte> data)
        {
            // Same XOR and complement check as the overload above, done on the given list without
            // locking it.
            if (data.Count == 0)
            {
                return false;
            }
            int i;
            byte[] crc = new byte[2];
            byte sum = 0;

            int count = data.Count;
            if (count >= 4)
            {
                for (i = 0; i <= count - 3; i++)
                {
                    sum ^= data[i];
                }

                crc[0] = sum;
                crc[1] = (byte)~sum;
                if ((crc[0] == data[count - 2]) && (crc[1] == data[count - 1]))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Checks a query reply: trailing zero bytes are trimmed, then a CR LF CR sequence must
        /// start at index 19 or 20.
        /// </summary>
        public bool checkQueryResponse(ref List<byte> data)
        {
            try
            {
                if (data.Count == 0)
                {
                    return false;
                }

                int i;
                for (i = data.Count - 1; i >= 0; i--)
                {
                    if (data[i] != 0x00)
                        break;
                }
                // Because data is passed by ref, the caller's variable now holds this trimmed
                // copy. An all-zero list leaves i at -1, becomes empty and fails the length check.
                data = data.GetRange(0, i + 1);
                if (i == 0)
                {
                    return false;
                }
                if (data.Count >= 22)
                {
                    // With exactly 22 bytes and no match at index 19, reading index 22 throws and
                    // the catch returns false.
                    if ((data[19] == 0x0D && data[20] == 0x0A && data[21] == 0x0D) || (data[20] == 0x0D && data[21] == 0x0A && data[22] == 0x0D))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Same pattern check, done on the shared list under its lock, without trimming trailing
        /// zeros.
        /// </summary>
        public bool checkQueryResponse()
        {
            lock (_data)
            {
                try
                {
                    if (_data.Count >= 22)
                    {
                        if ((_data[19] == 0x0D && _data[20] == 0x0A && _data[21] == 0x0D) || (_data[20] == 0x0D && _data[21] == 0x0A && _data[22] == 0x0D))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Unhooks both handlers so the port and timer stop calling into this object.
        /// StartListening must have run first, or _timer is null here.
        /// </summary>
        protected void Dispose(bool disposing)
        {

            if (disposing)
            {
                _serialPort.DataReceived -= SerialPortDataReceived;
                _timer.Elapsed -= OnTimedEvent;
            }
        }
    }
}
