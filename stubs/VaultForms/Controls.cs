// Stand-in for the Vault framework's dialog controls (Forms.Controls / Vault.Forms.Controls): the
// browser grid, the path box, the multi-part text box and the revisions drop-down of the open
// dialog, as small WinForms controls over the Vault replacement (stubs/Vault).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>A text box showing its parts joined by "; ".</summary>
    public class MultiPartTextBoxControl : UserControl
    {
        public enum EditModeOption { None, AllParts, LastPartOnly }

        readonly TextBox m_box = new TextBox { Dock = DockStyle.Fill };
        List<string> m_parts = new List<string>();

        public MultiPartTextBoxControl() { Controls.Add(m_box); Height = m_box.PreferredHeight; }

        /// <summary>
        /// Only None and LastPartOnly are kept here, so setting AllParts reads back as
        /// LastPartOnly; the Vault control keeps all three modes apart.
        /// </summary>
        public EditModeOption EditMode { get => m_box.ReadOnly ? EditModeOption.None : EditModeOption.LastPartOnly; set => m_box.ReadOnly = value == EditModeOption.None; }

        public IEnumerable<string> Parts
        {
            get => m_parts;
            set { m_parts = value?.ToList() ?? new List<string>(); m_box.Text = string.Join("; ", m_parts); }
        }

        public override Size GetPreferredSize(Size proposedSize) => new Size(Width, m_box.PreferredHeight);
    }

    /// <summary>One way of showing the browser grid: which columns and how tall the rows are.</summary>
    public class GridLayout
    {
        internal GridLayout(string name, int columns, int rowHeight) { Name = name; Columns = columns; RowHeight = rowHeight; }
        public string Name { get; }
        internal int Columns { get; }   // 0 all initial columns, 1 quick-list columns, 2 icon and name
        internal int RowHeight { get; }
        public override string ToString() => Name;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// Grid of the model's content (folders first, then the configured sort) that passes the custom
    /// filter, with the configured columns filled from property values.
    /// </summary>
    public class VaultBrowserControl : UserControl
    {
        public class Configuration
        {
            public Configuration(Connection connection, string name, PropertyDefinitionDictionary propertyDefinitions)
            {
                Connection = connection; Name = name; PropertyDefinitions = propertyDefinitions;
            }
            public Connection Connection { get; }
            public string Name { get; }
            public PropertyDefinitionDictionary PropertyDefinitions { get; }
            internal readonly List<string> Columns = new List<string>(), QuickListColumns = new List<string>();
            internal readonly List<KeyValuePair<string, bool>> Sort = new List<KeyValuePair<string, bool>>();
            public void AddInitialColumn(string name) => Columns.Add(name);
            public void AddInitialQuickListColumn(string name) => QuickListColumns.Add(name);
            public void AddInitialSortCriteria(string name, bool ascending) => Sort.Add(new KeyValuePair<string, bool>(name, ascending));
        }

        public class BehaviorOptions
        {
            readonly VaultBrowserControl m_owner;
            string m_empty;
            internal BehaviorOptions(VaultBrowserControl owner) { m_owner = owner; }
            public string LoadingMessage { get; set; }
            public string EmptyGridMessage { get => m_empty; set { m_empty = value; m_owner.m_grid.Invalidate(); } }
            public bool MultiSelect { get => m_owner.m_grid.MultiSelect; set => m_owner.m_grid.MultiSelect = value; }
            public bool AllowOverrideSelections { get; set; }
        }

        public class CustomizationOptions
        {
            public Func<IEntity, bool> CanDisplayEntityHandler { get; set; }
        }

        static readonly Bitmap FolderIcon = Glyph(true), FileIcon = Glyph(false);
        readonly DataGridView m_grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            BackgroundColor = Color.White, BorderStyle = BorderStyle.None, CellBorderStyle = DataGridViewCellBorderStyle.None,
        };
        readonly TextBox m_find = new TextBox { Dock = DockStyle.Top, Visible = false };
        readonly List<GridLayout> m_layouts = new List<GridLayout>
        {
            new GridLayout("Detail View", 0, 22), new GridLayout("Quick List", 1, 22), new GridLayout("Icons", 2, 40),
        };
        GridLayout m_layout;
        Configuration m_config;
        BrowseVaultNavigationModel m_model;
        bool m_filling;

        public VaultBrowserControl()
        {
            OptionsBehavior = new BehaviorOptions(this);
            m_layout = m_layouts[0];
            Controls.Add(m_grid);
            Controls.Add(m_find);
            m_find.TextChanged += (s, e) => Refill();
            m_grid.SelectionChanged += OnGridSelectionChanged;
            m_grid.CellDoubleClick += OnGridDoubleClick;
            m_grid.Paint += (s, e) =>
            {
                if (m_grid.Rows.Count == 0 && !string.IsNullOrEmpty(OptionsBehavior.EmptyGridMessage))
                    TextRenderer.DrawText(e.Graphics, OptionsBehavior.EmptyGridMessage, Font, m_grid.ClientRectangle, Color.Gray);
            };
        }

        public BehaviorOptions OptionsBehavior { get; }
        public CustomizationOptions OptionsCustomizations { get; } = new CustomizationOptions();
        public bool AllowFindPanel { get => m_find.Visible; set => m_find.Visible = value; }
        public IEnumerable<GridLayout> AvailableLayouts => m_layouts;
        public GridLayout CurrentLayout
        {
            get => m_layout;
            set { m_layout = value ?? m_layouts[0]; BuildColumns(); Refill(); }
        }
        public event EventHandler<EntityEventArgs> EntityDoubleClick;

        public override Size GetPreferredSize(Size proposedSize) => MinimumSize;

        public void SetDataSource(Configuration configuration, BrowseVaultNavigationModel model)
        {
            if (m_model != model)
            {
                if (m_model != null)
                {
                    m_model.ContentReset -= OnContentReset;
                    m_model.FocusSet -= OnModelFocus;
                    m_model.SelectedContentChanged -= OnModelSelection;
                }
                m_model = model;
                m_model.ContentReset += OnContentReset;
                m_model.FocusSet += OnModelFocus;
                m_model.SelectedContentChanged += OnModelSelection;
            }
            if (m_config != configuration) { m_config = configuration; BuildColumns(); }
            Refill();
        }

        public void ReEvaluateCustomFilters() => Refill();

        string StateFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "VaultForms.StandIn", (m_config?.Name ?? "VaultBrowser") + ".layout");

        /// <summary>Restores the layout kept by SaveViewState.</summary>
        public void LoadViewState()
        {
            if (!File.Exists(StateFile)) return;
            string name = File.ReadAllText(StateFile).Trim();
            GridLayout layout = m_layouts.FirstOrDefault(l => l.Name == name);
            if (layout != null) CurrentLayout = layout;
        }

        public void SaveViewState()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            File.WriteAllText(StateFile, m_layout.Name);
        }

        void OnContentReset(object sender, EventArgs e) => Refill();

        protected override void Dispose(bool disposing)
        {
            m_filling = true;   // the grid clears its selection while it goes; the model keeps its own
            base.Dispose(disposing);
        }

        PropertyDefinition Definition(string name)
        {
            PropertyDefinitionDictionary defs = m_config.PropertyDefinitions;
            if (defs == null) return null;
            return defs.TryGetValue(name, out PropertyDefinition def) ? def : defs.Values.FirstOrDefault(d => d.DisplayName == name);
        }

        object Value(IEntity entity, string column)
        {
            if (column == "Name") return entity.EntityName;
            PropertyDefinition def = Definition(column);
            if (def == null) return null;
            try { return m_config.Connection.PropertyManager.GetPropertyValue(entity, def, null); }
            catch { return null; }   // a property that does not apply to this entity class
        }

        void BuildColumns()
        {
            m_filling = true;
            m_grid.Columns.Clear();
            m_filling = false;
            if (m_config == null) return;
            List<string> names = m_layout.Columns == 0 ? m_config.Columns
                : m_layout.Columns == 1 ? m_config.QuickListColumns : new List<string> { "EntityIcon", "Name" };
            foreach (string name in names)
            {
                if (name == "EntityIcon")
                {
                    var icon = new DataGridViewImageColumn { Name = name, HeaderText = "", Width = m_layout.RowHeight + 4 };
                    icon.DefaultCellStyle.NullValue = null;
                    icon.ImageLayout = DataGridViewImageCellLayout.Zoom;
                    m_grid.Columns.Add(icon);
                }
                else if (name == "Name" || Definition(name) != null)
                {
                    m_grid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = name, HeaderText = Definition(name)?.DisplayName ?? name,
                        AutoSizeMode = name == "Name" ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.AllCells,
                    });
                }
            }
        }

        static int Compare(object a, object b) =>
            a is IComparable ca && b != null && a.GetType() == b.GetType() ? ca.CompareTo(b)
            : string.Compare(a?.ToString(), b?.ToString(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Fills the rows again from the model, keeping the model's selection where it still shows.</summary>
        void Refill()
        {
            if (m_model == null || m_config == null) return;
            Func<IEntity, bool> handler = OptionsCustomizations.CanDisplayEntityHandler;
            string find = m_find.Visible ? m_find.Text : "";
            var sorted = m_model.Content
                .Where(e => (handler == null || handler(e)) && e.EntityName.IndexOf(find, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(e => e is Folder ? 0 : 1);
            foreach (KeyValuePair<string, bool> s in m_config.Sort)
            {
                var cmp = Comparer<object>.Create(Compare);
                sorted = s.Value ? sorted.ThenBy(e => Value(e, s.Key), cmp) : sorted.ThenByDescending(e => Value(e, s.Key), cmp);
            }
            m_filling = true;
            m_grid.Rows.Clear();
            foreach (IEntity entity in sorted.ToList())
            {
                object[] cells = m_grid.Columns.Cast<DataGridViewColumn>()
                    .Select(c => c.Name == "EntityIcon" ? (entity is Folder ? FolderIcon : FileIcon) : (object)Value(entity, c.Name)?.ToString()).ToArray();
                DataGridViewRow row = m_grid.Rows[m_grid.Rows.Add(cells)];
                row.Tag = entity;
                row.Height = m_layout.RowHeight;
            }
            m_grid.ClearSelection();
            var kept = new List<IEntity>();
            foreach (DataGridViewRow row in m_grid.Rows)
                if (m_model.SelectedContent.Any(s => BrowseVaultNavigationModel.Same(s, (IEntity)row.Tag)))
                {
                    row.Selected = true;
                    kept.Add((IEntity)row.Tag);
                }
            m_filling = false;
            m_grid.Invalidate();
            if (kept.Count != m_model.SelectedContent.Count()) m_model.SetSelectedContent(this, kept);
        }

        void OnGridSelectionChanged(object sender, EventArgs e)
        {
            if (m_filling || m_model == null) return;
            List<IEntity> selected = m_grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => (IEntity)r.Tag).ToList();
            if (selected.Count > 0) m_model.SetFocusedContent(this, selected[0]);
            m_model.SetSelectedContent(this, selected);
        }

        /// <summary>Someone else focused an entity: make its row current (which selects it).</summary>
        void OnModelFocus(object sender, EntityEventArgs e)
        {
            if (sender == this) return;
            DataGridViewRow row = m_grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => BrowseVaultNavigationModel.Same((IEntity)r.Tag, e.Entity));
            if (row == null || m_grid.Columns.Count == 0) return;
            m_filling = true;
            m_grid.CurrentCell = row.Cells[0];
            row.Selected = true;
            m_filling = false;
            OnGridSelectionChanged(this, EventArgs.Empty);
        }

        void OnModelSelection(object sender, SelectionChangedEventArgs e)
        {
            if (sender == this) return;
            m_filling = true;
            foreach (DataGridViewRow row in m_grid.Rows)
                row.Selected = e.SelectedEntities.Any(s => BrowseVaultNavigationModel.Same(s, (IEntity)row.Tag));
            m_filling = false;
        }

        void OnGridDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || m_model == null) return;
            IEntity entity = (IEntity)m_grid.Rows[e.RowIndex].Tag;
            if (entity is Folder) m_model.Navigate(entity, NavigationContext.KeepExpandedPaths);
            else EntityDoubleClick?.Invoke(this, new EntityEventArgs(entity));
        }

        static Bitmap Glyph(bool folder)
        {
            var bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (folder)
                {
                    g.FillRectangle(Brushes.Goldenrod, 1, 3, 6, 3);
                    g.FillRectangle(Brushes.Gold, 1, 5, 14, 9);
                    g.DrawRectangle(Pens.DarkGoldenrod, 1, 5, 13, 8);
                }
                else
                {
                    g.FillRectangle(Brushes.White, 3, 1, 10, 14);
                    g.DrawRectangle(Pens.SteelBlue, 3, 1, 9, 13);
                    g.DrawLine(Pens.SteelBlue, 5, 5, 10, 5);
                    g.DrawLine(Pens.SteelBlue, 5, 8, 10, 8);
                }
            }
            return bmp;
        }
    }

    /// <summary>Drop-down of the model's current folder path and its ancestors; choosing one goes there.</summary>
    public class VaultNavigationPathComboboxControl : UserControl
    {
        readonly ComboBox m_box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly List<Folder> m_folders = new List<Folder>();
        BrowseVaultNavigationModel m_model;
        bool m_filling;

        public VaultNavigationPathComboboxControl()
        {
            Controls.Add(m_box);
            Height = m_box.PreferredHeight;
            m_box.SelectedIndexChanged += (s, e) =>
            {
                if (!m_filling && m_box.SelectedIndex >= 0 && m_model != null)
                    m_model.Navigate(m_folders[m_box.SelectedIndex], NavigationContext.KeepExpandedPaths);
            };
        }

        public override Size GetPreferredSize(Size proposedSize) => new Size(Width, m_box.PreferredHeight);

        public void SetDataSource(Connection connection, BrowseVaultNavigationModel model)
        {
            if (m_model != model)
            {
                if (m_model != null) m_model.ParentSet -= Fill;
                m_model = model;
                m_model.ParentSet += Fill;
            }
            Fill(null, null);
        }

        void Fill(object sender, EventArgs e)
        {
            m_filling = true;
            m_box.Items.Clear();
            m_folders.Clear();
            for (Folder f = m_model.Parent as Folder; f != null; f = f.Parent) m_folders.Insert(0, f);
            foreach (Folder f in m_folders) m_box.Items.Add(f.FullName);
            m_box.SelectedIndex = m_folders.Count - 1;
            m_filling = false;
        }
    }

    /// <summary>The revisions of a file, newest first; each item starts with the revision label.</summary>
    public class RevisionsDropdownControl : UserControl
    {
        class Revision
        {
            public string Label, Text;
            public override string ToString() => Text;
        }

        readonly ComboBox m_box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        bool m_autoHeight;

        public RevisionsDropdownControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Controls.Add(m_box);
        }

        /// <summary>When set, the control is as tall as its drop-down box.</summary>
        public bool AutoHeight { get => m_autoHeight; set { m_autoHeight = value; if (value) Height = m_box.PreferredHeight; } }

        /// <summary>One item per revision label (its latest version), the latest revision chosen.</summary>
        public void LoadRevisions(Connection connection, FileIteration file, bool showAll, bool selectLatest)
        {
            m_box.Items.Clear();
            var revisions = connection.WebServiceManager.DocumentService.GetFilesByMasterId(file.EntityMasterId)
                .GroupBy(v => v.FileRev?.Label ?? "")
                .Select(g => g.OrderByDescending(v => v.VerNum).First())
                .OrderByDescending(v => v.VerNum);
            foreach (var v in revisions)
            {
                string label = string.IsNullOrEmpty(v.FileRev?.Label) ? "(null)" : v.FileRev.Label;
                m_box.Items.Add(new Revision { Label = label, Text = label + "   (version " + v.VerNum + ")" });
            }
            if (m_box.Items.Count > 0) m_box.SelectedIndex = 0;
        }

        /// <summary>The chosen revision's label, "(null)" for a file without one.</summary>
        public string GetSelectedRevisionLabel() => (m_box.SelectedItem as Revision)?.Label;

        public bool IsLatestSelected() => m_box.SelectedIndex == 0;

        public void Clear() => m_box.Items.Clear();
    }
}
