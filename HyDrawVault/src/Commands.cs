using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using HyDrawVault_Check_In_Check_Out;
using HyDrawVault_Revision;
using HyDrawVault_utility;
using MineRa;
using VaultAdd_Change_State;
using VaultAPI_Interface;
using VaultOpen;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

[assembly: CommandClass(typeof(HyDrawVault.Commands))]
[assembly: ExtensionApplication(typeof(HyDrawVault.Plugin))]

namespace HyDrawVault
{
    /// <summary>
    /// Loads and unloads the plug-in: the automatic login at start, the clean-up at exit.
    /// </summary>
    public class Plugin : IExtensionApplication
    {
        public void Initialize()
        {
            using (var options = new Vault_Options.Vault_Options(null))
            {
                var config = options.GetConfig();
                if (config != null && config.AutoLogin)
                {
                    AcApp.ShowModalDialog(new FLogin(false));
                }
            }
        }

        public void Terminate()
        {
            OpenFileCommand.OnExit();
            AutodeskVault.CloseAllConnections();
        }
    }

    /// <summary>
    /// The plug-in's commands; each dialog is shown modally, as AutoCAD shows a plug-in's dialogs.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// The connection the last login left open, found with the saved login choices.
        /// </summary>
        public static Connection ExistingConnection()
        {
            utility saved = new utility();
            string user = saved.WindowsAuthentication ? WindowsIdentity.GetCurrent().Name : saved.UserName;
            return AutodeskVault.GetExistingConnection(saved.ServerName.Split('^').Last(), saved.VaultVersion.Split('^').Last(), user, saved.Password, saved.WindowsAuthentication);
        }

        /// <summary>
        /// With no open connection the login dialog is shown first; null when there is still none.
        /// </summary>
        static Connection GetConnection()
        {
            Connection conn = ExistingConnection();
            if (conn == null)
            {
                AcApp.ShowModalDialog(new FLogin(true));
                conn = ExistingConnection();
            }
            return conn;
        }

        static Document ActiveDocument => AcApp.DocumentManager.MdiActiveDocument;

        static FileIteration ActiveFile(Connection conn)
        {
            return AutodeskVault.getFileIteration(Path.GetDirectoryName(ActiveDocument.Name), Path.GetFileName(ActiveDocument.Name), conn);
        }

        static readonly VaultLocalization.ResManager resmanager = new VaultLocalization.ResManager();

        /// <summary>
        /// The active drawing's vault file; null, once the user is told under the command's title,
        /// when the drawing is not in the vault.
        /// </summary>
        static FileIteration VaultedActiveFile(Connection conn, string title)
        {
            FileIteration file = ActiveFile(conn);
            if (file == null) MessageBox.Show(resmanager.GetString("FileNotFoundInVault"), resmanager.GetString(title));
            return file;
        }

        /// <summary>
        /// Whether the file is checked out to this user; if not, the user is told why under the
        /// command's title.
        /// </summary>
        static bool CheckedOutHere(FileIteration file, string title)
        {
            string refusal = file.IsLocked ? "FileIsLockedInTheVault" : !file.IsCheckedOut ? "FileNotCheckedOut" : null;
            if (refusal != null) MessageBox.Show(resmanager.GetString(refusal), resmanager.GetString(title));
            return refusal == null;
        }

        [CommandMethod("VAULTLOGIN")]
        public void Login()
        {
            AcApp.ShowModalDialog(new FLogin(true));
        }

        [CommandMethod("VAULTLOGOUT")]
        public void Logout()
        {
            // Each login opens a connection of its own; all that match the saved choices end.
            for (Connection conn = ExistingConnection(); conn != null; conn = ExistingConnection())
                AutodeskVault.Logout(conn);
        }

        [CommandMethod("VAULTCHECKIN")]
        public void CheckIn()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            string name = ActiveDocument.Name;
            FileIteration file = ActiveFile(conn);
            string workingRoot = conn.WorkingFoldersManager.GetAllWorkingFolders(true)["$"].FullPath;
            if (file != null)
            {
                if (!CheckedOutHere(file, "CheckIn")) return;
                AcApp.ShowModalDialog(new FCheckIn(name, true, false, conn, null, file));
            }
            else if (Path.GetFullPath(name).StartsWith(Path.GetFullPath(workingRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                // Vault folders are made from the drawing's local path by AddNewFile; the "in the
                // server" flag is set so the dialog takes its saved place instead of an owner's.
                AcApp.ShowModalDialog(new FCheckIn(name, true, true, conn, null, null));
            }
            else
            {
                AcApp.ShowModalDialog(new FAddNewFolder(false, AutodeskVault.AddFolderInDictionaryforopen(1, conn), conn, null));
            }
        }

        [CommandMethod("VAULTOPEN")]
        public void Open()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            AcApp.ShowModalDialog(new OpenVault(AutodeskVault.AddFolderInDictionaryforopen(1, conn), conn));
        }

        [CommandMethod("VAULTREVISE")]
        public void Revise()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            AcApp.ShowModalDialog(new frmRevise(conn, ActiveFile(conn), true, Path.GetFileName(ActiveDocument.Name)));
        }

        [CommandMethod("VAULTCHANGESTATE")]
        public void ChangeLifecycleState()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            FileIteration file = VaultedActiveFile(conn, "ChangeStateCAP");
            if (file == null) return;
            AcApp.ShowModalDialog(new ChangeState(conn, file));
        }

        [CommandMethod("VAULTOPTIONS")]
        public void Options()
        {
            AcApp.ShowModalDialog(new Vault_Options.Vault_Options(ExistingConnection()));
        }

        [CommandMethod("VAULTREVTABLE")]
        public void InsertRevisionTable()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            RevisionTable table = new RevisionTable();
            if (!table.CheckCreateRevisionTable()) return;
            FileIteration file = VaultedActiveFile(conn, "RevisionTable");
            if (file == null) return;
            var files = table.GetAllFilesForRevisionTable(conn, file);
            files = table.FilterFileFromContentTab(conn, table.FilterFileFromFilterTab(files));
            table.CreateTable(table.GetRevisionDataTable(conn, files));
        }

        [CommandMethod("VAULTUNDOCHECKOUT")]
        public void UndoCheckOut()
        {
            Connection conn = GetConnection();
            if (conn == null) return;
            FileIteration file = VaultedActiveFile(conn, "UndoCheckOut");
            if (file == null || !CheckedOutHere(file, "UndoCheckOut")) return;
            // The local copy is replaced by the vault's.
            AutodeskVault.UndoCheckOut(conn, file, true);
        }
    }
}
