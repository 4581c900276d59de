/*
 * Runs the program without a controller. Each test creates a Gui first, whose timer answers the
 * dialogs that open during a click. It then either starts Form1 and enters offline mode through
 * the settings button, or checks the updater against a local HTTP server. Form3's answer decides
 * whether the offline values come from the built-in defaults or from the file in Gui.FileName.
 * Files in the temp and program folders are deleted first, so each check sees only what this run
 * wrote.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;
using ParameterTool.Auto_Updater;
using Xunit;

namespace ParameterTool.Tests
{
    /// <summary>
    /// The jobs that need no controller: offline work, navigation, the info box and the update.
    /// </summary>
    public class OfflineTests
    {
        /// <summary>
        /// Clicking the settings button opens Form3, which the Gui's timer answers during the
        /// click; the newest Form2 is returned, or null if that answer opened none.
        /// </summary>
        private static Form2 StartOffline(Form1 form1)
        {
            Gui.Click(form1.btnSettings);
            return Application.OpenForms.OfType<Form2>().LastOrDefault();
        }

        [Fact]
        public void OfflineTheBuiltInDefaultsFillGridsCombosAndDashboard()
        {
            using (Gui gui = new Gui())
            {
                Form2 form2 = StartOffline(Gui.StartForm1());
                Assert.Equal("22.0", Gui.Value(form2.dgv_Übergabestation, 12));
                // Even without a controller, DP 106 in dgv_HK0 must appear as a drop-down cell.
                Assert.IsType<DataGridViewComboBoxCell>(Gui.Cell(form2.dgv_HK0, 106));
                Assert.Equal("06:00", form2.Heizzeiten.Controls["time_265"].Text);
                Assert.Equal("Heizkreis 0", form2.txtHK_0_heizzeiten.Text);
                Assert.Equal("Heizkreis B", form2.panelHK0.Controls["lbl_Title_HK0"].Text);
                Assert.Equal("Heizbetrieb", form2.panelHK0.Controls["lbl_Status_HK0_out"].Text);
            }
        }

        /// <summary>
        /// Set Values offline writes nothing and shows a message starting Offline-Modus; "19,5"
        /// entered with a decimal comma is saved with a point and comes back that way when Form3 is
        /// answered with the file.
        /// </summary>
        [Fact]
        public void OfflineEditsAreSavedToXMLAndAFileLoadsThem()
        {
            string file = Path.Combine(Path.GetTempPath(), "parametertool_offline.xml");
            // File.Delete does nothing when the file is missing; deleting first keeps an older
            // run's file from passing the check.
            File.Delete(file);
            using (Gui gui = new Gui() { FileName = file })
            {
                Form1 form1 = Gui.StartForm1();
                Form2 form2 = StartOffline(form1);
                Gui.Cell(form2.dgv_Übergabestation, 12).Value = "19,5";
                Gui.Click(form2.btn_SetValues_Station);
                Assert.StartsWith("Offline-Modus", gui.Messages.Last());
                Gui.Click(form2.btn_XML_save);
                Assert.Contains("<DP ID=\"12\">19.5</DP>", File.ReadAllText(file));
                form2.Close();
                // Set before reopening, so Form3 is answered "Datei laden" and the file dialog
                // gets the same FileName.
                gui.FromFile = true;
                form2 = StartOffline(form1);
                Assert.Equal("19.5", Gui.Value(form2.dgv_Übergabestation, 12));
            }
        }

        /// <summary>
        /// Closing Form3 without a choice opens no Form2, and Form1's two buttons stay enabled.
        /// </summary>
        [Fact]
        public void ClosingTheOfflineQuestionLeavesForm1Usable()
        {
            using (Gui gui = new Gui() { CloseForm3 = true })
            {
                Form1 form1 = Gui.StartForm1();
                Assert.Null(StartOffline(form1));
                Assert.True(form1.btnConnect.Enabled && form1.btnSettings.Enabled);
            }
        }

        /// <summary>
        /// The order matters because a back button returns to the tab it was reached from:
        /// btn_back_Heizung_Konfig_0_3 leads to Station_Konfig the first time and to Heizung_0_3
        /// the second.
        /// </summary>
        [Fact]
        public void TheNavigationButtonsReachEveryTabAndLeadBack()
        {
            using (Gui gui = new Gui())
            {
                Form2 form2 = StartOffline(Gui.StartForm1());
                var steps = new (Control button, TabPage tab)[]
                {
                    (form2.btn_to_Station, form2.Station), (form2.btn_Station_to_Station_Konfig, form2.Station_Konfig),
                    (form2.btn_Station_Konfig_to_Heizung_Konfig_0_3, form2.Heizung_Konfig_0_3), (form2.btn_back_Heizung_Konfig_0_3, form2.Station_Konfig),
                    (form2.btn_back_Station_Konfig, form2.Station), (form2.btn_back_Station, form2.Schemarechner),
                    (form2.btn_to_Heizung, form2.Heizung_0_3), (form2.btn_Heizung_0_3_to_Heizung_4_7, form2.Heizung_4_7),
                    (form2.btn_Heizung_4_7_to_Heizung_Konfig_4_7, form2.Heizung_Konfig_4_7), (form2.btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3, form2.Heizung_Konfig_0_3),
                    (form2.btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7, form2.Heizung_Konfig_4_7), (form2.btn_back_Heizung_Konfig_4_7, form2.Heizung_0_3),
                    (form2.btn_Heizung_0_3_to_Heizung_Konfig_0_3, form2.Heizung_Konfig_0_3), (form2.btn_back_Heizung_Konfig_0_3, form2.Heizung_0_3),
                    (form2.btn_Heizung_0_3_to_Heizung_4_7, form2.Heizung_4_7), (form2.btn_Heizung_4_7_to_Heizung_0_3, form2.Heizung_0_3),
                    (form2.btn_back_Heizung_0_3, form2.Schemarechner), (form2.btn_to_Heizung, form2.Heizung_0_3),
                    (form2.btn_Heizung_0_3_to_Heizung_4_7, form2.Heizung_4_7), (form2.btn_back_Heizung_4_7, form2.Schemarechner),
                    (form2.btn_to_Heizzeiten, form2.Heizzeiten), (form2.btn_back_Heizzeiten, form2.Schemarechner),
                    (form2.btn_to_Boiler, form2.Boiler), (form2.btn_back_Boiler, form2.Schemarechner),
                    (form2.btn_Parameterblatt, form2.Parameterblatt), (form2.btn_back_Parameterblatt, form2.Schemarechner),
                    (form2.btn_to_Upload, form2.Upload), (form2.btn_back_Upload, form2.Schemarechner),
                };
                foreach (var step in steps)
                {
                    Gui.Click(step.button);
                    Assert.Same(step.tab, form2.TabControl.SelectedTab);
                }
            }
        }

        [Fact]
        public void TheInfoBoxShowsTheLocalVersion()
        {
            using (Gui gui = new Gui())
            {
                Form2 form2 = StartOffline(Gui.StartForm1());
                Gui.Click(form2.btn_Info);
                Assert.StartsWith("Version:\t1.0.0", gui.Messages.Last());
            }
        }

        /// <summary>
        /// A local server on port 8000 answers the updater: paths ending in .zip get an archive
        /// holding one text file, and all other paths get the manifest filled with the current
        /// value of version. The Gui answers the update question with its default Yes.
        /// </summary>
        [Fact]
        public void ANewerVersionIsAskedForAndUnpackedAnEqualOneIsNot()
        {
            MemoryStream zip = new MemoryStream();
            using (ZipFile archive = new ZipFile())
            {
                archive.AddEntry("update_test.txt", "neu");
                archive.Save(zip);
            }
            string manifest = "<Config version=\"{0}\"><CheckInterval>3600</CheckInterval><ParameterToolUri>http://localhost:8000/</ParameterToolUri><ParameterToolPayload>ParameterTool.zip</ParameterToolPayload></Config>";
            string unpacked = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "update_test.txt");
            // Deleting the unpacked file first shows that the later read comes from this update.
            File.Delete(unpacked);
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://localhost:8000/");
            server.Start();
            string version = "1.1.0";
            server.BeginGetContext(Serve, null);
            void Serve(System.IAsyncResult result)
            {
                // The callback also runs once the listener is stopped; this check keeps
                // EndGetContext from being called on a stopped listener.
                if (!server.IsListening)
                    return;
                HttpListenerContext context = server.EndGetContext(result);
                byte[] body = context.Request.Url.AbsolutePath.EndsWith(".zip") ? zip.ToArray() : Encoding.UTF8.GetBytes(string.Format(manifest, version));
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                // Re-arming after each reply lets both the manifest request and the archive
                // request be answered.
                server.BeginGetContext(Serve, null);
            }
            using (Gui gui = new Gui())
            {
                // The assertions follow at once, so the test relies on the check and the unpacking
                // being done when StartMonitoring returns.
                new Updater().StartMonitoring();
                Assert.Contains("Version 1.1.0 ist verfügbar. Jetzt aktualisieren?", gui.Messages);
                Assert.Equal("neu", File.ReadAllText(unpacked));
                gui.Messages.Clear();
                // When the server offers the same version as the local 1.0.0, no question may
                // appear.
                version = "1.0.0";
                new Updater().StartMonitoring();
                Assert.Empty(gui.Messages);
            }
            server.Stop();
        }
    }
}
