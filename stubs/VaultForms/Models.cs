// Stand-in for the Vault framework's dialog models (Vault.Forms.Models / Vault.Forms.Currency):
// the browse navigation model that the open dialog's grid, path box and folder tree follow.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class EntityEventArgs : EventArgs
    {
        public EntityEventArgs(IEntity entity) { Entity = entity; }
        public IEntity Entity { get; }
    }

    public class EntitiesEventArgs : EventArgs
    {
        public EntitiesEventArgs(IEnumerable<IEntity> entities) { Entities = entities.ToList(); }
        public IEnumerable<IEntity> Entities { get; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IEnumerable<IEntity> selected) { SelectedEntities = selected.ToList(); }
        public IEnumerable<IEntity> SelectedEntities { get; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

    public enum NavigationContext { NewContext, KeepExpandedPaths }

    /// <summary>The entities appended as the breadcrumb of the current location.</summary>
    public class NavigationPath
    {
        internal readonly List<IEntity> Entities = new List<IEntity>();
        public void Append(IEntity entity) { Entities.Add(entity); }
    }

    /// <summary>
    /// A folder (Parent) and its browse children (content), with back history, selection and focus.
    /// Navigating clears the selection; Up focuses and selects the folder left.
    /// </summary>
    public class BrowseVaultNavigationModel
    {
        readonly Connection m_conn;
        readonly Stack<Folder> m_back = new Stack<Folder>();
        List<IEntity> m_content = new List<IEntity>();
        List<IEntity> m_selected = new List<IEntity>();

        /// <summary>
        /// showFiles and showFolders are ignored in this stub, so Content holds every child
        /// GetBrowseChildren returns; in the Vault framework these flags decide whether files and
        /// folders are shown as content.
        /// </summary>
        public BrowseVaultNavigationModel(Connection connection, bool showFiles, bool showFolders) { m_conn = connection; }

        public IEntity Parent { get; private set; }
        public IEnumerable<IEntity> Content => m_content;
        public IEnumerable<IEntity> SelectedContent => m_selected;
        public IEntity FocusedContent { get; private set; }
        public NavigationPath NavigationPath { get; private set; } = new NavigationPath();
        public bool CanMoveBack => m_back.Count > 0;
        public bool CanMoveUp => (Parent as Folder)?.Parent != null;

        public event EventHandler ParentChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectedContentChanged;
        public event EventHandler<EntitiesEventArgs> ContentUpdated;
        /// <summary>Raised for the controls bound to the model: content replaced, focus moved.</summary>
        internal event EventHandler ContentReset, ParentSet;
        internal event EventHandler<EntityEventArgs> FocusSet;

        public void Navigate(IEntity entity, NavigationContext context)
        {
            Folder folder = entity as Folder;
            if (folder == null) return;
            if (context == NavigationContext.NewContext) m_back.Clear();
            else if (Parent is Folder cur && cur.Id != folder.Id) m_back.Push(cur);
            Show(folder, null);
        }

        public void MoveBack()
        {
            if (m_back.Count > 0) Show(m_back.Pop(), null);
        }

        public void MoveUp()
        {
            if (!CanMoveUp) return;
            Folder cur = (Folder)Parent;
            m_back.Push(cur);
            Show(cur.Parent, cur);
        }

        void Show(Folder folder, IEntity focus)
        {
            Parent = folder;
            NavigationPath = new NavigationPath();
            for (Folder f = folder; f != null; f = f.Parent) NavigationPath.Entities.Insert(0, f);
            m_content = m_conn.EntityOperations.GetBrowseChildren(folder, false).ToList();
            FocusedContent = focus == null ? null : m_content.FirstOrDefault(e => Same(e, focus));
            m_selected = new List<IEntity>();
            ContentReset?.Invoke(this, EventArgs.Empty);
            ParentSet?.Invoke(this, EventArgs.Empty);
            ContentUpdated?.Invoke(this, new EntitiesEventArgs(m_content));
            ParentChanged?.Invoke(this, EventArgs.Empty);
            if (FocusedContent != null) SetFocusedContent(this, FocusedContent);
            else SelectedContentChanged?.Invoke(this, new SelectionChangedEventArgs(m_selected));
        }

        public void Clear()
        {
            m_content = new List<IEntity>();
            SetSelectedContent(this, new List<IEntity>());
            ContentReset?.Invoke(this, EventArgs.Empty);
        }

        public void AddEntitiesToContent(IEnumerable<IEntity> entities)
        {
            List<IEntity> added = entities.Where(e => !m_content.Any(c => Same(c, e))).ToList();
            m_content.AddRange(added);
            ContentReset?.Invoke(this, EventArgs.Empty);
            ContentUpdated?.Invoke(this, new EntitiesEventArgs(added));
        }

        /// <summary>Replaces the given entities in the content with these copies and redraws.</summary>
        public void Update(IEnumerable<IEntity> entities)
        {
            foreach (IEntity e in entities)
            {
                int i = m_content.FindIndex(c => Same(c, e));
                if (i >= 0) m_content[i] = e;
            }
            ContentReset?.Invoke(this, EventArgs.Empty);
            ContentUpdated?.Invoke(this, new EntitiesEventArgs(entities));
        }

        public void SetSelectedContent(object sender, IEnumerable<IEntity> entities)
        {
            List<IEntity> list = entities.ToList();
            bool same = list.Count == m_selected.Count && list.Zip(m_selected, Same).All(b => b);
            m_selected = list;
            if (!same) SelectedContentChanged?.Invoke(sender, new SelectionChangedEventArgs(list));
        }

        /// <summary>The grid moves its current row to the entity (matched by class and id), which
        /// also selects it.</summary>
        public void SetFocusedContent(object sender, IEntity entity)
        {
            FocusedContent = entity;
            FocusSet?.Invoke(sender, new EntityEventArgs(entity));
        }

        internal static bool Same(IEntity a, IEntity b) =>
            a != null && b != null && a.EntityClass.Id == b.EntityClass.Id && a.EntityMasterId == b.EntityMasterId;
    }
}
