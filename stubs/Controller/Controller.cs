// Stand-in for the heating controller (a device, not rebuilt): plays an MR_12 (or, with --mr08, an
// MR_08) over TCP on 127.0.0.1. It keeps one 16-bit word per DP and ten circuit names, answers
// the read, name and query telegrams from that memory, applies set-value, name and clock
// telegrams to it, takes firmware uploads, and prints one line per telegram.
// Start: mono ControllerStandIn.exe <port> [--mr08]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

class Controller
{
    static short[] memory = new short[1201];
    static string[] names = { "Wohnung EG", "Wohnung OG", "Buero", "Werkstatt", "Halle", "Lager", "Garage", "Wintergarten", "Speicher Nord", "Speicher Sued" };
    static bool mr08;
    static DateTime clockSet = new DateTime(2026, 1, 1, 0, 0, 0);
    static DateTime clockSetAt = DateTime.Now;

    static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        mr08 = args.Contains("--mr08");
        for (int i = 1; i <= 1200; i++)
            memory[i] = 32766;
        foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "memory.txt")).Where(l => !l.StartsWith("#")))
        {
            string[] range = line.Split('=')[0].Split('-');
            for (int i = int.Parse(range[0]); i <= int.Parse(range[range.Length - 1]); i++)
                memory[i] = short.Parse(line.Split('=')[1]);
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Regler-Stand-in ({0}) hört auf 127.0.0.1:{1}", mr08 ? "MR_08" : "MR_12", port);
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Console.WriteLine("Verbindung von {0}", client.Client.RemoteEndPoint);
                try
                {
                    Serve(client.GetStream());
                }
                catch (Exception e)
                {
                    Console.WriteLine("Verbindung beendet: {0}", e.Message);
                }
            }
        }
    }

    static byte[] Read(NetworkStream stream, int count)
    {
        byte[] data = new byte[count];
        for (int done = 0; done < count;)
        {
            int n = stream.Read(data, done, count - done);
            if (n == 0)
                throw new IOException("Gegenstelle hat die Verbindung geschlossen");
            done += n;
        }
        return data;
    }

    // Appends X (XOR of all bytes) and ~X.
    static byte[] WithChecksum(List<byte> telegram)
    {
        byte x = 0;
        foreach (byte b in telegram)
            x ^= b;
        telegram.Add(x);
        telegram.Add((byte)~x);
        return telegram.ToArray();
    }

    static byte[] Words(byte letter, int first, int last)
    {
        DateTime now = clockSet + (DateTime.Now - clockSetAt);
        memory[733] = (short)(now.Hour * 100 + now.Minute);
        memory[734] = (short)(now.Day * 100 + now.Month);
        List<byte> reply = new List<byte> { (byte)'p', 0, 0, letter, 0, 0 };
        for (int i = first; i <= last; i++)
        {
            reply.Add((byte)memory[i]);
            reply.Add((byte)(memory[i] >> 8));
        }
        return WithChecksum(reply);
    }

    static byte[] Names()
    {
        List<byte> reply = new List<byte> { (byte)'p', 0, 0, (byte)'B', 0, 0, 0, 0 };
        foreach (string name in names)
        {
            reply.AddRange(Encoding.ASCII.GetBytes(name));
            reply.Add(0);
        }
        return WithChecksum(reply);
    }

    static void Serve(NetworkStream stream)
    {
        while (true)
        {
            byte[] head = Read(stream, 4);
            byte[] reply = null;
            char type = (char)head[0], sub = (char)head[3];
            if (type == 'Q')
            {
                Read(stream, 1);
                // Byte 4 is '8' for an MR_08; CR LF CR starts at byte 19 (MR_12) or 20 (MR_08).
                List<byte> q = Encoding.ASCII.GetBytes(("QxxM" + (mr08 ? "8" : "2") + " V1.23 R004").PadRight(mr08 ? 20 : 19)).ToList();
                q[1] = head[1];
                q[2] = head[2];
                q.AddRange(new byte[] { 0x0D, 0x0A, 0x0D });
                reply = q.ToArray();
                Console.WriteLine("Q: Reglertyp {0}", mr08 ? "MR_08" : "MR_12");
            }
            else if (type == 'P' && sub == 'B')
            {
                Read(stream, 8);
                reply = Names();
                Console.WriteLine("B: {0} Heizkreisnamen gesendet", names.Length);
            }
            else if (type == 'P')
            {
                Read(stream, 6);
                if (sub == 'S') reply = Words((byte)'S', 1, 600);
                else if (sub == 'L') reply = Words((byte)'L', 601, 1200);
                else if (sub == 'V') reply = Words((byte)'V', 1, 432);
                else if (sub == 'I') reply = Words((byte)'I', 601, 949);
                Console.WriteLine("P{0}: {1} Bytes gesendet", sub, reply == null ? 0 : reply.Length);
            }
            else if (type == 'S' && (sub == 'S' || sub == 'V'))
            {
                byte[] rest = Read(stream, 6);
                int offset = rest[0] + rest[1] * 256;
                memory[offset + 1] = (short)(rest[2] + rest[3] * 256);
                Console.WriteLine("S{0}: DP {1} = {2}", sub, offset + 1, memory[offset + 1]);
                if (offset != 75)
                    reply = WithChecksum(new List<byte> { (byte)'s', head[1], head[2], (byte)sub, rest[0], rest[1] });
            }
            else if (type == 'S' && sub == 'U')
            {
                byte[] rest = Read(stream, 10);
                clockSet = new DateTime(2000 + rest[7], rest[5], rest[4], rest[3], rest[2], 0);
                clockSetAt = DateTime.Now;
                Console.WriteLine("U: Uhrzeit gesetzt auf {0:dd.MM.yyyy HH:mm}", clockSet);
            }
            else if (type == 'S' && sub == 'M')
            {
                byte[] rest = Read(stream, 24);
                int slot = rest[2] == 227 ? 8 : rest[2] == 226 ? 9 : 225 - rest[2];
                names[slot] = Encoding.ASCII.GetString(rest, 4, 18).Trim();
                reply = Names();
                Console.WriteLine("M: Heizkreis {0} heißt \"{1}\"", slot, names[slot]);
            }
            else if (type == 'T')
            {
                byte[] rest = Read(stream, mr08 ? 5 : 7);
                int length = (rest[1] << 24) | (rest[2] << 16) | (rest[3] << 8) | rest[4];
                Upload(stream, length);
            }
            else
            {
                Console.WriteLine("Unbekanntes Telegramm {0}", BitConverter.ToString(head));
            }
            if (reply != null)
                stream.Write(reply, 0, reply.Length);
        }
    }

    // Takes the announced number of bytes; a pause of 3 s ends an upload that the program cancelled.
    static void Upload(NetworkStream stream, int length)
    {
        int received = 0, sum = 0;
        byte[] block = new byte[512];
        stream.ReadTimeout = 3000;
        try
        {
            while (received < length)
            {
                int n = stream.Read(block, 0, Math.Min(512, length - received));
                if (n == 0)
                    break;
                for (int i = 0; i < n; i++)
                    sum = (sum + block[i]) & 0xFFFF;
                received += n;
            }
        }
        catch (IOException)
        {
        }
        stream.ReadTimeout = Timeout;
        Console.WriteLine("T: Firmware {0} von {1} Bytes empfangen, Prüfsumme {2:X4}{3}", received, length, sum, received < length ? " (abgebrochen)" : "");
    }

    const int Timeout = System.Threading.Timeout.Infinite;
}
