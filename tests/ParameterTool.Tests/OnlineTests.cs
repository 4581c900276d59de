using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ParameterTool.Tests
{
    /// <summary>
    /// The online jobs, each through Form1 and Form2 against the controller stand-in over TCP.
    /// </summary>
    public class OnlineTests
    {
        [Fact]
        public void ConnectShowsTheControllersValuesNamesAndSerialNumber()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                // As on a machine without a serial port.
                Form1 form1 = Gui.StartForm1();
                form1.cbPort.Items.Clear();
                Form2 form2 = Gui.Connect(form1, controller.Port);
                Assert.Equal("22.0", Gui.Value(form2.dgv_Übergabestation, 12));
                Assert.IsType<DataGridViewComboBoxCell>(Gui.Cell(form2.dgv_Schnellkonfiguration, 3));
                Assert.Equal("Wohnung EG", form2.txtHK_0_heizzeiten.Text);
                // The offline defaults give 06:00 here, so 05:00 shows that the time was read from
                // the controller.
                Assert.Equal("05:00", form2.Heizzeiten.Controls["time_265"].Text);
                Assert.Equal("00123456", form2.label_Seriennummer.Text);
                Assert.Equal("1.23", form2.label_Version_Software.Text);
                Assert.Equal("4", form2.label_Release.Text);
                Assert.Equal("Absenkbetrieb", form2.panelHK1.Controls["lbl_Status_HK1_out"].Text);
                Assert.True(form2.panelWZ.Visible);
                Assert.Contains(controller.Log, l => l.StartsWith("Q: Reglertyp MR_12"));
            }
        }

        [Fact]
        public void ConnectWhereNothingListensShowsTheErrorAndLeavesForm1Usable()
        {
            int port;
            using (StandIn controller = new StandIn())
                port = controller.Port;
            using (Gui gui = new Gui())
            {
                Form1 form1 = Gui.StartForm1();
                // No Form2 opens, so Connect returns null, and a single message box reports the
                // failure.
                Assert.Null(Gui.Connect(form1, port));
                Assert.Single(gui.Messages);
                Assert.True(form1.btnConnect.Enabled && form1.IP.Enabled);
                // A serial start where no port is listed cannot open one.
                form1.cbPort.Items.Clear();
                ((RadioButton)typeof(Form1).GetField("rb_Serial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form1)).Checked = true;
                Gui.Click(form1.btnConnect);
                Assert.StartsWith("Error bei Öffnen von Port COM1", gui.Messages.Last());
                Assert.True(form1.btnConnect.Enabled);
            }
        }

        [Fact]
        public void AnMR08IsReadWithTheVAndITelegramsAndItsWindowLacksTheMR12Controls()
        {
            using (StandIn controller = new StandIn(mr08: true))
            using (Gui gui = new Gui() { MR08 = true })
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Assert.Contains(controller.Log, l => l.StartsWith("PV:"));
                Assert.Contains(controller.Log, l => l.StartsWith("PI:"));
                Assert.Equal("22.0", Gui.Value(form2.dgv_HK0, 100));
                Assert.Equal("00123456", form2.label_Seriennummer.Text);
                // ControlCollection's string indexer gives null for a name it doesn't hold, so
                // both controls must be absent.
                Assert.Null(form2.Boiler.Controls["dgv_Frischwassermodul"]);
                Assert.Null(form2.Heizzeiten.Controls["txtHK_4_heizzeiten"]);
            }
        }

        /// <summary>
        /// Grid cells are set directly, and the boxes are typed into through Gui.Type so their
        /// Enter and Leave handlers run; one click on btn_SetValues_Station then sends all of them.
        /// </summary>
        [Fact]
        public void EditedValuesTimesDatesAndNamesAreSentAndReadBack()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Gui.Cell(form2.dgv_Übergabestation, 12).Value = "23,5";
                // The controller's reply to this write has the checksum FF 00.
                Gui.Cell(form2.dgv_Zeiträume, 223).Value = "8,5";
                // Mono leaves the chosen text in a drop-down cell.
                Gui.Cell(form2.dgv_Generaleinstellungen, 28).Value = "Nein";
                Gui.Type(form2, (TextBox)form2.Heizzeiten.Controls["time_265"], "0645", "common_time_Enter", "common_time_Leave");
                Gui.Type(form2, form2.date_217, "05", "common_textBox_Enter", "common_textBox_Leave");
                Gui.Type(form2, form2.txtHK_1_heizzeiten, "Wohnung Erdgeschoss", "common_textBox_Enter", "common_textBox_Leave");
                Gui.Click(form2.btn_SetValues_Station);
                Assert.Equal("Alle Werte wurden geschrieben.", gui.Messages.Last());
                // The controller gets words, not text: "23,5" arrives as 235 (ten times the
                // value), "0645" as 645, "05" as 5 and "Nein" as 0.
                Assert.Contains("SS: DP 12 = 235", controller.Log);
                Assert.Contains("SS: DP 28 = 0", controller.Log);
                Assert.Contains("SS: DP 223 = 85", controller.Log);
                Assert.Contains("SS: DP 265 = 645", controller.Log);
                Assert.Contains("SS: DP 217 = 5", controller.Log);
                Assert.Contains("M: Heizkreis 1 heißt \"Wohnung Erdgeschos\"", controller.Log);
                Assert.Equal("23.5", Gui.Value(form2.dgv_Übergabestation, 12));
                Assert.Equal("0", Gui.Value(form2.dgv_Generaleinstellungen, 28));
                Assert.Equal("06:45", form2.Heizzeiten.Controls["time_265"].Text);
                Assert.Equal("05", form2.date_217.Text);
                Assert.Equal("Wohnung Erdgeschos", form2.txtHK_1_heizzeiten.Text);
            }
        }

        [Fact]
        public void AnInvalidEntryIsReportedAndNotSentAndAFailedWriteIsReported()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Gui.Cell(form2.dgv_Übergabestation, 13).Value = "abc";
                Gui.Cell(form2.dgv_Systemparameter, 76).Value = "9";
                Gui.Click(form2.btn_SetValues_Station);
                Assert.Contains("DP 13: ungültiger Wert \"abc\"", gui.Messages.Last());
                // The baud rate is taken without a reply, so over TCP its write is reported as failed.
                Assert.Contains("DP 76: ", gui.Messages.Last());
                Assert.Equal(new[] { "SS: DP 76 = 9" }, controller.Log.Where(l => l.StartsWith("SS:")));
                Assert.Equal("22.0", Gui.Value(form2.dgv_Übergabestation, 13));
            }
        }

        [Fact]
        public void TheClockIsSetAndAReloadShowsIt()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Assert.Equal("1.01", Gui.Value(form2.dgv_Übergabestation, 734));
                DateTime before = DateTime.Now;
                Gui.Click(form2.btn_Uhrzeit);
                Assert.Equal("Uhrzeit wurde gesetzt.", gui.Messages.Last());
                Gui.WaitFor(() => controller.Log.Any(l => l.StartsWith("U:")), 5000);
                Gui.Click(form2.btn_Reload_Heizzeiten);
                string shown = Gui.Value(form2.dgv_Übergabestation, 733);
                Assert.True(shown == before.ToString("HH:mm") || shown == DateTime.Now.ToString("HH:mm"), shown);
                // Day 5 of month 3 is stored as 503 and shown as "5.03", the same text the format
                // d.MM gives.
                Assert.Equal(DateTime.Now.ToString("d.MM"), Gui.Value(form2.dgv_Übergabestation, 734));
            }
        }

        /// <summary>
        /// Each MMC button writes the word 1 to its command DP: save writes to 65 and load to 62.
        /// </summary>
        [Fact]
        public void MMCSaveAndLoadWriteOneToTheirCommandDPs()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Gui.Click(form2.btn_MMC_save);
                Assert.Contains("SS: DP 65 = 1", controller.Log);
                Gui.Click(form2.btn_MMC_load);
                Assert.Contains("SS: DP 62 = 1", controller.Log);
            }
        }

        /// <summary>
        /// The saved file ends at DP 1186. After DP 12 is changed in it from 22.0 to 24.0, loading
        /// sends only that DP, as 240.
        /// </summary>
        [Fact]
        public void XMLSaveWritesTheValuesAndXMLLoadSendsOnlyTheDifferingOnes()
        {
            string file = Path.Combine(Path.GetTempPath(), "parametertool_test.xml");
            File.Delete(file);
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui() { FileName = file })
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Gui.Click(form2.btn_XML_save);
                string xml = File.ReadAllText(file);
                Assert.Contains("<DP ID=\"12\">22.0</DP>", xml);
                Assert.Contains("<DP ID=\"1186\">", xml);
                Assert.DoesNotContain("<DP ID=\"1187\">", xml);
                File.WriteAllText(file, xml.Replace("<DP ID=\"12\">22.0</DP>", "<DP ID=\"12\">24.0</DP>"));
                Gui.Click(form2.btn_XML_load);
                Assert.Equal(new[] { "SS: DP 12 = 240" }, controller.Log.Where(l => l.StartsWith("SS:")));
                Assert.Equal("24.0", Gui.Value(form2.dgv_Übergabestation, 12));
            }
        }

        /// <summary>
        /// The texts are searched as PDF string literals, hence the parentheses around "(Zeiten 7)"
        /// and around each time.
        /// </summary>
        [Fact]
        public void TheParameterSheetPrintsEachCircuitsOwnSchedule()
        {
            string file = Path.Combine(Path.GetTempPath(), "parametertool_test.pdf");
            File.Delete(file);
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui() { FileName = file })
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                Gui.Click(form2.btn_write_param_bl);
                string text = Pdf.Text(file);
                Assert.Contains("(Zeiten 7)", text);
                // The stand-in starts circuit n's schedules at 05:00 + 5 n minutes.
                for (int n = 1; n < 8; n++)
                    Assert.Contains("(05:" + (5 * n).ToString("00") + ")", text);
                // Text objects hold text only: the tables' own BT ... ET are not nested in another.
                int depth = 0;
                // Each BT must raise the depth from 0 to 1, so a BT inside another one fails, and
                // each ET lowers the depth again.
                foreach (string line in string.Concat(Pdf.Pages(file)).Split('\n'))
                    if (line == "BT")
                        Assert.Equal(1, ++depth);
                    else if (line == "ET")
                        depth--;
                // Circuits 4 and 6 switched off: 5 and 7 still get the pages of their pairs.
                Gui.Cell(form2.dgv_Schnellkonfiguration, 6).Value = "Nein";
                Gui.Cell(form2.dgv_Schnellkonfiguration, 8).Value = "Nein";
                Gui.Click(form2.btn_SetValues_Station);
                File.Delete(file);
                Gui.Click(form2.btn_write_param_bl);
                string[] pages = Pdf.Pages(file);
                Assert.Equal(7, pages.Length);
                Assert.Contains("(Heizkreis 5 ", pages[5]);
                Assert.Contains("(Heizkreis 7 ", pages[6]);
            }
        }

        [Fact]
        public void MonitoringUpdatesTheDashboardUntilItIsSwitchedOff()
        {
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                TextBox clock = (TextBox)form2.panelWZ.Controls["textBox_733"];
                // No update writes this marker, so the wait below ends only when monitoring has
                // filled the box.
                clock.Text = "x";
                Gui.Click(form2.checkBox_monitor);
                Assert.Equal("Möchten Sie das Istwert-Monitoring starten?\n\nWährend des Monitorings können keine anderen Funktionalitäten genutzt werden.", gui.Messages.Last());
                Assert.False(form2.btn_SetValues_Station.Enabled);
                Gui.WaitFor(() => clock.Text != "x", 10000);
                // Row 732 holds DP 733, since Subject.Notify also reads row dpkt_ - 1. Notify adds
                // a space and the unit, so the expected text is the value plus a space and no
                // unit.
                Assert.Equal(form2.DPKT.Rows[732]["Werte"].ToString() + " ", clock.Text);
                Gui.Click(form2.checkBox_monitor);
                Assert.True(form2.btn_SetValues_Station.Enabled);
                // A read may still be running when monitoring stops, so at most one more PS: line
                // is allowed in the next 7 seconds.
                int reads = controller.Log.Count(l => l.StartsWith("PS:"));
                System.Threading.Thread.Sleep(7000);
                Assert.True(controller.Log.Count(l => l.StartsWith("PS:")) <= reads + 1);
            }
        }

        [Fact]
        public void AFirmwareFileArrivesWholeWithTheProgressBarFull()
        {
            string file = Path.Combine(Path.GetTempPath(), "parametertool_test.bin");
            File.WriteAllBytes(file, Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray());
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                form2.txt_path_upload_datei.Text = file;
                Gui.Click(form2.btn_Upload);
                Assert.False(form2.btn_Reload.Enabled);
                Gui.WaitFor(() => Application.OpenForms.OfType<Progress_Form>().Any(), 10000);
                Assert.Equal(3, form2.progressBar_upload.Value);
                Assert.Equal("3", form2.lbl_total.Text);
                Assert.True(form2.btn_Reload.Enabled);
                Gui.WaitFor(() => controller.Log.Any(l => l.StartsWith("T:")), 10000);
                // DB9A is the 16-bit sum of the file's own bytes: 0 to 255 five times plus 0 to
                // 219 once gives 187290, and 187290 mod 65536 is 56218, which is 0xDB9A. So the 36
                // fill bytes add 0.
                Assert.Contains("T: Firmware 1536 von 1536 Bytes empfangen, Prüfsumme DB9A", controller.Log);
            }
        }

        /// <summary>
        /// Twenty zero blocks leave time to cancel mid-upload, and the test waits until the bar
        /// shows a first block before cancelling.
        /// </summary>
        [Fact]
        public void CancelStopsARunningUpload()
        {
            string file = Path.Combine(Path.GetTempPath(), "parametertool_test.bin");
            File.WriteAllBytes(file, new byte[512 * 20]);
            using (StandIn controller = new StandIn())
            using (Gui gui = new Gui())
            {
                Form2 form2 = Gui.Connect(Gui.StartForm1(), controller.Port);
                form2.txt_path_upload_datei.Text = file;
                Gui.Click(form2.btn_Upload);
                Gui.WaitFor(() => form2.progressBar_upload.Value >= 1, 10000);
                Gui.Click(form2.btn_Upload_abbrechen);
                Gui.WaitFor(() => gui.Messages.Contains("Der Upload wurde abgebrochen."), 10000);
                Gui.WaitFor(() => controller.Log.Any(l => l.StartsWith("T:")), 10000);
                Assert.EndsWith("(abgebrochen)", controller.Log.Last(l => l.StartsWith("T:")));
            }
        }
    }
}
