/*
 * Checks the parameter rules against the embedded UG12 and UG08 schemas, driving the production
 * classes directly with no connection. Each test builds a fresh schema table with Schema, fills or
 * feeds it, and asserts the decoded texts, the encoded words, the observers' box texts or the
 * checksum verdict.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ParameterTool.Funktionalität;
using ParameterTool.Kommunikation;
using Xunit;

namespace ParameterTool.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the schema's row positions, decoding a reply, turning a shown
    /// text back into the controller's word, the observers' texts and the reply checksum.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Loads the named XML resource from the application's assembly and lets Load.GetSchema
        /// fill a new table, so each test starts from unfilled rows.
        /// </summary>
        private static DataTable Schema(string resource)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(typeof(Form2).Assembly.GetManifestResourceStream("ParameterTool.Resources.XML." + resource));
            TcpComm client = null;
            StringWrapper serial = new StringWrapper("");
            Dictionary<string, State> states = new Dictionary<string, State>();
            Dictionary<string, Dictionary<int, Dictionary<string, string>>> combos = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
            BoolWrapper mr08 = new BoolWrapper(false);
            DataTable dpkt = new DataTable();
            // Load takes its collaborators by ref, so they must be local variables; none of them
            // is used to read the schema.
            new Load(ref client, "1", ref serial, new DataSet(), ref states, ref combos, ref mr08).GetSchema(doc, dpkt);
            return dpkt;
        }

        [Fact]
        public void EveryDPOfATelegramStandsAtRowDPMinusOne()
        {
            DataTable mr12 = Schema("UG12.xml"), mr08 = Schema("UG08.xml");
            Assert.Equal(1200, mr12.Rows.Count);
            Assert.Equal(949, mr08.Rows.Count);
            foreach (DataTable dpkt in new[] { mr12, mr08 })
                for (int row = 0; row < dpkt.Rows.Count; row++)
                {
                    // ID is compared as a boxed int, so a stored long or string would fail even
                    // with the same number.
                    Assert.Equal(row + 1, dpkt.Rows[row]["ID"]);
                    Assert.NotEqual("", dpkt.Rows[row]["Interpretation"]);
                }
        }

        [Fact]
        public void AReplyIsDecodedWithItsFormatAndNotSetIsBlank()
        {
            DataTable dpkt = Schema("UG12.xml");
            // The reply is six header bytes, then 600 words for DP 1 to 600, then two trailing
            // bytes.
            List<byte> reply = new List<byte>(new byte[6]);
            for (int dp = 1; dp <= 600; dp++)
            {
                // Each word is written low byte first, so 730 becomes 0xDA, 0x02. Every other DP
                // gets 32766, which the test expects to show as blank.
                short word = dp == 12 ? (short)215 : dp == 219 ? (short)26 : dp == 265 ? (short)730 : dp == 102 ? (short)-35 : (short)32766;
                reply.Add((byte)word);
                reply.Add((byte)(word >> 8));
            }
            reply.AddRange(new byte[2]);
            Assert.True(new DataHandler().HandleTelegramm("S", dpkt, reply));
            // The decoded text of a DP lands in row DP minus one, so DP 12 is in row 11.
            Assert.Equal("21.5", dpkt.Rows[11]["Werte"]);
            Assert.Equal("2026", dpkt.Rows[218]["Werte"]);
            Assert.Equal("07:30", dpkt.Rows[264]["Werte"]);
            Assert.Equal("-0.35", dpkt.Rows[101]["Werte"]);
            // Row 12 is DP 13, which got 32766 and must decode to an empty string.
            Assert.Equal("", dpkt.Rows[12]["Werte"]);
        }

        [Fact]
        public void AShownTextGoesBackToTheControllersWord()
        {
            DataTable dpkt = Schema("UG12.xml");
            DataBus db = null;
            TcpComm client = null;
            BoolWrapper mr08 = new BoolWrapper(false);
            Set set = new Set(ref db, ref client, null, 0, "1", null, null, dpkt, new Dictionary<int, string>(), new Dictionary<int, string>(), ref mr08);
            short value;
            Assert.True(set.TextToValue(265, "07:30", out value) && value == 730);
            Assert.True(set.TextToValue(219, "2026", out value) && value == 26);
            // A comma is accepted as the decimal mark, as is a point in the DP 102 case.
            Assert.True(set.TextToValue(12, "21,5", out value) && value == 215);
            Assert.True(set.TextToValue(102, "-0.35", out value) && value == -35);
            Assert.True(set.TextToValue(76, "10", out value) && value == 10);
            Assert.False(set.TextToValue(12, "abc", out value));
            // Well-formed text can still be refused: 4000 is rejected for DP 12, while 21,5 is
            // accepted.
            Assert.False(set.TextToValue(12, "4000", out value));
        }

        [Fact]
        public void ObserversGetValueAndUnitOrNothing()
        {
            DataTable dpkt = Schema("UG12.xml");
            dpkt.Rows[11]["Werte"] = "21.5";
            TextBox filled = new TextBox(), empty = new TextBox() { Text = "alt" };
            // Both boxes get their handles before Notify writes to them.
            filled.CreateControl();
            empty.CreateControl();
            Subject subject = new Subject();
            subject.subscribe(new Observer(12, filled));
            subject.subscribe(new Observer(13, empty));
            subject.Notify(dpkt);
            Assert.Equal("21.5 °C", filled.Text);
            // DP 13's value is still empty in the fresh schema, so the old text is replaced by an
            // empty one and no unit is added.
            Assert.Equal("", empty.Text);
        }

        [Fact]
        public void AReplyCountsOnlyWithItsChecksum()
        {
            DataCollector collector = new DataCollector();
            // The two replies differ only in their last byte, so only that byte decides the
            // result.
            List<byte> good = new List<byte> { 0x10, 0x22, 0x32, 0xCD };
            List<byte> bad = new List<byte> { 0x10, 0x22, 0x32, 0xCC };
            Assert.True(collector.checkResponse(ref good));
            Assert.False(collector.checkResponse(ref bad));
        }
    }
}
