/*
 * Covers the revision-table command and the two filters behind it. DrawingWithRevisions puts a
 * drawing with two revisions into the vault, writes settings and opens the drawing. InsertTable
 * feeds the insertion point through Console.In and runs Commands.InsertRevisionTable. Content then
 * reads the model-space references and the table inside the vaac_RevBlock block definition. The
 * filter theories call FilterFileFromFilterTab and FilterFileFromContentTab directly on in-memory
 * File lists, after writing the settings that decide the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Connectivity.WebServices;
using HyDrawVault_Revision;
using HyDrawVault_utility;
using VaultAPI_Interface;
using Xunit;
using File = Autodesk.Connectivity.WebServices.File;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace HyDrawVault.Tests
{
    public class RevisionTableTests : RevisionTestBase
    {
        /// <summary>
        /// One serializer is shared by writes and reads, so both use the same VaultConfig layout.
        /// </summary>
        static readonly XmlSerializer Xml = new XmlSerializer(typeof(utility.VaultConfig));

        /// <summary>The shipped default settings, edited, written as the user's VaultConfig.xml.</summary>
        static void WriteConfig(Action<utility.VaultConfig> edit)
        {
            // Starting from the shipped default means any field the edit leaves alone keeps its
            // default value.
            var u = new utility();
            utility.VaultConfig c;
            using (var r = new StreamReader(u.LocalSettingsPath + u.ConfigName)) c = (utility.VaultConfig)Xml.Deserialize(r);
            edit(c);
            using (var w = new StreamWriter(u.ConfigFile)) Xml.Serialize(w, c);
        }

        static utility.VaultConfig ReadConfig()
        {
            using (var r = new StreamReader(new utility().ConfigFile)) return (utility.VaultConfig)Xml.Deserialize(r);
        }

        /// <summary>
        /// Checked carries the released-only flag. A width of 0 presets nothing, so the command
        /// computes that width from the text.
        /// </summary>
        static MappingsColumns Column(string name, string property, bool releasedOnly, double inches = 0, double mm = 0) =>
            new MappingsColumns { Name = name, Property = property, Checked = releasedOnly, WidthInInches = inches, WidthInMm = mm };

        /// <summary>Versions with the labels and states (W work in progress, R released), ids from 1.</summary>
        static List<File> Files(string labels, string states = null) =>
            labels.Split(',').Select((l, i) => new File
            {
                Id = i + 1, VerNum = i + 1, FileRev = new FileRev { Label = l },
                FileLfCyc = new FileLfCyc { LfCycDefId = 1, LfCycStateName = states == null || states.Split(',')[i] == "R" ? "Released" : "Work In Progress" },
            }).ToList();

        /// <summary>
        /// A drawing with revision A (work, released, reopened) and revision B (not released), and
        /// settings with preset widths for REV and, in millimetres only, STATE; the drawing is open.
        /// </summary>
        Document DrawingWithRevisions(bool metric)
        {
            // Version history: added as revision A, released with "Approved A", reopened, then
            // revised to B with "Design change". Row A must show the comment of its last released
            // version.
            var conn = Login();
            AddToVault(conn, "RT/d.dwg");
            string local = Local("RT/d.dwg");
            SetState(conn, local, Released, "Approved A");
            SetState(conn, local, WorkInProgress, "Reopened");
            AutodeskVault.revisefile(conn, Latest(conn, local), 0, "Design change");
            WriteConfig(c =>
            {
                c.Title = "REVISIONS";
                // STATE has a preset only in millimetres. In an English drawing its width is
                // therefore computed.
                c.ColumnsField = new[] { Column("REV", "Revision", false, 0.5, 12), Column("DESCRIPTION", "Comment", false), Column("STATE", "State", true, mm: 15) };
            });
            var doc = OpenDrawing(local);
            // Measurement selects both the table style and which saved width (inches or
            // millimetres) is used and stored.
            doc.Database.Measurement = metric ? MeasurementValue.Metric : MeasurementValue.English;
            return doc;
        }

        List<string> InsertTable(string point)
        {
            TextReader input = Console.In;
            // Console.In is restored in finally, so later reads get the real input even if the
            // command throws.
            Console.SetIn(new StringReader(point + "\n"));
            try { return Ui.Run(() => Commands.InsertRevisionTable()); }
            finally { Console.SetIn(input); }
        }

        static (List<BlockReference> refs, Table table, Transaction tr) Content(Document doc)
        {
            // The transaction is returned with the objects read under it, so they stay readable
            // for the caller.
            var tr = doc.TransactionManager.StartTransaction();
            var blocks = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
            var ms = (BlockTableRecord)tr.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForRead);
            var refs = ms.Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().ToList();
            Table table = null;
            // Single requires exactly one table in the block definition.
            if (blocks.Has("vaac_RevBlock"))
                table = ((BlockTableRecord)tr.GetObject(blocks["vaac_RevBlock"], OpenMode.ForRead)).Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Table>().Single();
            return (refs, table, tr);
        }

        [Theory]
        [InlineData(true, 12, 27.5, 15)]       // metric: 0.6 * 2.5 per character + 2 * 1.5 + 5
        [InlineData(false, 0.5, 1.03, 0.83)]   // inch: 0.6 * 0.065 per character + 2 * 0.06 + 0.4; STATE's mm width is not an inch width
        public void Revision_table_is_inserted_in_a_block_at_the_picked_point_and_widths_are_stored(bool metric, double rev, double description, double state)
        {
            var doc = DrawingWithRevisions(metric);

            Assert.Empty(InsertTable("10,20"));

            var (refs, table, tr) = Content(doc);
            var br = Assert.Single(refs);
            Assert.Equal("vaac_RevBlock", br.Name);
            Assert.Equal(new[] { 10.0, 20.0, 0.0 }, new[] { br.Position.X, br.Position.Y, br.Position.Z });
            // The one XData value marks the reference as the plug-in's revision table.
            Assert.Equal("HYDRAWVAULTREVISIONTABLE", br.XData.AsArray().Single().Value);
            var styles = (DBDictionary)tr.GetObject(doc.Database.TableStyleDictionaryId, OpenMode.ForRead);
            Assert.True(styles.Contains(metric ? "vaac_RevBlockMetricMKS" : "vaac_RevBlockFeetInches"));
            // Title, header, then revision A at its last released version and revision B, whose
            // released-only column is blank because B is not released.
            string[][] cells = Enumerable.Range(0, table.Rows.Count).Select(r => Enumerable.Range(0, table.Columns.Count).Select(c => table.Cells[r, c].TextString).ToArray()).ToArray();
            Assert.Equal(new[] { "REVISIONS", "", "" }, cells[0]);
            Assert.Equal(new[] { "REV", "DESCRIPTION", "STATE" }, cells[1]);
            Assert.Equal(new[] { "A", "Approved A", "Released" }, cells[2]);
            Assert.Equal(new[] { "B", "Design change", "" }, cells[3]);
            Assert.Equal(4, cells.Length);
            Assert.Equal(metric ? 2.5 : 0.065, table.Cells[1, 0].TextHeight);
            var widths = table.Columns.Select(c => c.Width).ToArray();
            // Traced: DESCRIPTION's longest text is "Design change", 13 characters. Metric gives
            // 1.5 × 13 + 3 + 5 = 27.5. Inch gives 0.039 × 13 + 0.12 + 0.4 = 1.027, rounded to
            // 1.03. In inches STATE fits "Released" (8 characters): 0.312 + 0.52 = 0.832.
            Assert.Equal(new[] { rev, description, state }, widths.Select(w => Math.Round(w, 2)));
            var saved = ReadConfig().ColumnsField.Select(c => metric ? c.WidthInMm : c.WidthInInches).ToArray();
            // The widths are compared exactly, without rounding, so computed widths are written
            // back to the settings unchanged.
            Assert.Equal(widths, saved);
        }

        [Fact]
        public void Inserting_again_replaces_the_table_in_the_block_and_adds_a_reference()
        {
            var doc = DrawingWithRevisions(true);
            InsertTable("10,20");
            Table first = Content(doc).table;

            Assert.Empty(InsertTable("30,40"));

            var (refs, table, _) = Content(doc);
            Assert.NotSame(first, table);
            Assert.True(first.IsErased);
            Assert.Equal(2, refs.Count);
            // The earlier reference is redrawn once, since its block now holds the new table.
            Assert.Equal(1, refs[0].GraphicsModifiedCount);
            Assert.Equal(30.0, refs[1].Position.X);
            // Exact 27.5: the second insertion uses the widths that the first one saved.
            Assert.Equal(new[] { 12, 27.5, 15 }, table.Columns.Select(c => c.Width));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // the reason is shown
        public void No_table_when_revision_table_controls_are_off_or_the_settings_cannot_be_read(bool unreadable)
        {
            var doc = DrawingWithRevisions(true);
            WriteConfig(c => c.EnableRevisionTblCtrls = false);
            // Written after WriteConfig, so this case gets an unclosed element instead of
            // settings.
            if (unreadable) System.IO.File.WriteAllText(new utility().ConfigFile, "<VaultConfig>");
            Assert.Equal(unreadable ? 1 : 0, InsertTable("10,20").Count);
            Assert.Empty(Content(doc).refs);
        }

        [Fact]
        public void A_table_without_revision_rows_takes_its_widths_from_the_headers()
        {
            var conn = Login();
            AddToVault(conn, "RT/d.dwg");
            WriteConfig(c => { c.OmitIntialRow = true; c.ColumnsField = new[] { Column("REV", "Revision", false, mm: 12), Column("DESCRIPTION", "Comment", false) }; }); // A, the only revision, is the initial one
            var doc = OpenDrawing(Local("RT/d.dwg"));
            doc.Database.Measurement = MeasurementValue.Metric;

            Assert.Empty(InsertTable("10,20"));

            var table = Content(doc).table;
            // OmitIntialRow drops revision A, the only one, leaving no data rows.
            Assert.Equal(2, table.Rows.Count); // title and header
            Assert.Equal(new[] { 12, 24.5 }, table.Columns.Select(c => c.Width)); // 11 characters: 0.6 * 2.5 * 11 + 2 * 1.5 + 5
        }

        [Theory]
        [InlineData("P", false, null, "A,A,B")]
        [InlineData("S", false, null, "A.1")]
        [InlineData("T", false, null, "A.1.1")]
        [InlineData("PS", false, null, "A,A,A.1,B")]
        [InlineData("PST", false, null, "A,A,A.1,A.1.1,B")]
        [InlineData("PST", true, null, "A.1,A.1.1,B")]       // every version of the first label goes
        [InlineData("PST", false, "High", "A,A,B")]           // a run A, A.1, A.1.1 keeps its top level
        [InlineData("PST", false, "Low", "A.1.1,B")]          // ... or its deepest label
        [InlineData("ST", false, "High", "A.1")]
        [InlineData("ST", false, "Low", "A.1.1")]
        [InlineData("P", false, "Low", "A,A,B")]              // one level: no precedence
        public void Filters_by_level_initial_row_and_precedence(string levels, bool omitInitial, string precedence, string expected)
        {
            WriteConfig(c =>
            {
                c.OmitIntialRow = omitInitial;
                c.FiltersLevels = new utility.VaultConfig.LevelFilters { Primary = levels.Contains("P"), Secondary = levels.Contains("S"), Tertiary = levels.Contains("T") };
                // When precedence is null, Checked is false and Display "Low" has no effect; the
                // PST row with null keeps every label.
                c.FiltersPrecedenceRules = new utility.VaultConfig.PrecedenceRules { Checked = precedence != null, Enabled = true, Display = precedence ?? "Low" };
            });
            // The input has versions labelled A, A, A.1, A.1.1 and B. A single letter is the
            // primary level, A.1 secondary and A.1.1 tertiary.
            var kept = new RevisionTable().FilterFileFromFilterTab(Files("A,A,A.1,A.1.1,B"));
            Assert.Equal(expected, string.Join(",", kept.Select(f => f.FileRev.Label)));
        }

        [Theory]
        [InlineData("First", "First", 0, "2,8")]   // first released version
        [InlineData("First", "Last", 0, "3,8")]    // last of the first released run
        [InlineData("Last", "First", 0, "5,8")]    // first of the last released run
        [InlineData("Last", "Last", 0, "6,8")]     // last released version
        [InlineData("Last", "Last", 1, "8")]       // row limit keeps the last revisions
        public void Content_rules_pick_one_version_per_revision_and_limit_rows(string revision, string version, short limit, string expected)
        {
            var conn = Login();
            // RowsCount 0 goes with LimitRows off; only a positive limit turns the limit on.
            WriteConfig(c => c.Contents = new utility.VaultConfig.ContentRules { Revision = revision, Version = version, LimitRows = limit > 0, RowsCount = limit });
            // Revision A: versions 1-6 work, released, released, work, released, released;
            // revision B (7, 8) never released, so its last version is shown.
            var files = Files("A,A,A,A,A,A,B,B", "W,R,R,W,R,R,W,W");
            // Released runs of A are ids 2–3 and 5–6. Revision and Version pick one run and then
            // one version within it, so "First" and "Last" give 3 for the last of the first run.
            var kept = new RevisionTable().FilterFileFromContentTab(conn, files);
            Assert.Equal(expected, string.Join(",", kept.Select(f => f.Id)));
        }
    }
}
