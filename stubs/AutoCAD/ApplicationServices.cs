// Stand-in for the AutoCAD API (Autodesk.AutoCAD.ApplicationServices): the document manager with
// drawings held in memory, document locks and modal dialogs. Only what the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;

        static Form mainWindow;

        /// <summary>Shown over AutoCAD's main window (the whole screen), which owns the dialog.</summary>
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog(mainWindow ?? (mainWindow = new Form { Text = "AutoCAD", Bounds = Screen.PrimaryScreen.WorkingArea }));

        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow) => formToShow.ShowDialog(owner);
    }

    /// <summary>The open drawings; opening a drawing makes it the active one.</summary>
    public class DocumentCollection : IEnumerable<Document>
    {
        readonly List<Document> docs = new List<Document>();
        Document active;

        public Document MdiActiveDocument
        {
            get => active;
            set { if (value != null && !docs.Contains(value)) throw new ArgumentException("The document is not open."); active = value; }
        }

        public Document CurrentDocument { get => MdiActiveDocument; set => MdiActiveDocument = value; }

        public int Count => docs.Count;

        public event EventHandler<DocumentCollectionEventArgs> DocumentCreated;

        /// <summary>Opens an existing drawing file (its bytes are not read) or activates it when already open.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            string full = Path.GetFullPath(fileName);
            if (!File.Exists(full)) throw new FileNotFoundException("Cannot find the drawing " + fileName, fileName);
            Document doc = docs.Find(d => string.Equals(Path.GetFullPath(d.Name), full, StringComparison.OrdinalIgnoreCase));
            if (doc == null)
            {
                doc = new Document(Path.IsPathRooted(fileName) ? fileName : full, forReadOnly);
                docs.Add(doc);
                DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            }
            active = doc;
            return doc;
        }

        internal void Close(Document doc)
        {
            if (!docs.Remove(doc)) throw new InvalidOperationException("The document is not open.");
            if (active == doc) active = docs.Count > 0 ? docs[docs.Count - 1] : null;
        }

        public IEnumerator<Document> GetEnumerator() => docs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public static class DocumentCollectionExtension
    {
        public static Document Open(this DocumentCollection docCol, string fileName, bool forReadOnly) => docCol.Open(fileName, forReadOnly);
    }

    public static class DocumentExtension
    {
        public static void CloseAndDiscard(this Document doc) => Application.DocumentManager.Close(doc);
    }

    public class Document
    {
        internal Document(string name, bool readOnly)
        {
            Name = name;
            IsReadOnly = readOnly;
            Database = new Database(name);
            Editor = new Editor(this);
        }

        /// <summary>The drawing's full path.</summary>
        public string Name { get; }
        public bool IsReadOnly { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;

        /// <summary>
        /// The lock this stub returns holds nothing and its Dispose is empty, so nothing is kept
        /// out of the drawing. In AutoCAD, the document stays locked in the given mode until the
        /// lock is disposed.
        /// </summary>
        public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails) => new DocumentLock();
    }

    public enum DocumentLockMode { NotLocked, Write, ProtectedAutoWrite }

    public sealed class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}
