/*
 * Renders a parameter sheet as a PDF with iTextSharp. After a save dialog picks the target path,
 * FillContent writes a logo and header lines through the normal document flow, then places
 * fixed-width tables at absolute coordinates on the page canvas, in two columns per page across
 * several pages. Each body row of every parameter table reads ID, Name, Werte and Einheit from one
 * row of the shared _DPKT table, picked by its position. The DataTable overload of CreateTable
 * derives those positions from the ID column of a section table in _tables, the int[] overload
 * takes them directly, and CreateTimetable walks 42 consecutive rows per heating circuit. _is_MR08
 * and four Werte values in _DPKT decide which configuration tables and circuit pages appear. Any
 * exception while filling stops the output at that point and is reported only through _status.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using ParameterTool.Funktionalität;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace ParameterTool
{
    /// <summary>
    /// Holds the inputs for one sheet, gathered in the constructor, and builds the PDF on demand;
    /// CreateDocument is the public entry point, and each call builds a new Document.
    /// </summary>
    class Param_Blatt
    {
        /// <summary>
        /// Written only in the catch block of FillContent, so it stays as it was after a successful
        /// run or a cancelled dialog; a caller reads it to learn that building the sheet failed.
        /// </summary>
        public string _status = "";
        /// <summary>
        /// Target file chosen in the save dialog; FillContent opens it with FileMode.Create, which
        /// replaces any existing file of that name.
        /// </summary>
        private string _path;
        /// <summary>
        /// Section tables looked up by name, such as "Systemparameter" or "HK0"; each row of a
        /// section table carries an ID column that points into _DPKT.
        /// </summary>
        private DataSet _tables;
        /// <summary>
        /// Master parameter table addressed by row position, with the columns ID, Name, Werte and
        /// Einheit read by AddRow and CreateTimetable; the Werte of rows 5 to 8 also switch the
        /// pages for circuits 4 to 7 on or off.
        /// </summary>
        private DataTable _DPKT;
        /// <summary>
        /// Display names used in table titles: indexes 0 to 7 for the heating circuits and 8 and 9
        /// for the two hot water tables, so the list must hold at least ten entries or FillContent
        /// fails at the first missing index.
        /// </summary>
        private List<HKname> _hk_names;
        /// <summary>
        /// Only its _str member is read, as the value in the serial number table.
        /// </summary>
        private StringWrapper _serial_number;
        /// <summary>
        /// When Value is true, FillContent leaves out the configuration tables of circuits B, 1, 2
        /// and 3 and every page for circuits 4 to 7.
        /// </summary>
        private BoolWrapper _is_MR08;
        /// <summary>
        /// Document under construction; replaced in each CreateDocument call and closed in the
        /// finally block of FillContent.
        /// </summary>
        private Document _param_blatt;
        private string _titel;
        private string _Kunde;
        private string _Techniker;
        /// <summary>
        /// Writer that binds _param_blatt to the output file; its DirectContent is the canvas that
        /// every table is drawn on.
        /// </summary>
        private PdfWriter _writer;

        /// <summary>
        /// Only stores the arguments; nothing is read or checked until FillContent runs, so a
        /// missing section table or a short name list shows up there as an exception and lands in
        /// _status.
        /// </summary>
        public Param_Blatt(ref DataSet tables, ref DataTable DPKT, List<HKname> hk_names, ref StringWrapper serial_number, ref BoolWrapper is_MR08, string titel, string Kunde, string Techniker)
        {
            _tables = tables;
            _DPKT = DPKT;
            _hk_names = hk_names;
            _serial_number = serial_number;
            _is_MR08 = is_MR08;
            _titel = titel;
            _Kunde = Kunde;
            _Techniker = Techniker;
        }

        /// <summary>
        /// Builds the sheet only when the user confirms the save dialog; on cancel no file is
        /// created, FillContent is skipped and _status keeps its value.
        /// </summary>
        public void CreateDocument()
        {
            // A fresh Document on every call, so a second call does not reuse the one that the
            // previous run closed.
            _param_blatt = new Document();
            SaveFileDialog dialog = new SaveFileDialog();
            // The filter string has the form description|pattern, so the dialog lists only *.pdf
            // files.
            dialog.Filter = "Pdf Datei|*.pdf";
            dialog.Title = "Parameterblatt speichern";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // FillContent reads the target path from this field, so it has to be set before
                // the call.
                _path = dialog.FileName;
                FillContent();
            }
        }

        /// <summary>
        /// Writes the whole sheet in a fixed order: header paragraphs; page 1 with serial number,
        /// version, system and quick configuration on the left and station and general settings on
        /// the right; page 2 with offsets, drying and holiday period; page 3 with hot water, buffer
        /// and solar; page 4 with circuits B and 1; page 5 with circuits 2 and 3; then up to two
        /// optional pages for circuits 4 to 7. Table tops are fixed y values, and each further
        /// table in a column starts at the previous top minus that table's TotalHeight.
        /// </summary>
        private void FillContent()
        {
            _param_blatt.Open();
            // All four margins are 45, so the argument order has no effect; margins shape the
            // flowing header paragraphs but not the tables, which are placed at absolute
            // coordinates.
            _param_blatt.SetMargins(45, 45, 45, 45); //links, oben, rechts, unten
            try
            {
            



            // FileMode.Create creates the file or truncates an existing one; an IOException here,
            // for example when the file is open elsewhere, goes to the catch block below.
            FileStream fs = new FileStream(_path, FileMode.Create);
            // Binding the writer to the document routes all later Add calls and canvas output into
            // fs.
            _writer = PdfWriter.GetInstance(_param_blatt, fs);
            _writer.PageEmpty = false;
            _param_blatt.Open();
            // Direct content is drawn above the flowing content, and tables written to it use
            // absolute page coordinates, independent of margins and of where the header paragraphs
            // ended.
            PdfContentByte canvas = _writer.DirectContent;
                

            //Logo
            iTextSharp.text.Image logo = iTextSharp.text.Image.GetInstance(Properties.Resources.pelbedex_logo, System.Drawing.Imaging.ImageFormat.Png);
            // Scales the embedded PNG to 20 percent of its native size before it enters the
            // document flow at the top of page 1.
            logo.ScalePercent(20f);
            _param_blatt.Add(logo);
            
            //Titel
            Font Titel_Font = FontFactory.GetFont("Arial", 12, Font.BOLD, iTextSharp.text.Color.BLACK);            
            Paragraph titel = new Paragraph(_titel, Titel_Font);
            titel.Alignment = Element.ALIGN_CENTER;
            // A leading of 20 sets the line spacing; the customer, technician and date lines below
            // use the same value, so the header lines are evenly spaced.
            titel.Leading = 20f;
            _param_blatt.Add(titel);

            //Kunde& Techniker
            Font Kunde_Font = FontFactory.GetFont("Arial", 12, iTextSharp.text.Color.BLACK);
            // Customer and technician lines share one regular-weight font, while the title and
            // date lines are bold.
            Paragraph Kunde_Paragraph = new Paragraph("Kunde: " + _Kunde, Kunde_Font);
            Paragraph Techniker_Paragraph = new Paragraph("Techniker: " + _Techniker, Kunde_Font);
            Kunde_Paragraph.Alignment = Element.ALIGN_CENTER;
            Kunde_Paragraph.Leading = 20f;
            Techniker_Paragraph.Alignment = Element.ALIGN_CENTER;
            Techniker_Paragraph.Leading = 20f;
            _param_blatt.Add(Kunde_Paragraph);
            _param_blatt.Add(Techniker_Paragraph);

            // Datum
            Font Datum_Font = FontFactory.GetFont("Arial", 12, Font.BOLD, iTextSharp.text.Color.BLACK);
            DateTime now = DateTime.Now;
            // Only the minute is zero-padded with D2; day, month and hour print without padding,
            // so nine minutes past seven shows as 7:09.
            Paragraph Datum_Paragraph = new Paragraph("Erstellt am: " + now.Day + "." + now.Month + "." + now.Year  + " " + now.Hour + ":" + now.Minute.ToString("D2"), Datum_Font);
            Datum_Paragraph.Alignment = Element.ALIGN_CENTER;
            Datum_Paragraph.Leading = 20f;
            // This is the last flowing element; everything after it is drawn on the canvas.
            _param_blatt.Add(Datum_Paragraph);

            //Variables for Placement
            float content_begin = 45;
            float content_x;
            // PDF y values grow upward from the bottom edge, so 700 is the top edge of the first
            // tables and each table's TotalHeight is subtracted to move down; page 1 starts at 700
            // and later pages at 800, where no header is drawn.
            float content_y = 700;
            // Gap between the two columns: since every table is locked to 250 wide, the right
            // column starts at 45 + 250 + 15 = 310.
            float content_offset = 15f;
            // Each page's absolute tables sit between one SaveState and RestoreState pair; a
            // text object (BeginText) would hold their lines and fills, which it must not. Every
            // NewPage below is preceded by RestoreState and followed by SaveState.
            canvas.SaveState();

            // Erste Spalte
            PdfPTable table112 = CreateTable("Seriennummer", 796);
            // WriteSelectedRows(0, -1, ...) draws all rows with the table's top-left corner at the
            // given point; it never moves to a new page, so the stacked heights must fit above the
            // bottom edge.
            table112.WriteSelectedRows(0, -1, content_begin, content_y, canvas);            
            // The serial table has a 16 pt header and one 18 pt body row, so with a top of 700 the
            // version table starts about 34 pt lower, near 666.
            float content_nach_Tabelle = content_y - table112.TotalHeight;

            // 711 and 727 are used directly as _DPKT row positions, without the minus one that the
            // DataTable overload applies to IDs.
            PdfPTable table202 = CreateTable("Version", new int[] { 711, 727 });
            table202.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= table202.TotalHeight;

            // Section tables list IDs, and the DataTable overload turns each ID n into _DPKT row n
            // − 1.
            PdfPTable table159 = CreateTable("System", _tables.Tables["Systemparameter"]);
            table159.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);            
            content_nach_Tabelle -= table159.TotalHeight;

            // The quick configuration closes the left column of page 1, so its height is not
            // subtracted.
            PdfPTable table0 = CreateTable("Konfiguration", _tables.Tables["Schnellkonfiguration"]);
            table0.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            // Set here to 310 and reused as the right column on every later page; table0's width
            // is locked to 250, so the value does not depend on its content.
            content_x = content_begin + table0.TotalWidth + content_offset;
            
            //Zweite Spalte
            PdfPTable table160 = CreateTable("Station", _tables.Tables["Übergabestation"]);
            // The right column restarts at the page's top y, independent of how far the left
            // column went down.
            table160.WriteSelectedRows(0, -1, content_x, content_y, canvas);            
            content_nach_Tabelle = content_y - table160.TotalHeight;
            
            // Second and last table of the right column on page 1.
            PdfPTable table161 = CreateTable("Generaleinstellungen", _tables.Tables["Generaleinstellungen"]);
            table161.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);

            canvas.RestoreState();
            _param_blatt.NewPage();



            // content_y keeps this value for every remaining page, so all later left and right
            // columns start at 800.
            content_y = 800;

            canvas.SaveState();

            //Erste Spalte
            PdfPTable table75 = CreateTable("Temperaturoffsets", _tables.Tables["Temperaturoffsets"]);
            table75.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
            
            PdfPTable table290 = CreateTable("Austrocknung", _tables.Tables["Austrocknung"]);
            // Drying goes in the right column of this page; the left column holds only the offsets
            // table.
            table290.WriteSelectedRows(0, -1, content_x, content_y, canvas);
            
            content_nach_Tabelle = content_y - table290.TotalHeight;
            // The holiday period uses the six consecutive _DPKT rows 216 to 221 and sits directly
            // below the drying table.
            PdfPTable table163 = CreateTable("Urlaubszeitraum", new int[] { 216, 217, 218, 219, 220, 221 });
            table163.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);

            canvas.RestoreState();
            _param_blatt.NewPage();
            canvas.SaveState();


            //Warmwasser 1
            PdfPTable table17 = CreateTable("Warmwasser 1 (" + _hk_names[8].Name.Trim() + ")", _tables.Tables["RegelparameterBasisC"]);
            table17.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
            content_nach_Tabelle = content_y - table17.TotalHeight;

            // The hot water 1 configuration goes straight below its control parameters in the left
            // column.
            PdfPTable table17b = CreateTable("Konfiguration Warmwasser 1", _tables.Tables["KonfigurationBasisC"]);
            table17b.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);

            // Warmwasser 2
            PdfPTable table18 = CreateTable("Warmwasser 2 (" + _hk_names[9].Name.Trim() + ")", _tables.Tables["RegelparameterBasisD"]);
            table18.WriteSelectedRows(0, -1, content_x, content_y, canvas);
            content_nach_Tabelle = content_y - table18.TotalHeight;

            PdfPTable table18b = CreateTable("Konfiguration Warmwasser 2", _tables.Tables["KonfigurationBasisD"]);
            table18b.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= table18b.TotalHeight;

            // Puffer&Solar
            PdfPTable table9 = CreateTable("Konfiguration Puffer", _tables.Tables["KonfigurationPuffer"]);
            table9.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= table9.TotalHeight;

            // Last table in the right column; its height is not needed because the page ends here.
            PdfPTable table16 = CreateTable("Konfiguration Solar", _tables.Tables["KonfigurationSolar"]);
            table16.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);


            canvas.RestoreState();
            _param_blatt.NewPage();
            canvas.SaveState();



            //Heizkreis 0
            PdfPTable Table37 = CreateTable("Heizkreis B (" + _hk_names[0].Name.Trim() + ")", _tables.Tables["HK0"]);
            Table37.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
            content_nach_Tabelle = content_y - Table37.TotalHeight;

            // Each timetable uses 42 _DPKT rows (7 days × 6 times), so the start rows step by 42:
            // 264, 306, 348, 390, 432, 474, 516, 558.
            PdfPTable Table40 = CreateTimetable("Zeiten B", 264);
            Table40.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= Table40.TotalHeight;

            // The configuration table is drawn only for non-MR08 devices; the position below the
            // timetable is computed either way.
            if (!_is_MR08.Value)
            {
                PdfPTable Table37b = CreateTable("Konfiguration Heizkreis B", _tables.Tables["HK0Konfig"]);
                Table37b.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            }

                //Heizkreis 1
                PdfPTable Table50 = CreateTable("Heizkreis 1 (" + _hk_names[1].Name.Trim() + ")", _tables.Tables["HK1"]);
            Table50.WriteSelectedRows(0, -1, content_x, content_y, canvas);
            content_nach_Tabelle = content_y - Table50.TotalHeight;

            PdfPTable Table53 = CreateTimetable("Zeiten 1", 306);
            Table53.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= Table53.TotalHeight;

            if (!_is_MR08.Value)
            {
                // Same MR08 rule as for circuit B, placed below the circuit 1 timetable.
                PdfPTable Table53b = CreateTable("Konfiguration Heizkreis 1", _tables.Tables["HK1Konfig"]);
                Table53b.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            }

            canvas.RestoreState();
            _param_blatt.NewPage();
            canvas.SaveState();


            //Heizkreis 2
            PdfPTable Table64 = CreateTable("Heizkreis 2 (" + _hk_names[2].Name.Trim() + ")", _tables.Tables["HK2"]);
            Table64.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
            content_nach_Tabelle = content_y - Table64.TotalHeight;

            // Circuit 2 starts the left column of the fifth page with the next 42-row block at
            // 348.
            PdfPTable Table67 = CreateTimetable("Zeiten 2", 348);
            Table67.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= Table67.TotalHeight;

            if (!_is_MR08.Value)
            {
                PdfPTable Table64b = CreateTable("Konfiguration Heizkreis 2", _tables.Tables["HK2Konfig"]);
                Table64b.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
            }

            //Heizkreis 3
            PdfPTable Table79 = CreateTable("Heizkreis 3 (" + _hk_names[3].Name.Trim() + ")", _tables.Tables["HK3"]);
            Table79.WriteSelectedRows(0, -1, content_x, content_y, canvas);
            content_nach_Tabelle = content_y - Table79.TotalHeight;

            // Circuit 3 takes the last fixed block, rows 390 to 431, before the optional circuits.
            PdfPTable Table82 = CreateTimetable("Zeiten 3", 390);
            Table82.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            content_nach_Tabelle -= Table82.TotalHeight;

            if (!_is_MR08.Value)
            {
                PdfPTable Table79b = CreateTable("Konfiguration Heizkreis 3", _tables.Tables["HK3Konfig"]);
                Table79b.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
            }
            // Restored here instead of just before a NewPage because the following pages are
            // optional; each optional page saves and restores its own state.
            canvas.RestoreState();

            // Tracks whether the current pair of circuits opened its own page and saved state, so
            // RestoreState is only called after a matching SaveState.
            bool pagebreak = false;
            // MR08 documents end after the page with circuits 2 and 3.
            if (!_is_MR08.Value)
            {
                // Einsntellungen fuer HK 4                    
                if (_DPKT.Rows[5]["Werte"].ToString() != "0")
                {
                        // Circuits 4 and 5 share one page and circuits 6 and 7 another. The
                        // left-hand circuit of a pair starts the page, or the right-hand one
                        // when the left-hand one is off.
                        _param_blatt.NewPage();
                        canvas.SaveState();
                        pagebreak = true;

                        //Table
                        PdfPTable Table93 = CreateTable("Heizkreis 4 (" + _hk_names[4].Name.Trim() + ")", _tables.Tables["HK4"]);
                    Table93.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
                    content_nach_Tabelle = content_y - Table93.TotalHeight;

                    PdfPTable Table95 = CreateTimetable("Zeiten 4", 432);
                    Table95.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
                    content_nach_Tabelle -= Table95.TotalHeight;

                    // Placed below the circuit 4 timetable, whose 42 rows start at 432.
                    PdfPTable Table101 = CreateTable("Konfiguration Heizkreis 4", _tables.Tables["HK4Konfig"]);
                    Table101.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
                }

                // Einsntellungen fuer HK 5                    
                if (_DPKT.Rows[6]["Werte"].ToString() != "0")
                {
                    // If circuit 4 was off, circuit 5 opens the page itself but still uses the
                    // right column, leaving the left one blank.
                    if (!pagebreak)
                    {
                        _param_blatt.NewPage();
                        canvas.SaveState();
                        pagebreak = true;
                    }
                    PdfPTable Table108 = CreateTable("Heizkreis 5 (" + _hk_names[5].Name.Trim() + ")", _tables.Tables["HK5"]);
                    Table108.WriteSelectedRows(0, -1, content_x, content_y, canvas);
                    content_nach_Tabelle = content_y - Table108.TotalHeight;

                    PdfPTable Table110 = CreateTimetable("Zeiten 5", 474);
                    Table110.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
                    content_nach_Tabelle -= Table110.TotalHeight;

                    // Circuit 5 configuration follows its timetable at rows 474 to 515.
                    PdfPTable Table116 = CreateTable("Konfiguration Heizkreis 5", _tables.Tables["HK5Konfig"]);
                    Table116.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
                }
                // Restore only when circuit 4 or 5 opened a page; with both off no page was added
                // and no state was saved.
                if (pagebreak)
                {
                    canvas.RestoreState();
                }
                // Reset so the RestoreState check for circuits 6 and 7 depends only on their own page.
                pagebreak = false;

                // Einsntellungen fuer HK 6                    
                if (_DPKT.Rows[7]["Werte"].ToString() != "0")
                {
                    // Circuit 6 always opens a new page here, because the flag was cleared after
                    // circuits 4 and 5.
                    _param_blatt.NewPage();
                    canvas.SaveState();
                    pagebreak = true;

                    //Table
                    PdfPTable Table122 = CreateTable("Heizkreis 6 (" + _hk_names[6].Name.Trim() + ")", _tables.Tables["HK6"]);
                    Table122.WriteSelectedRows(0, -1, content_begin, content_y, canvas);
                    content_nach_Tabelle = content_y - Table122.TotalHeight;

                    PdfPTable Table124 = CreateTimetable("Zeiten 6", 516);
                    Table124.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
                    content_nach_Tabelle -= Table124.TotalHeight;

                    PdfPTable Table130 = CreateTable("Konfiguration Heizkreis 6", _tables.Tables["HK6Konfig"]);
                    Table130.WriteSelectedRows(0, -1, content_begin, content_nach_Tabelle, canvas);
                }

                // Einsntellungen fuer HK 7                    
                if (_DPKT.Rows[8]["Werte"].ToString() != "0")
                {
                    // With circuit 6 off, circuit 7 opens the page and is drawn in the right
                    // column.
                    if (!pagebreak)
                    {
                        _param_blatt.NewPage();
                        canvas.SaveState();
                        pagebreak = true;
                    }
                    PdfPTable Table137 = CreateTable("Heizkreis 7 (" + _hk_names[7].Name.Trim() + ")", _tables.Tables["HK7"]);
                    Table137.WriteSelectedRows(0, -1, content_x, content_y, canvas);
                    content_nach_Tabelle = content_y - Table137.TotalHeight;

                    PdfPTable Table139 = CreateTimetable("Zeiten 7", 558);
                    Table139.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
                    content_nach_Tabelle -= Table139.TotalHeight;

                    PdfPTable Table145 = CreateTable("Konfiguration Heizkreis 7", _tables.Tables["HK7Konfig"]);
                    Table145.WriteSelectedRows(0, -1, content_x, content_nach_Tabelle, canvas);
                }
                // Same balance check as after circuits 4 and 5, covering the page of circuits 6
                // and 7.
                if (pagebreak)
                {
                    canvas.RestoreState();
                }
                pagebreak = false;

            }
            // The finally block still runs after this return and closes the document.
            return;
            }

            catch (Exception e)
            {
                // Only the message is kept; sections after the failing step are not drawn. Typical
                // causes are a section name that is not in _tables, a non-numeric ID, a row or
                // name index out of range, or a file access error.
                _status = $"Fehlermeldung: {e.Message}";
                return;
            }

            finally
            {               
                // Runs on every path out of the try block, including the early return and the
                // catch, so the document is closed once per FillContent call.
                _param_blatt.Close();
            }
        }

        /// <summary>
        /// Builds a four-column table, 250 wide, for one section: a blue header row with the title
        /// between the ID, Wert and Einheit labels, then one body row per row of DPKT_table. Each
        /// body row comes from the ID column, parsed and reduced by one to give the _DPKT row
        /// index; an ID of "42" prints _DPKT row 41. Int32.Parse throws on a non-numeric ID, which
        /// ends FillContent through its catch.
        /// </summary>
        private PdfPTable CreateTable(string bezeichnung, DataTable DPKT_table)
        {
            PdfPTable table = new PdfPTable(4);
            // Locked to 250 pt, so the relative widths below become 25, 150, 37.5 and 37.5 pt.
            table.TotalWidth = 250F;
            table.LockedWidth = true;
            float[] widths = new float[] { 10f, 60f, 15f, 15f }; // ID, Name, Wert, Einheit
            table.SetWidths(widths);
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            //Style Parameters
            const float row_height = 16f;
            const float cell_padding = 2f;
            const bool use_padding = true;

            //Table Head
            iTextSharp.text.Font Head_Font = FontFactory.GetFont("Arial", 8.25f, Font.BOLD, iTextSharp.text.Color.WHITE);
            PdfPCell ID = new PdfPCell(new Phrase("ID", Head_Font));
            ID.FixedHeight = row_height;
            ID.HorizontalAlignment = Element.ALIGN_CENTER;
            // Header cells use a blue fill with white bold text and light grey borders; every
            // header in this class uses the same colours.
            ID.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            ID.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            // Rectangle.BOX enables all four borders. Outer edges are 1.5 pt and inner lines 0.25
            // pt, so each table looks framed.
            ID.Border = Rectangle.BOX;
            ID.BorderWidthLeft = 1.5f;
            ID.BorderWidthTop = 1.5f;
            ID.BorderWidthRight = 0.25f;
            ID.BorderWidthBottom = 0.25f;
            ID.PaddingBottom = cell_padding;
            ID.PaddingTop = cell_padding;
            ID.UseBorderPadding = use_padding;
            table.AddCell(ID);

            // The title sits in the Name column of the header, so each table labels itself in its
            // own head row.
            PdfPCell Name = new PdfPCell(new Phrase(bezeichnung, Head_Font));
            Name.FixedHeight = row_height;
            Name.HorizontalAlignment = Element.ALIGN_CENTER;
            Name.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Name.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Name.Border = Rectangle.BOX;
            Name.BorderWidthLeft = 0.25f;
            Name.BorderWidthTop = 1.5f;
            Name.BorderWidthRight = 0.25f;
            Name.BorderWidthBottom = 0.25f;
            Name.PaddingBottom = cell_padding;
            Name.PaddingTop = cell_padding;
            Name.UseBorderPadding = use_padding;
            table.AddCell(Name);

            PdfPCell Wert = new PdfPCell(new Phrase("Wert", Head_Font));
            Wert.FixedHeight = row_height;
            Wert.HorizontalAlignment = Element.ALIGN_CENTER;
            Wert.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Wert.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Wert.Border = Rectangle.BOX;
            Wert.BorderWidthLeft = 0.25f;
            Wert.BorderWidthTop = 1.5f;
            Wert.BorderWidthRight = 0.25f;
            Wert.BorderWidthBottom = 0.25f;
            Wert.PaddingBottom = cell_padding;
            Wert.PaddingTop = cell_padding;
            Wert.UseBorderPadding = use_padding;
            table.AddCell(Wert);

            PdfPCell Einheit = new PdfPCell(new Phrase("Einheit", Head_Font));
            Einheit.FixedHeight = row_height;
            Einheit.HorizontalAlignment = Element.ALIGN_CENTER;
            Einheit.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Einheit.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Einheit.Border = Rectangle.BOX;
            Einheit.BorderWidthLeft = 0.25f;
            Einheit.BorderWidthTop = 1.5f;
            // Only the last header cell gets the 1.5 pt right edge, matching the Einheit cells of
            // the body rows in AddRow.
            Einheit.BorderWidthRight = 1.5f;
            Einheit.BorderWidthBottom = 0.25f;
            Einheit.PaddingBottom = cell_padding;
            Einheit.PaddingTop = cell_padding;
            Einheit.UseBorderPadding = use_padding;
            table.AddCell(Einheit);

            // Table Body
            for (int i=0; i < DPKT_table.Rows.Count; i++)
            {
                // Only the last body row is marked final and gets the thick bottom edge; with no
                // rows the table ends after the header without a thick bottom border.
                if (i < DPKT_table.Rows.Count - 1)
                {
                    // AddRow reads the printed values from _DPKT, not from DPKT_table; DPKT_table
                    // only decides which rows appear and in what order.
                    AddRow(Int32.Parse(DPKT_table.Rows[i]["ID"].ToString()) - 1, ref table, false);
                } else
                {
                    AddRow(Int32.Parse(DPKT_table.Rows[i]["ID"].ToString()) - 1, ref table, true);
                }
            }
            return table;
        }

        /// <summary>
        /// Same layout as the DataTable overload, but each array element is already a _DPKT row
        /// index and is used unchanged; the last element gets the closing border.
        /// </summary>
        private PdfPTable CreateTable(string bezeichnung, int[] list_of_DPKT)
        {
            PdfPTable table = new PdfPTable(4);
            table.TotalWidth = 250F;
            table.LockedWidth = true;
            float[] widths = new float[] { 10f, 60f, 15f, 15f }; // ID, Name, Wert, Einheit
            table.SetWidths(widths);
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            //Style Parameters
            const float row_height = 16f;
            const float cell_padding = 2f;
            const bool use_padding = true;

            //Table Head
            iTextSharp.text.Font Head_Font = FontFactory.GetFont("Arial", 8.25f, Font.BOLD, iTextSharp.text.Color.WHITE);
            PdfPCell ID = new PdfPCell(new Phrase("ID", Head_Font));
            ID.FixedHeight = row_height;
            ID.HorizontalAlignment = Element.ALIGN_CENTER;
            ID.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            ID.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            ID.Border = Rectangle.BOX;
            ID.BorderWidthLeft = 1.5f;
            ID.BorderWidthTop = 1.5f;
            ID.BorderWidthRight = 0.25f;
            ID.BorderWidthBottom = 0.25f;
            ID.PaddingBottom = cell_padding;
            ID.PaddingTop = cell_padding;
            ID.UseBorderPadding = use_padding;
            table.AddCell(ID);

            PdfPCell Name = new PdfPCell(new Phrase(bezeichnung, Head_Font));
            Name.FixedHeight = row_height;
            Name.HorizontalAlignment = Element.ALIGN_CENTER;
            Name.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Name.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Name.Border = Rectangle.BOX;
            Name.BorderWidthLeft = 0.25f;
            Name.BorderWidthTop = 1.5f;
            Name.BorderWidthRight = 0.25f;
            Name.BorderWidthBottom = 0.25f;
            Name.PaddingBottom = cell_padding;
            Name.PaddingTop = cell_padding;
            Name.UseBorderPadding = use_padding;
            table.AddCell(Name);

            PdfPCell Wert = new PdfPCell(new Phrase("Wert", Head_Font));
            Wert.FixedHeight = row_height;
            Wert.HorizontalAlignment = Element.ALIGN_CENTER;
            Wert.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Wert.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Wert.Border = Rectangle.BOX;
            Wert.BorderWidthLeft = 0.25f;
            Wert.BorderWidthTop = 1.5f;
            Wert.BorderWidthRight = 0.25f;
            Wert.BorderWidthBottom = 0.25f;
            Wert.PaddingBottom = cell_padding;
            Wert.PaddingTop = cell_padding;
            Wert.UseBorderPadding = use_padding;
            table.AddCell(Wert);

            PdfPCell Einheit = new PdfPCell(new Phrase("Einheit", Head_Font));
            Einheit.FixedHeight = row_height;
            Einheit.HorizontalAlignment = Element.ALIGN_CENTER;
            Einheit.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Einheit.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Einheit.Border = Rectangle.BOX;
            Einheit.BorderWidthLeft = 0.25f;
            Einheit.BorderWidthTop = 1.5f;
            Einheit.BorderWidthRight = 1.5f;
            Einheit.BorderWidthBottom = 0.25f;
            Einheit.PaddingBottom = cell_padding;
            Einheit.PaddingTop = cell_padding;
            Einheit.UseBorderPadding = use_padding;
            table.AddCell(Einheit);

            // Table Body
            for (int i = 0; i < list_of_DPKT.Length; i++)
            {
                if (i < list_of_DPKT.Length - 1)
                {
                    // Every element but the last gets an open bottom, so the frame closes on the
                    // final row only.
                    AddRow(list_of_DPKT[i], ref table, false);
                }
                else
                {
                    AddRow(list_of_DPKT[i], ref table, true);
                }
            }
            return table;
        }        

        /// <summary>
        /// Three-column table for the serial number: a header with ID, title and Wert, then one
        /// body row with a fixed ID text, a "Seriennummer" label and _serial_number._str.
        /// </summary>
        private PdfPTable CreateTable(string bezeichnung, int DPKT)
        {                        
            PdfPTable table = new PdfPTable(3);
            table.TotalWidth = 250F;
            table.LockedWidth = true;
            // Relative widths 20, 50 and 30 on 250 pt give columns of 50, 125 and 75 pt.
            float[] widths = new float[] { 20f, 50f, 30f }; // ID, Name, Wert
            table.SetWidths(widths);
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            //Style Parameters
            const float row_height = 16f;
            const float cell_padding = 2f;
            const bool use_padding = true;

            //Table Head
            iTextSharp.text.Font Head_Font = FontFactory.GetFont("Arial", 8.25f, Font.BOLD, iTextSharp.text.Color.WHITE);
            PdfPCell ID = new PdfPCell(new Phrase("ID", Head_Font));
            ID.FixedHeight = row_height;
            ID.HorizontalAlignment = Element.ALIGN_CENTER;
            ID.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            ID.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            ID.Border = Rectangle.BOX;
            ID.BorderWidthLeft = 1.5f;
            ID.BorderWidthTop = 1.5f;
            ID.BorderWidthRight = 0.25f;
            ID.BorderWidthBottom = 0.25f;
            ID.PaddingBottom = cell_padding;
            ID.PaddingTop = cell_padding;
            ID.UseBorderPadding = use_padding;
            table.AddCell(ID);

            PdfPCell Name = new PdfPCell(new Phrase(bezeichnung, Head_Font));
            Name.FixedHeight = row_height;
            Name.HorizontalAlignment = Element.ALIGN_CENTER;
            Name.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Name.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Name.Border = Rectangle.BOX;
            Name.BorderWidthLeft = 0.25f;
            Name.BorderWidthTop = 1.5f;
            Name.BorderWidthRight = 0.25f;
            Name.BorderWidthBottom = 0.25f;
            Name.PaddingBottom = cell_padding;
            Name.PaddingTop = cell_padding;
            Name.UseBorderPadding = use_padding;
            table.AddCell(Name);

            PdfPCell Wert = new PdfPCell(new Phrase("Wert", Head_Font));
            Wert.FixedHeight = row_height;
            Wert.HorizontalAlignment = Element.ALIGN_CENTER;
            Wert.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Wert.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Wert.Border = Rectangle.BOX;
            Wert.BorderWidthLeft = 0.25f;
            Wert.BorderWidthTop = 1.5f;
            // In this three-column layout the Wert header is the right edge, so it gets the 1.5 pt
            // right border.
            Wert.BorderWidthRight = 1.5f;
            Wert.BorderWidthBottom = 0.25f;
            Wert.PaddingBottom = cell_padding;
            Wert.PaddingTop = cell_padding;
            Wert.UseBorderPadding = use_padding;
            table.AddCell(Wert);


            // Seriennummer
            float row_height_ = 16f;
            float cell_padding_ = 3f;
            const bool use_padding_ = true;
            iTextSharp.text.Font Normal_Font_ = FontFactory.GetFont("Arial", 8, Font.NORMAL, iTextSharp.text.Color.BLACK);

            // This single body row also closes the table, so each of its cells has the 1.5 pt
            // bottom border and an 18 pt height.
            PdfPCell DPKT_Cell = new PdfPCell(new Phrase("797 / 798", Normal_Font_));
            DPKT_Cell.FixedHeight = row_height_;
            DPKT_Cell.HorizontalAlignment = Element.ALIGN_CENTER;
            DPKT_Cell.BackgroundColor = iTextSharp.text.Color.WHITE;
            DPKT_Cell.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            DPKT_Cell.Border = Rectangle.BOX;
            DPKT_Cell.FixedHeight = row_height_ + 2;
            DPKT_Cell.BorderWidthLeft = 1.5f;
            DPKT_Cell.BorderWidthTop = 0.25f;
            DPKT_Cell.BorderWidthRight = 0.25f;
            DPKT_Cell.BorderWidthBottom = 1.5f;
            DPKT_Cell.PaddingLeft = cell_padding_;
            DPKT_Cell.PaddingBottom = cell_padding_;
            DPKT_Cell.PaddingTop = cell_padding_;
            DPKT_Cell.UseBorderPadding = use_padding_;
            table.AddCell(DPKT_Cell);

            PdfPCell Bezeichnung = new PdfPCell(new Phrase("Seriennummer", Normal_Font_));
            Bezeichnung.FixedHeight = row_height_;
            Bezeichnung.HorizontalAlignment = Element.ALIGN_LEFT;
            Bezeichnung.BackgroundColor = iTextSharp.text.Color.WHITE;
            Bezeichnung.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Bezeichnung.Border = Rectangle.BOX;
            Bezeichnung.FixedHeight = row_height_ + 2;
            Bezeichnung.BorderWidthLeft = 0.25f;
            Bezeichnung.BorderWidthTop = 0.25f;
            Bezeichnung.BorderWidthRight = 0.25f;
            Bezeichnung.BorderWidthBottom = 1.5f;
            Bezeichnung.PaddingLeft = cell_padding_;
            Bezeichnung.PaddingBottom = cell_padding_;
            Bezeichnung.PaddingTop = cell_padding_;
            Bezeichnung.UseBorderPadding = use_padding_;
            table.AddCell(Bezeichnung);

            // FixedHeight is set from row_height first and replaced a few lines later, so the cell
            // ends at 18 pt like its neighbours.
            PdfPCell Sernr = new PdfPCell(new Phrase(_serial_number._str, Normal_Font_));
            Sernr.FixedHeight = row_height;
            Sernr.HorizontalAlignment = Element.ALIGN_CENTER;
            Sernr.BackgroundColor = iTextSharp.text.Color.WHITE;
            Sernr.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Sernr.Border = Rectangle.BOX;
            Sernr.FixedHeight = row_height_ + 2;
            Sernr.BorderWidthLeft = 0.25f;
            Sernr.BorderWidthTop = 0.25f;
            Sernr.BorderWidthRight = 1.5f;
            Sernr.BorderWidthBottom = 1.5f;
            Sernr.PaddingLeft = cell_padding_;
            Sernr.PaddingBottom = cell_padding_;
            Sernr.PaddingTop = cell_padding_;
            Sernr.UseBorderPadding = use_padding_;
            table.AddCell(Sernr);
            return table;
        }
        
        /// <summary>
        /// Appends one four-cell body row for _DPKT row i: ID, Name, Werte and Einheit, each
        /// printed via ToString. The outer cells keep 1.5 pt left or right borders so the frame
        /// continues down the table; with final_row set, all four cells grow to 18 pt and get a 1.5
        /// pt bottom border. An index outside _DPKT's rows throws, which FillContent's catch turns
        /// into _status.
        /// </summary>
        private void AddRow(int i, ref PdfPTable table, bool final_row)
        {

            //Style Parameters
            const float row_height = 16f;
            const float cell_padding = 3f;
            const bool use_padding = true;
            iTextSharp.text.Font Normal_Font = FontFactory.GetFont("Arial", 8, Font.NORMAL, iTextSharp.text.Color.BLACK);

            // The printed ID comes from _DPKT itself, so for a DataTable section it repeats the ID
            // of the section row that led here.
            PdfPCell DPKT = new PdfPCell(new Phrase(_DPKT.Rows[i]["ID"].ToString(), Normal_Font));
            DPKT.FixedHeight = row_height;
            DPKT.HorizontalAlignment = Element.ALIGN_CENTER;
            DPKT.BackgroundColor = iTextSharp.text.Color.WHITE;
            DPKT.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            DPKT.Border = Rectangle.BOX;
            // The closing row is 18 pt instead of 16 and has the thick bottom edge; all other rows
            // keep thin top and bottom lines, so the frame closes only once.
            if (final_row)
            {
                DPKT.FixedHeight = row_height + 2;
                DPKT.BorderWidthLeft = 1.5f;
                DPKT.BorderWidthTop = 0.25f;
                DPKT.BorderWidthRight = 0.25f;
                DPKT.BorderWidthBottom = 1.5f; 
            }
            else
            {
                DPKT.BorderWidthLeft = 1.5f;
                DPKT.BorderWidthTop = 0.25f;
                DPKT.BorderWidthRight = 0.25f;
                DPKT.BorderWidthBottom = 0.25f;
            }            
            DPKT.PaddingLeft = cell_padding;
            DPKT.PaddingBottom = cell_padding;
            DPKT.PaddingTop = cell_padding;
            DPKT.UseBorderPadding = use_padding;
            table.AddCell(DPKT);

            PdfPCell Bezeichnung = new PdfPCell(new Phrase(_DPKT.Rows[i]["Name"].ToString(), Normal_Font));
            Bezeichnung.FixedHeight = row_height;
            // Names are left-aligned with 3 pt left padding, while the ID, value and unit columns
            // are centred.
            Bezeichnung.HorizontalAlignment = Element.ALIGN_LEFT;
            Bezeichnung.BackgroundColor = iTextSharp.text.Color.WHITE;
            Bezeichnung.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Bezeichnung.Border = Rectangle.BOX;   
            if (final_row)
            {
                Bezeichnung.FixedHeight = row_height + 2;
                Bezeichnung.BorderWidthLeft = 0.25f;
                Bezeichnung.BorderWidthTop = 0.25f;
                Bezeichnung.BorderWidthRight = 0.25f;
                Bezeichnung.BorderWidthBottom = 1.5f;
            }
            else
            {
                Bezeichnung.BorderWidthLeft = 0.25f;
                Bezeichnung.BorderWidthTop = 0.25f;
                Bezeichnung.BorderWidthRight = 0.25f;
                Bezeichnung.BorderWidthBottom = 0.25f;
            }                                    
            Bezeichnung.PaddingLeft = cell_padding;
            Bezeichnung.PaddingBottom = cell_padding;
            Bezeichnung.PaddingTop = cell_padding;
            Bezeichnung.UseBorderPadding = use_padding;
            table.AddCell(Bezeichnung);

            // Werte is printed as the stored text; no formatting or unit conversion happens here.
            PdfPCell Wert = new PdfPCell(new Phrase(_DPKT.Rows[i]["Werte"].ToString(), Normal_Font));
            Wert.FixedHeight = row_height;
            Wert.HorizontalAlignment = Element.ALIGN_CENTER;
            Wert.BackgroundColor = iTextSharp.text.Color.WHITE;
            Wert.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Wert.Border = Rectangle.BOX;
            if (final_row)
            {
                Wert.FixedHeight = row_height + 2;
                Wert.BorderWidthLeft = 0.25f;
                Wert.BorderWidthTop = 0.25f;
                Wert.BorderWidthRight = 0.25f;
                Wert.BorderWidthBottom = 1.5f;
            }
            else
            {
                Wert.BorderWidthLeft = 0.25f;
                Wert.BorderWidthTop = 0.25f;
                Wert.BorderWidthRight = 0.25f;
                Wert.BorderWidthBottom = 0.25f;
            }
            Wert.PaddingLeft = cell_padding;
            Wert.PaddingBottom = cell_padding;
            Wert.PaddingTop = cell_padding;
            Wert.UseBorderPadding = use_padding;
            table.AddCell(Wert);

            PdfPCell Einheit = new PdfPCell(new Phrase(_DPKT.Rows[i]["Einheit"].ToString(), Normal_Font));
            Einheit.FixedHeight = row_height;
            Einheit.HorizontalAlignment = Element.ALIGN_CENTER;
            Einheit.BackgroundColor = iTextSharp.text.Color.WHITE;
            Einheit.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Einheit.Border = Rectangle.BOX; 
            // The unit column is the right edge of the table, so it keeps 1.5 pt on the right in
            // both cases.
            if (final_row)
            {
                Einheit.FixedHeight = row_height + 2;
                Einheit.BorderWidthLeft = 0.25f;
                Einheit.BorderWidthTop = 0.25f;
                Einheit.BorderWidthRight = 1.5f;
                Einheit.BorderWidthBottom = 1.5f;
            }
            else
            {
                Einheit.BorderWidthLeft = 0.25f;
                Einheit.BorderWidthTop = 0.25f;
                Einheit.BorderWidthRight = 1.5f;
                Einheit.BorderWidthBottom = 0.25f;
            }
            Einheit.PaddingLeft = cell_padding;
            Einheit.PaddingBottom = cell_padding;
            Einheit.PaddingTop = cell_padding;
            Einheit.UseBorderPadding = use_padding;
            table.AddCell(Einheit);
        }

        /// <summary>
        /// Builds a seven-column weekly schedule: a header row with the title and three Von/Bis
        /// pairs, then one row per weekday from Montag to Sonntag with six values each. The values
        /// come from 42 consecutive _DPKT rows beginning at start, filled row by row: Montag uses
        /// start to start+5, Dienstag start+6 to start+11, and so on; with start 264, Sonntag reads
        /// rows 300 to 305.
        /// </summary>
        private PdfPTable CreateTimetable(string bezeichnung, int start)
        {
            PdfPTable table = new PdfPTable(7);
            table.TotalWidth = 250F;
            table.LockedWidth = true;
            // The relative widths 0.2 plus 6 × 0.1333 add up to about 1, so on 250 pt the weekday
            // column is 50 pt and each time column about 33.3 pt.
            const float pr = 0.133333337f;
            float[] widths = new float[] { 0.2f, pr, pr, pr, pr, pr, pr };
            table.SetWidths(widths);
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            //Style Parameters
            float row_height = 16f;
            float cell_padding = 2f;
            bool use_padding = true;

            //Table Head
            iTextSharp.text.Font Head_Font = FontFactory.GetFont("Arial", 8.25f, Font.BOLD, iTextSharp.text.Color.WHITE);
            // The title fills the weekday column's header cell, left-aligned, in place of an ID
            // label.
            PdfPCell ID = new PdfPCell(new Phrase(bezeichnung, Head_Font));
            ID.FixedHeight = row_height;
            ID.HorizontalAlignment = Element.ALIGN_LEFT;
            ID.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            ID.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            ID.Border = Rectangle.BOX;
            ID.BorderWidthLeft = 1.5f;
            ID.BorderWidthTop = 1.5f;
            ID.BorderWidthRight = 0.25f;
            ID.BorderWidthBottom = 0.25f;
            ID.PaddingBottom = cell_padding;
            ID.PaddingTop = cell_padding;
            ID.UseBorderPadding = use_padding;
            table.AddCell(ID);

            PdfPCell Von = new PdfPCell(new Phrase("Von", Head_Font));
            Von.FixedHeight = row_height;
            Von.HorizontalAlignment = Element.ALIGN_CENTER;
            Von.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Von.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Von.Border = Rectangle.BOX;
            Von.BorderWidthLeft = 0.25f;
            Von.BorderWidthTop = 1.5f;
            Von.BorderWidthRight = 0.25f;
            Von.BorderWidthBottom = 0.25f;
            Von.PaddingBottom = cell_padding;
            Von.PaddingTop = cell_padding;
            Von.UseBorderPadding = use_padding;
            table.AddCell(Von);

            PdfPCell Bis = new PdfPCell(new Phrase("Bis", Head_Font));
            Bis.FixedHeight = row_height;
            Bis.HorizontalAlignment = Element.ALIGN_CENTER;
            Bis.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Bis.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Bis.Border = Rectangle.BOX;
            Bis.BorderWidthLeft = 0.25f;
            Bis.BorderWidthTop = 1.5f;
            Bis.BorderWidthRight = 0.25f;
            Bis.BorderWidthBottom = 0.25f;
            Bis.PaddingBottom = cell_padding;
            Bis.PaddingTop = cell_padding;
            Bis.UseBorderPadding = use_padding;
            table.AddCell(Bis);

            // Second Von/Bis pair, with the same styling as the first.
            Von = new PdfPCell(new Phrase("Von", Head_Font));
            Von.FixedHeight = row_height;
            Von.HorizontalAlignment = Element.ALIGN_CENTER;
            Von.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Von.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Von.Border = Rectangle.BOX;
            Von.BorderWidthLeft = 0.25f;
            Von.BorderWidthTop = 1.5f;
            Von.BorderWidthRight = 0.25f;
            Von.BorderWidthBottom = 0.25f;
            Von.PaddingBottom = cell_padding;
            Von.PaddingTop = cell_padding;
            Von.UseBorderPadding = use_padding;
            table.AddCell(Von);

            Bis = new PdfPCell(new Phrase("Bis", Head_Font));
            Bis.FixedHeight = row_height;
            Bis.HorizontalAlignment = Element.ALIGN_CENTER;
            Bis.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Bis.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Bis.Border = Rectangle.BOX;
            Bis.BorderWidthLeft = 0.25f;
            Bis.BorderWidthTop = 1.5f;
            Bis.BorderWidthRight = 0.25f;
            Bis.BorderWidthBottom = 0.25f;
            Bis.PaddingBottom = cell_padding;
            Bis.PaddingTop = cell_padding;
            Bis.UseBorderPadding = use_padding;
            table.AddCell(Bis);

            Von = new PdfPCell(new Phrase("Von", Head_Font));
            Von.FixedHeight = row_height;
            Von.HorizontalAlignment = Element.ALIGN_CENTER;
            Von.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Von.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Von.Border = Rectangle.BOX;
            Von.BorderWidthLeft = 0.25f;
            Von.BorderWidthTop = 1.5f;
            Von.BorderWidthRight = 0.25f;
            Von.BorderWidthBottom = 0.25f;
            Von.PaddingBottom = cell_padding;
            Von.PaddingTop = cell_padding;
            Von.UseBorderPadding = use_padding;
            table.AddCell(Von);

            // Only this last header cell gets the 1.5 pt right edge that closes the header row.
            PdfPCell Bis2 = new PdfPCell(new Phrase("Bis", Head_Font));
            Bis2.FixedHeight = row_height;
            Bis2.HorizontalAlignment = Element.ALIGN_CENTER;
            Bis2.BackgroundColor = new iTextSharp.text.Color(30, 144, 255);
            Bis2.BorderColor = new iTextSharp.text.Color(192, 192, 192);
            Bis2.Border = Rectangle.BOX;
            Bis2.BorderWidthLeft = 0.25f;
            Bis2.BorderWidthTop = 1.5f;
            Bis2.BorderWidthRight = 1.5f;
            Bis2.BorderWidthBottom = 0.25f;
            Bis2.PaddingBottom = cell_padding;
            Bis2.PaddingTop = cell_padding;
            Bis2.UseBorderPadding = use_padding;
            table.AddCell(Bis2);

            //Table Body
            // Zeiten

            // Dimensionen fuer Zeit jeden Tag 
            float row_height_time = 16f;
            float cell_padding_time = 3f;
            const bool use_padding_time = true;

            // Schriftart fuer alle Zeiten
            iTextSharp.text.Font Normal_Font_time = FontFactory.GetFont("Arial", 8, Font.NORMAL, iTextSharp.text.Color.BLACK);            

            // Index j picks the weekday label; j == 6 (Sonntag) is the closing row.
            string[] list = new string[] { "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag", "Sonntag" };
            for (int j = 0; j < 7; j++)
            {
                PdfPCell Wochentag = new PdfPCell(new Phrase(list[j], Normal_Font_time));
                Wochentag.FixedHeight = row_height_time;
                Wochentag.HorizontalAlignment = Element.ALIGN_LEFT;
                Wochentag.BackgroundColor = iTextSharp.text.Color.WHITE;
                Wochentag.BorderColor = new iTextSharp.text.Color(192, 192, 192);
                Wochentag.Border = Rectangle.BOX;
                Wochentag.PaddingLeft = cell_padding_time;
                Wochentag.PaddingBottom = cell_padding_time;
                Wochentag.PaddingTop = cell_padding_time;
                Wochentag.UseBorderPadding = use_padding_time;
                // Sonntag closes the table: 18 pt high with a 1.5 pt bottom border; the other days
                // keep thin bottom lines.
                if (j == 6)
                {
                    Wochentag.FixedHeight = row_height_time + 2;
                    Wochentag.BorderWidthLeft = 1.5f;
                    Wochentag.BorderWidthTop = 0.25f;
                    Wochentag.BorderWidthRight = 0.25f;
                    Wochentag.BorderWidthBottom = 1.5f;
                } else
                {
                    Wochentag.BorderWidthLeft = 1.5f;
                    Wochentag.BorderWidthTop = 0.25f;
                    Wochentag.BorderWidthRight = 0.25f;
                    Wochentag.BorderWidthBottom = 0.25f;
                }
                table.AddCell(Wochentag);

                // Six cells per day fill the three Von/Bis pairs in header order.
                for (int k=0; k<6; k++)
                {
                    // Each cell reads the Werte text of the current start row as it stands; start
                    // then moves on one row, so a day's six cells and the following days read
                    // consecutive rows.
                    PdfPCell Zeit = new PdfPCell(new Phrase(_DPKT.Rows[start]["Werte"].ToString(), Normal_Font_time));
                    Zeit.FixedHeight = row_height_time;
                    Zeit.HorizontalAlignment = Element.ALIGN_CENTER;
                    Zeit.BackgroundColor = iTextSharp.text.Color.WHITE;
                    Zeit.BorderColor = new iTextSharp.text.Color(192, 192, 192);
                    Zeit.Border = Rectangle.BOX;
                    Zeit.PaddingLeft = cell_padding_time;
                    Zeit.PaddingBottom = cell_padding_time;
                    Zeit.PaddingTop = cell_padding_time;
                    Zeit.UseBorderPadding = use_padding_time;
                    // The Sonntag row gets the thick bottom edge, and the last column (k == 5)
                    // gets a thicker right edge to close the frame.
                    if (j==6)
                    {
                        Zeit.FixedHeight = row_height_time + 2;
                        if (k == 5)
                        {
                            Zeit.BorderWidthLeft = 0.25f;
                            Zeit.BorderWidthTop = 0.25f;
                            Zeit.BorderWidthRight = 1.25f;
                            Zeit.BorderWidthBottom = 1.5f;
                        }
                        else
                        {
                            Zeit.BorderWidthLeft = 0.25f;
                            Zeit.BorderWidthTop = 0.25f;
                            Zeit.BorderWidthRight = 0.25f;
                            Zeit.BorderWidthBottom = 1.5f;
                        }
                    }
                    else if (k==5)
                    {
                        Zeit.BorderWidthLeft = 0.25f;
                        Zeit.BorderWidthTop = 0.25f;
                        Zeit.BorderWidthRight = 1.5f;
                        Zeit.BorderWidthBottom = 0.25f;
                    }
                    else
                    {
                        Zeit.BorderWidthLeft = 0.25f;
                        Zeit.BorderWidthTop = 0.25f;
                        Zeit.BorderWidthRight = 0.25f;
                        Zeit.BorderWidthBottom = 0.25f;
                    }
                    table.AddCell(Zeit);
                    // start is a copy of the caller's value, so advancing it here does not affect
                    // the next CreateTimetable call, which gets its own start from FillContent.
                    start++;                    
                }
            }
            // A 16 pt header, six 16 pt day rows and the 18 pt Sonntag row give about 130 pt of
            // height, which FillContent subtracts to place the configuration table below.
            return table;
        }
    }
}
