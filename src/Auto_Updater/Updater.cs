/*
 * Polls a remote manifest and, when it carries a higher version and the user agrees, downloads a
 * zip payload and extracts it over the program's folder. StartMonitoring runs one check at once
 * and then, for a positive interval, repeats it on a WinForms timer. Every check goes through
 * Check, and the _updating flag keeps checks from overlapping: the message boxes pump messages, so
 * timer ticks can arrive while one is open. After a successful extraction the remote manifest is
 * written into that folder and the timer stops.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;

namespace ParameterTool.Auto_Updater
{
    /// <summary>
    /// Compares the local manifest (app settings) with the remote one at BaseUri every
    /// CheckInterval seconds and, on the user's yes, unpacks the newer payload into the program's
    /// folder.
    /// </summary>
    public class Updater
    {
        private Manifest _localConfig;
        private System.Windows.Forms.Timer _timer;
        /// <summary>
        /// True for the whole of Check, so a tick that fires while a message box is open returns at
        /// once.
        /// </summary>
        private bool _updating;

        public Updater()
        {
            _localConfig = new Manifest();
        }

        public string GetLocalVersionNumber()
        {
            // An unset local version gives an empty string rather than null.
            return _localConfig.Version == null ? "" : _localConfig.Version.ToString();
        }

        /// <summary>
        /// Checks now and then every CheckInterval seconds, on the UI thread that calls this.
        /// </summary>
        public void StartMonitoring()
        {
            Log.Write("Update-Prüfung alle {0} s an {1}", _localConfig.CheckInterval, _localConfig.ParameterToolUri);
            Check();
            if (_localConfig.CheckInterval > 0)
            {
                // Interval is in milliseconds, so a CheckInterval of 60 gives 60000; zero or a
                // negative value leaves only the first check.
                _timer = new System.Windows.Forms.Timer() { Interval = _localConfig.CheckInterval * 1000 };
                _timer.Tick += (sender, e) => Check();
                _timer.Start();
            }
        }

        private void Check()
        {
            // No request is made while a check runs, when the local version is unset or when no
            // remote address is configured.
            if (_updating || _localConfig.Version == null || string.IsNullOrEmpty(_localConfig.ParameterToolUri))
                return;
            _updating = true;
            try
            {
                byte[] data = FetchStream.Get(_localConfig.ParameterToolUri);
                if (data == null)
                {
                    Log.Write("Keine Antwort von {0}", _localConfig.ParameterToolUri);
                    return;
                }
                Manifest remoteConfig = new Manifest(Encoding.UTF8.GetString(data));
                if (remoteConfig.Version == null || remoteConfig.ParameterToolUri == null)
                {
                    Log.Write("Ungültiges Manifest");
                    return;
                }
                // Only a strictly higher remote version goes on; an equal one ends the check.
                if (remoteConfig.Version <= _localConfig.Version)
                {
                    Log.Write("Kein Update: entfernte Version {0}, lokale Version {1}", remoteConfig.Version, _localConfig.Version);
                    return;
                }
                if (MessageBox.Show("Version " + remoteConfig.Version + " ist verfügbar. Jetzt aktualisieren?", "Update", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    Log.Write("Update abgelehnt");
                    return;
                }
                // Plain concatenation with no separator added, so the base must already end in
                // "/": base + "x.zip" for a payload named "x.zip".
                string payloadUri = remoteConfig.ParameterToolUri + remoteConfig.ParameterToolPayload;
                byte[] payload = FetchStream.Get(payloadUri);
                if (payload == null)
                {
                    Log.Write("Download fehlgeschlagen: {0}", payloadUri);
                    return;
                }
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                using (ZipFile zip = ZipFile.Read(new MemoryStream(payload)))
                {
                    // Existing files are overwritten without asking; any exception from reading or
                    // extracting is only logged by the catch below.
                    zip.ExtractAll(dir, ExtractExistingFileAction.OverwriteSilently);
                }
                // Reached only after extraction returned without an exception.
                remoteConfig.Write(Path.Combine(dir, "update_manifest.xml"));
                Log.Write("Update {0} entpackt nach {1}", remoteConfig.Version, dir);
                if (_timer != null)
                    _timer.Stop();
                MessageBox.Show("Das Update wurde installiert. Bitte starten Sie das Programm neu.", "Update");
            }
            catch (Exception e)
            {
                Log.Write("Fehler: {0}", e.Message);
            }
            finally
            {
                // Runs on every exit, including the early returns, so later ticks can check again.
                _updating = false;
            }
        }
    }
}
