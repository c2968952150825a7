/*
 * Builds a revision table for a drawing from Vault file versions and draws it in AutoCAD. Settings
 * come from an XML VaultConfig file, which is read fresh on each GetConfig call. A file list can
 * be narrowed in two ways: FilterFileFromFilterTab keeps labels by dot level and precedence rules,
 * and FilterFileFromContentTab picks one version per revision label by lifecycle state.
 * GetRevisionDataTable turns the files into a string DataTable with one row per file. CreateTable
 * then places that table inside a block definition and inserts a block reference at a picked
 * point. SetValuesToTable writes computed column widths back through SaveConfig, so later tables
 * reuse them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using File = Autodesk.Connectivity.WebServices.File;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;


namespace HyDrawVault_Revision
{
    /// <summary>
    /// Holds shared state for one use of the revision table. The fields util, oSettings and
    /// textHeight are changed by the methods below, so the order of calls on one instance affects
    /// the results.
    /// </summary>
    public class RevisionTable
    {
        /// <summary>
        /// Rebuilt on every GetConfig call. SaveConfig uses its own serializer and does not read
        /// this field.
        /// </summary>
        XmlSerializer xmlSer;
        /// <summary>
        /// Assigned only in GetConfig. SaveConfig reads util.ConfigFile, so GetConfig must have run
        /// on this instance first; SetValuesToTable calls it just before SaveConfig.
        /// </summary>
        HyDrawVault_utility.utility util;
        VaultLocalization.ResManager resmanager;
        /// <summary>
        /// Replaced by the drawing's stored settings in CreateTable. UpdateTableStyleProperties,
        /// updatetablecellmargin and SetValuesToTable branch on its DrawingUnit.
        /// </summary>
        HyDrawCAD2026_Utility.Settings oSettings = new HyDrawCAD2026_Utility.Settings();
        /// <summary>
        /// Text height used for the table style and header cells, with 2.5 as the default. It is
        /// set to 0.065 for feet-inch drawings and is never set back, so the instance keeps 0.065
        /// after it has handled such a drawing.
        /// </summary>
        double textHeight = 2.5;
        public RevisionTable()
        {
            // The field is always null in a new instance, so this always creates the resource
            // manager that supplies message captions and prompts.
            if (resmanager == null)
            {
                resmanager = new VaultLocalization.ResManager();
            }
        }
        /// <summary>
        /// Passes the call straight to the Vault interface layer and returns its list unchanged.
        /// </summary>
        public List<File> GetAllFilesForRevisionTable(Connection conn, FileIteration ofileiter)
        {
            return VaultAPI_Interface.AutodeskVault.GetAllFilesForRevisionTable(conn, ofileiter);
        }
        /// <summary>
        /// Reports whether the config enables the revision table controls. It returns false when
        /// the config can't be read, because GetConfig then shows a message and returns null.
        /// </summary>
        public bool CheckCreateRevisionTable()
        {
            HyDrawVault_utility.utility.VaultConfig oconfig = GetConfig();
            bool rev = oconfig != null && oconfig.EnableRevisionTblCtrls;
            oconfig = null;
            return rev;
        }
        /// <summary>
        /// Returns the label's depth as its number of dots: "C16" gives 0, "C16.2" gives 1 and
        /// "C16.2.1" gives 2. Null, empty or whitespace labels count as 0. These values line up
        /// with the level numbers 0, 1 and 2 used in FilterFileFromFilterTab.
        /// </summary>
        public short RevsionOrder(string revisionlable)
        {
            if (string.IsNullOrWhiteSpace(revisionlable))
            {
                return 0;
            }
            string[] revorder = revisionlable.Split('.');
            return Convert.ToInt16(revorder.Length - 1);
        }
        /// <summary>
        /// Reads VaultConfig from util.ConfigFile, and from LocalSettingsPath plus ConfigName when
        /// the first file can't be opened. On any open or parse failure it shows a message box and
        /// returns null instead of throwing. Because each call reads the file again, it sees widths
        /// written by an earlier SaveConfig.
        /// </summary>
        HyDrawVault_utility.utility.VaultConfig GetConfig()
        {
            StreamReader streamReader = null;
            HyDrawVault_utility.utility.VaultConfig deSerializedConfig = null;
            XmlRootAttribute xRoot = new XmlRootAttribute();
            // The root element name must match the one SaveConfig writes, or a saved file would
            // not read back.
            xRoot.ElementName = "VaultConfig";
            xRoot.IsNullable = false;
            xmlSer = new XmlSerializer(typeof(HyDrawVault_utility.utility.VaultConfig), xRoot);
            util = new HyDrawVault_utility.utility();
            try
            {
                // First choice of source. Any exception here sends control to the fallback path
                // below.
                streamReader = new StreamReader(util.ConfigFile);
            }
            catch (Exception)
            {
                try
                { streamReader = new StreamReader(util.LocalSettingsPath + util.ConfigName); }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, resmanager.GetString("RevisionTable"));
                    return null;
                }
            }
            try
            {
                deSerializedConfig = (HyDrawVault_utility.utility.VaultConfig)xmlSer.Deserialize(streamReader);
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer wraps XML errors in an InvalidOperationException, so the inner
                // exception holds the message that is shown.
                MessageBox.Show(ex.InnerException.Message, resmanager.GetString("RevisionTable"));
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("RevisionTable"));
                return null;
            }
            finally
            {
                // Runs after the catch blocks as well, so the reader is closed even when null is
                // returned.
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
            }
            return deSerializedConfig;
        }
        /// <summary>
        /// Narrows versions in four steps. It can drop the first revision label, keeps labels of
        /// the selected dot levels, and can reduce each group of labels that share a prefix to one
        /// label. Last, it maps the remaining labels back to their files. A null or empty input is
        /// returned as it is.
        /// </summary>
        public List<File> FilterFileFromFilterTab(List<File> revisionfileobject)
        {
            //return null if there is no record found in revisionfileobject
            if (revisionfileobject == null || revisionfileobject.Count() == 0)
            {
                return revisionfileobject;
            }
            HyDrawVault_utility.utility.VaultConfig oconfig = GetConfig();
            // Distinct labels in order of first appearance; index 0 is the first revision seen in
            // the input list.
            List<string> RevisionListforomit = GetListOfRevisionsFromFiles(revisionfileobject);
            //Remove initial row
            if (RevisionListforomit.Count() > 0)
            {
                if (oconfig.OmitIntialRow)
                {
                    // Removes every file that carries the first label, not only one file. For
                    // example, labels A, A, B leave only the B files.
                    revisionfileobject = revisionfileobject.Where(Ver => Ver.FileRev.Label != RevisionListforomit[0]).ToList();
                }
            }
            List<File> filteredrevisionfileobject = new List<File>();
            // Filter by Primary, Secondary, Tertiary and Quaternary Level
            bool IsPrimaryLevel = oconfig.FiltersLevels.Primary;
            bool IsSecondaryLevel = oconfig.FiltersLevels.Secondary;
            bool IsTertiaryLevel = oconfig.FiltersLevels.Tertiary;

            // Holds the RevsionOrder values to keep: 0 for primary, 1 for secondary and 2 for
            // tertiary.
            List<short> LevelFilters = new List<short>();
            #region GetLevelFilters
            if (IsPrimaryLevel)
            {
                LevelFilters.Add(0);
            }
            if (IsSecondaryLevel)
            {
                LevelFilters.Add(1);
            }
            if (IsTertiaryLevel)
            {
                LevelFilters.Add(2);
            }
            #endregion GetLevelFilters

            // if all levels are selected then filteredrevisionfileobject is same as revisionfileobject otherwise selected levels are filtered
            #region FilterByLevel
            if (IsPrimaryLevel && IsSecondaryLevel && IsTertiaryLevel)
            {
                // With all three levels on, no level test runs, so labels with three or more dots
                // are also kept.
                filteredrevisionfileobject = revisionfileobject;
            }
            else
            {
                // When not all levels are on, a label with three or more dots has a depth of 3 or
                // more, matches no entry and is dropped.
                foreach (File ofileObj in revisionfileobject.ToList())
                {
                    if (LevelFilters.Contains(RevsionOrder(ofileObj.FileRev.Label)))
                    {
                        filteredrevisionfileobject.Add(ofileObj);
                    }
                }
            }
            #endregion FilterByLevel

            // Distinct labels that survived the level filter. The precedence loop below walks them
            // in this order.
            List<string> revisionlistafterleveloffilters = GetListOfRevisionsFromFiles(filteredrevisionfileobject);

            // final list instance to rest the revision according to filter configuration
            List<string> onlytoshowrevlist = new List<string>();
            List<File> toshowfilerevisionobj = new List<File>();
            // Filter by HigherPrecedence Value
            #region FilterByHigherPrecedence
            // If level count is equals  to 1  (as there is no selection in level) thn there would be not need to process as level is one and it may contain max one month record
            if (oconfig.FiltersPrecedenceRules.Checked && filteredrevisionfileobject.Count() > 1 && LevelFilters.Count() > 1)
            {
                // Case when cell rev database contain primary, higher level revision long which is not including 
                //in the level as per filter configuration. e.g. dialy__QC-C Revision C16.2.1
                if (revisionlistafterleveloffilters.Count() > 1)
                {
                    bool IshigherPrecedenceSelected = false;
                    // Check whether high or low precedence to considered - Default is Low
                    if (oconfig.FiltersPrecedenceRules.Display.ToLower() == "High".ToLower())
                    {
                        IshigherPrecedenceSelected = true;
                    }
                    // In high mode this holds the first label of the current prefix group, so
                    // later members of the group don't overwrite it.
                    string checkwithRevision = string.Empty;
                    List<string> availableprecedencerevisionList = new List<string>();
                    List<string> filteredprecedencerevisionList = new List<string>();
                    // Groups consecutive labels by their text before the first dot. In low mode,
                    // labels C16, C16.2, C16.2.1, D1 give C16.2.1 (the longest of the group) and
                    // D1. In high mode the same labels give C16 (the FindOutRightHigherRevision
                    // pick) and D1. A label with no neighbour of the same prefix is added as it
                    // is.
                    for (int revrowstartindex = 0; revrowstartindex < revisionlistafterleveloffilters.Count(); revrowstartindex++)
                    {
                        #region BlockOfForloop

                        //Check for index of last row of dataset
                        if (revrowstartindex == revisionlistafterleveloffilters.Count() - 1)
                        {

                            // The index minus 1 below is valid, because this loop only runs with
                            // at least two labels. A group is still open here only when the
                            // previous label had the same prefix.
                            if (IshigherPrecedenceSelected && availableprecedencerevisionList.Count() > 0)
                            {

                                if (revisionlistafterleveloffilters[revrowstartindex].Split('.')[0] == revisionlistafterleveloffilters[revrowstartindex - 1].Split('.')[0])
                                {
                                    availableprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);

                                    if (availableprecedencerevisionList.Count() > 0)
                                    {
                                        onlytoshowrevlist.Add(FindOutRightHigherRevision(availableprecedencerevisionList));
                                    }
                                    availableprecedencerevisionList.Clear();

                                }

                            }
                            else if (!IshigherPrecedenceSelected && filteredprecedencerevisionList.Count() > 0)
                            {
                                filteredprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);

                                // OrderBy is stable, so when lengths are equal Last picks the
                                // label that came later in the list.
                                var orderedByLength = filteredprecedencerevisionList.OrderBy(ele => ele.Length);

                                onlytoshowrevlist.Add(orderedByLength.Last());
                                filteredprecedencerevisionList.Clear();
                            }
                            else
                            {
                                onlytoshowrevlist.Add(revisionlistafterleveloffilters[revrowstartindex]);
                            }
                            continue;
                        }
                        // The next index is valid because the last row was handled above. A
                        // matching prefix means the group continues, so nothing is added yet.
                        if (revisionlistafterleveloffilters[revrowstartindex].Split('.')[0] == revisionlistafterleveloffilters[revrowstartindex + 1].Split('.')[0])
                        {
                            if (IshigherPrecedenceSelected)
                            {
                                availableprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);
                                // Once the group's first label is stored, later labels of the same
                                // prefix only build up the candidate list.
                                if (checkwithRevision.Split('.')[0] == revisionlistafterleveloffilters[revrowstartindex].Split('.')[0])
                                {
                                    continue;
                                }
                                checkwithRevision = revisionlistafterleveloffilters[revrowstartindex];
                            }
                            else
                            {
                                filteredprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);
                            }
                            continue;
                        }
                        //Case when version having higher precedence list which is above the app's Revisions
                        // E.g C16.2.1 is higher in revision list and SA1 (we have filtered only SA1) is available then we need to move accordingly
                        if (IshigherPrecedenceSelected && checkwithRevision != string.Empty)
                        {
                            if (revisionlistafterleveloffilters[revrowstartindex].Split('.')[0] == revisionlistafterleveloffilters[revrowstartindex - 1].Split('.')[0])
                            {
                                availableprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);
                                if (availableprecedencerevisionList.Count() > 0)
                                {
                                    onlytoshowrevlist.Add(FindOutRightHigherRevision(availableprecedencerevisionList));
                                }
                                availableprecedencerevisionList.Clear();
                                continue;
                            }
                        }
                        else if (!IshigherPrecedenceSelected && filteredprecedencerevisionList.Count() > 0)
                        {
                            filteredprecedencerevisionList.Add(revisionlistafterleveloffilters[revrowstartindex]);
                            var orderedByLength = filteredprecedencerevisionList.OrderBy(ele => ele.Length);
                            onlytoshowrevlist.Add(orderedByLength.Last());
                            filteredprecedencerevisionList.Clear();
                            continue;
                        }
                        onlytoshowrevlist.Add(revisionlistafterleveloffilters[revrowstartindex]);

                        #endregion BlockOfForloop
                    }
                }
                else if (revisionlistafterleveloffilters.Count() == 1)
                {
                    // One label after the level filter needs no grouping.
                    onlytoshowrevlist = revisionlistafterleveloffilters;
                }
            }
            #endregion FilterByHigherPrecedence
            else
            {
                onlytoshowrevlist = revisionlistafterleveloffilters;
            }

            // Finally get revision table out of revisions after filtering
            if (onlytoshowrevlist.Count() > 0)
            {
                // Adds the files for each kept label in label order, keeping the files' own order
                // within a label. An empty label from FindOutRightHigherRevision matches no file.
                foreach (string ver in onlytoshowrevlist)
                {
                    var filesWithLabel = filteredrevisionfileobject.Where(Ver => Ver.FileRev.Label == ver);
                    // Where never returns null, so only the Count test decides here.
                    if (filesWithLabel != null && filesWithLabel.Count() >= 1)
                    {
                        toshowfilerevisionobj.AddRange(filesWithLabel);
                    }
                }
            }
            oconfig = null;
            return toshowfilerevisionobj;
        }
        //Function will provide the highest precedence in a particular sub string level selected from filter.
        // Revision, C 16.2.1 C16.2, C16     C= upto highest precedence
        // String[] sorted= { "C16.2.1, C16.2, C16 "}
        private string FindOutRightHigherRevision(List<string> higherprecedencerevisionList)
        {
            if (higherprecedencerevisionList.Count() < 1)
            {
                return string.Empty;
            }
            List<string> revisionlevelwithprimarylevellength = new List<string>();
            List<string> revisionlevelwithsecondarylevellength = new List<string>();
            List<string> revisionlevelwiththirdlevellength = new List<string>();
            foreach (string revision in higherprecedencerevisionList)
            {
                // LEVEL LENGTH TO FIND HIGHEST SUB LEVEL Rev Till where split len
                int revisionsublevellength = revision.Split('.').Count();
                if (revisionsublevellength == 1)
                {
                    revisionlevelwithprimarylevellength.Add(revision);
                }
                else if (revisionsublevellength == 2)
                {
                    revisionlevelwithsecondarylevellength.Add(revision);
                }
                else if (revisionsublevellength == 3)
                {
                    revisionlevelwiththirdlevellength.Add(revision);
                }
            }
            if (revisionlevelwithprimarylevellength.Count() > 0)
            {
                return revisionlevelwithprimarylevellength.Last();

            }
            else if (revisionlevelwithsecondarylevellength.Count() > 0)
            {
                return revisionlevelwithsecondarylevellength.Last();
            }
            else if (revisionlevelwiththirdlevellength.Count() > 0)
            {
                return revisionlevelwiththirdlevellength.Last();
            }
            return string.Empty;
        }
        /// <summary>
        /// Picks one file per distinct revision label, based on the "First" or other choice for
        /// revision and version. It then keeps only the last RowsCount entries when LimitRows is
        /// on. A null or empty input is returned as it is.
        /// </summary>
        public List<File> FilterFileFromContentTab(Connection conn, List<File> revisionfileobject)
        {
            if (revisionfileobject == null || revisionfileobject.Count() == 0)
            {
                return revisionfileobject;
            }

            // The released state name comes from the lifecycle definition of the last file in the
            // list. That name is then used for every file.
            string localiziedReleasedName = VaultAPI_Interface.AutodeskVault.GetLocalizedReleasedNameFromLyfCycleDefinationID(conn, revisionfileobject[revisionfileobject.Count() - 1].FileLfCyc.LfCycDefId);
            // return above code will return empty string if considered vault localized state does not match with released state
            if (localiziedReleasedName == string.Empty)
            {
                // Returns null, not an empty list, when no localized released name was found, so
                // callers must handle both.
                return null;
            }

            HyDrawVault_utility.utility.VaultConfig oconfig = GetConfig();
            // Each flag is true only when the config value equals the localized "First", ignoring
            // case. Any other value means last.
            bool IsFirstRevisionSelected = (oconfig.Contents.Revision.ToLowerInvariant() == resmanager.GetString("First").ToLowerInvariant()) ? true : false;
            bool IsFirstVersionSelected = (oconfig.Contents.Version.ToLowerInvariant() == resmanager.GetString("First").ToLowerInvariant()) ? true : false;
            List<string> Listofrevisionlables = GetListOfRevisionsFromFiles(revisionfileobject);
            // final list of list to be returned as output
            List<File> finalRevisionlistinContent = new List<File>();
            foreach (string rev in Listofrevisionlables)
            {
                // ToList hands the helper its own copy, so the reversal done there leaves
                // revisionfileobject in its order.
                var filesWithLabel = revisionfileobject.Where(Ver => Ver.FileRev.Label == rev);
                if (filesWithLabel != null && filesWithLabel.Count() >= 1)
                {
                    var file = GetFileFromRevisionAndVersionForContent(filesWithLabel.ToList(), IsFirstVersionSelected, IsFirstRevisionSelected, localiziedReleasedName);
                    finalRevisionlistinContent.Add(file);
                }
            }

            if (oconfig.Contents.LimitRows)
            {
                if (finalRevisionlistinContent.Count() > oconfig.Contents.RowsCount)
                {
                    // Removes from the front, so the newest entries stay. For example, 5 entries
                    // with RowsCount 3 drop the first 2.
                    int numberofrecordtoberemoved = finalRevisionlistinContent.Count() - oconfig.Contents.RowsCount;
                    for (int reccounter = 0; reccounter < numberofrecordtoberemoved; reccounter++)
                    {
                        finalRevisionlistinContent.RemoveAt(0);
                    }
                }
            }
            return finalRevisionlistinContent;
        }
        /// <summary>
        /// Chooses a version index from the lifecycle state names. For "last revision" both lists
        /// are reversed and the version flag is flipped, so the same forward search serves every
        /// case. The "first version" search returns the first released index. The other search
        /// returns the end of the first run of released states, or the last index if that run
        /// reaches the end. For example, states WIP, Released, Released, WIP give 1 for first
        /// revision and first version, and 2 for first revision and last version.
        /// </summary>
        private File GetFileFromRevisionAndVersionForContent(List<File> allversion, bool IsFirstversion, bool IsFirstRevision, string localiziedReleasedName)
        {
            List<string> allstatelist = new List<string>();
            foreach (File ofile in allversion)
            {
                allstatelist.Add(ofile.FileLfCyc.LfCycStateName);
            }
            if (IsFirstRevision == false)
            {
                allstatelist.Reverse();
                allversion.Reverse();
                // Flipping the flag after reversal turns a search for the end of a run into a
                // search for its start, and the reverse, in the original order.
                IsFirstversion = !IsFirstversion;
            }
            int resultindex = 0;
            bool resultfound = false;
            if (IsFirstversion)
            {
                for (int indexrow = 0; indexrow < allstatelist.Count(); indexrow++)
                {
                    if (allstatelist[indexrow].ToLowerInvariant() == localiziedReleasedName.ToLowerInvariant())
                    {
                        resultindex = indexrow;
                        resultfound = true;
                        break;
                    }
                }
            }
            else
            {
                bool currentstatefound = false;
                int indexrow;
                for (indexrow = 0; indexrow < allstatelist.Count(); indexrow++)
                {
                    if (!currentstatefound)
                    {
                        if (allstatelist[indexrow].ToLowerInvariant() == localiziedReleasedName.ToLowerInvariant())
                        {
                            currentstatefound = true;
                        }
                    }
                    else
                    {
                        if (allstatelist[indexrow].ToLowerInvariant() != localiziedReleasedName.ToLowerInvariant())
                        {
                            resultindex = indexrow - 1;
                            resultfound = true;
                            break;
                        }
                    }
                }
                if (currentstatefound && !resultfound)
                {
                    // The loop ran to the end, so indexrow equals Count and this selects the last
                    // element.
                    resultindex = indexrow - 1;
                }
            }
            // When no released state is found, "first revision" falls back to the last element.
            // Otherwise resultindex stays 0, which after the reversal is the original last
            // element.
            if (resultfound == false)
            {
                if (IsFirstRevision)
                {
                    resultindex = allversion.Count() - 1;
                }
            }
            return allversion[resultindex];
        }
        /// <summary>
        /// Returns distinct labels in order of first appearance. String equality is case-sensitive,
        /// so "a" and "A" are kept as two labels.
        /// </summary>
        public List<string> GetListOfRevisionsFromFiles(List<File> files)
        {
            // final list of list to be returned as output
            List<string> Listofrevisionlables = new List<string>();
            foreach (File ofile in files)
            {
                if (!Listofrevisionlables.Contains(ofile.FileRev.Label))
                {
                    Listofrevisionlables.Add(ofile.FileRev.Label);
                }
            }
            return Listofrevisionlables;
        }
        /// <summary>
        /// Builds one string column per configured field and one row per file, with values read
        /// from Vault by property name. For the last file, when it isn't in the released state,
        /// checked columns are left blank. An empty or null file list gives a table with columns
        /// only.
        /// </summary>
        public DataTable GetRevisionDataTable(Connection m_con, List<File> revisionfileobject)
        {
            HyDrawVault_utility.utility.VaultConfig oconfig = GetConfig();
            DataTable toshowDatatable = new DataTable(oconfig.Title);
            foreach (HyDrawVault_utility.MappingsColumns ofieldcolumn in oconfig.ColumnsField)
            {
                var oColumn = new DataColumn();
                oColumn.DataType = typeof(string);
                oColumn.ColumnName = ofieldcolumn.Name;
                // Namespace holds "property^checked" so the row loop can recover both by splitting
                // on '^'. The split assumes the property name itself has no '^'.
                oColumn.Namespace = ofieldcolumn.Property + "^" + ofieldcolumn.Checked.ToString();
                toshowDatatable.Columns.Add(oColumn);
            }
            if (revisionfileobject == null || revisionfileobject.Count() == 0)
            {
                oconfig = null;
                return toshowDatatable;
            }
            string localiziedReleasedName = VaultAPI_Interface.AutodeskVault.GetLocalizedReleasedNameFromLyfCycleDefinationID(m_con, revisionfileobject[revisionfileobject.Count() - 1].FileLfCyc.LfCycDefId);
            // Prepares the property definitions once, before GetPropertyValue is called for each
            // cell below.
            VaultAPI_Interface.AutodeskVault.SetPropertyDefinationdictioanry(m_con);
            foreach (File ofileObj in revisionfileobject)
            {
                var newrow = toshowDatatable.NewRow();
                bool blockoutdate = false;
                // If last file is not in released state then blank out the fields.
                if (ofileObj == revisionfileobject[revisionfileobject.Count() - 1])
                {
                    if (ofileObj.FileLfCyc.LfCycStateName.ToLowerInvariant() != localiziedReleasedName.ToLowerInvariant())
                    {
                        blockoutdate = true;
                    }

                }
                foreach (DataColumn odataColumn in toshowDatatable.Columns)
                {
                    string[] propertyandcheckvalue = odataColumn.Namespace.Split('^');
                    if (blockoutdate)
                    {
                        // The flag text comes from bool.ToString, so Convert.ToBoolean reads
                        // "True" or "False" back.
                        if (Convert.ToBoolean(propertyandcheckvalue[1]))
                        {
                            newrow[odataColumn.ColumnName] = string.Empty; continue;
                        }
                    }
                    newrow[odataColumn.ColumnName] = VaultAPI_Interface.AutodeskVault.GetPropertyValue(m_con, ofileObj, propertyandcheckvalue[0]);
                }
                toshowDatatable.Rows.Add(newrow);
            }
            return toshowDatatable;
        }
        /// <summary>
        /// Asks for an insertion point; if the prompt is cancelled, nothing changes. It reuses or
        /// creates a unit-specific table style, fills a new table, and either swaps it into the
        /// existing vaac_RevBlock definition or creates that definition. It then inserts a
        /// reference tagged with XData. Each successful call adds one more block reference.
        /// </summary>
        public void CreateTable(DataTable dtRevTable)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            string blkDef = "vaac_RevBlock";
            oSettings = HyDrawCAD2026_Utility.CUtility.ReadData(doc);
            // Drops the first character of the unit enum name, so eMetricMKS gives the style name
            // vaac_RevBlockMetricMKS. Metric and feet-inch drawings therefore get separate styles.
            string styleName = blkDef + oSettings.DrawingUnit.ToString().Remove(0,1);
            PromptPointResult ppr = ed.GetPoint(string.Format("\n{0} ", resmanager.GetString("SpecifyPointForTableInsertion")));
            if (ppr.Status == PromptStatus.OK)
            {
                // The table is built at the origin inside a block definition, and the picked point
                // places the block reference. All later edits happen in this transaction, which
                // ends, and then the lock, when this block is left.
                using DocumentLock doclock = (doc.LockDocument(DocumentLockMode.ProtectedAutoWrite, null, null, false));
                using Transaction tr = db.TransactionManager.StartTransaction();
                DBDictionary dictTS = (DBDictionary)tr.GetObject(doc.Database.TableStyleDictionaryId, OpenMode.ForRead);
                ObjectId tsId;
                TableStyle tb = new TableStyle();
                // An existing style is used as it is. Text height, text style and margins are set
                // only when the style is first created.
                if (dictTS.Contains(styleName))
                {
                    tsId = dictTS.GetAt(styleName);
                    tb = (TableStyle)tr.GetObject(tsId, OpenMode.ForWrite);
                }
                else
                {
                    dictTS.UpgradeOpen();
                    // The new style must be in the dictionary before it is set up and registered
                    // with the transaction.
                    tsId = dictTS.SetAt(styleName, tb);
                    TextStyleTable txttable = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead); ;
                    UpdateTableStyleProperties(ref tb, txttable);
                    updatetablecellmargin(ref tb);
                    tr.AddNewlyCreatedDBObject(tb, true);
                }
                Table table = new Table();
                //AcDbTable has its own copy of "TableStyle" so not to inherit the changes done with later table style revision
                table.TableStyle = tsId;
                table.Position = new Point3d(0, 0, 0);                
                SetValuesToTable(ref table, dtRevTable);
                table.GenerateLayout();
                BlockTable blkTable = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                // When the block already exists, the old Table entity in it is erased and the new
                // table is appended. If the block holds no Table entity, nothing is appended or
                // inserted.
                if (blkTable.Has(blkDef))
                {
                    foreach (ObjectId btrId in blkTable)
                    {
                        BlockTableRecord btRec = tr.GetObject(btrId, OpenMode.ForWrite) as BlockTableRecord;
                        if (btRec != null && btRec.Name == blkDef)
                        {
                            btRec = tr.GetObject(btrId, OpenMode.ForWrite) as BlockTableRecord;
                            foreach (ObjectId objId in btRec)
                            {
                                var dbObj = (Entity)tr.GetObject(objId, OpenMode.ForWrite);
                                if (dbObj.GetType() == typeof(Table))
                                {
                                    blkTable.UpgradeOpen();
                                    dbObj.Erase();
                                    btRec.AppendEntity(table);
                                    tr.AddNewlyCreatedDBObject(table, true);
                                    // Marks every existing reference to this block as graphically
                                    // modified, so they redraw with the replaced table.
                                    ObjectIdCollection ids = btRec.GetBlockReferenceIds(false, true);
                                    foreach (ObjectId blkId in ids)
                                    {
                                        BlockReference dbBlk;
                                        // The final true allows erased references to be opened
                                        // too.
                                        dbBlk = (BlockReference)tr.GetObject(blkId, OpenMode.ForWrite, false, true);
                                        dbBlk.RecordGraphicsModified(true);
                                    }
                                    // Create instance / block reference
                                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(blkTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                                    BlockReference br = new BlockReference(ppr.Value, btrId);
                                    // The application name must be registered before XData that
                                    // names it with group code 1001 is set on the reference.
                                    AddRegAppTableRecord("HYDRAWVAULTREVISIONTABLE", doc);
                                    ResultBuffer xdata = new ResultBuffer(new TypedValue(1001, "HYDRAWVAULTREVISIONTABLE"));
                                    br.XData = xdata;
                                    ms.AppendEntity(br);
                                    tr.AddNewlyCreatedDBObject(br, true);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // First use in this drawing: a new block definition holds the table, and a
                    // reference is placed in model space.
                    BlockTableRecord blktableRecord = new BlockTableRecord();
                    blktableRecord.Name = blkDef;
                    blktableRecord.AppendEntity(table);
                    blkTable.UpgradeOpen();
                    ObjectId btrId = blkTable.Add(blktableRecord);
                    tr.AddNewlyCreatedDBObject(blktableRecord, true);
                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(blkTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    BlockReference br = new BlockReference(ppr.Value, btrId);
                    AddRegAppTableRecord("HYDRAWVAULTREVISIONTABLE", doc);
                    ResultBuffer xdata = new ResultBuffer(new TypedValue(1001, "HYDRAWVAULTREVISIONTABLE"));
                    br.XData = xdata;
                    ms.AppendEntity(br);
                    tr.AddNewlyCreatedDBObject(br, true);
                }
                // Commits the block, table, style and reference together. Without it, all of them
                // are discarded when the transaction is disposed.
                tr.Commit();
            }
        }
        /// <summary>
        /// Sets one text height and the "roman" text style for data, title and header rows. The
        /// TextStyleTable indexer throws when "roman" is missing, so the catch creates it and
        /// repeats the lookups.
        /// </summary>
        void UpdateTableStyleProperties(ref TableStyle acTableStyle, TextStyleTable txtTbl)
        {
            if (oSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches)
            {
                // This assignment changes the shared field, so later methods on this instance also
                // use 0.065.
                textHeight = 0.065;
            }
            acTableStyle.SetTextHeight(textHeight, RowType.DataRow);
            acTableStyle.SetTextHeight(textHeight, RowType.TitleRow);
            acTableStyle.SetTextHeight(textHeight, RowType.HeaderRow);
            try
            {
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.DataRow);
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.TitleRow);
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.HeaderRow);
            }
            catch (Exception)
            {
                AddRomanTextstyle();
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.DataRow);
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.TitleRow);
                acTableStyle.SetTextStyle(txtTbl["roman"], RowType.HeaderRow);
            }
        }
        /// <summary>
        /// Adds a "roman" style using romans.shx and makes it the drawing's current text style. Its
        /// transaction comes from the document's manager. When called from CreateTable it nests
        /// inside the open transaction, so the change becomes final only when that outer
        /// transaction commits.
        /// </summary>
        void AddRomanTextstyle()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Transaction tr = doc.TransactionManager.StartTransaction();
            TextStyleTable tt = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForWrite);
            TextStyleTableRecord romanStyle = new TextStyleTableRecord();
            romanStyle.Name = "roman";
            tt.Add(romanStyle);
            romanStyle.FileName = "romans.shx";
            romanStyle.PriorSize = 0.2;
            romanStyle.ObliquingAngle = 0.0;
            romanStyle.XScale = 1.0;
            romanStyle.TextSize = 0.0;
            romanStyle.IsVertical = false;
            romanStyle.IsShapeFile = false;
            romanStyle.Font = new Autodesk.AutoCAD.GraphicsInterface.FontDescriptor();
            tr.AddNewlyCreatedDBObject(romanStyle, true);
            db.Textstyle = romanStyle.ObjectId;
            tr.Commit();
        }
        /// <summary>
        /// Applies one margin to all four sides of the _DATA, _TITLE and _HEADER cell styles: 1.5
        /// for metric and 0.06 for feet-inch drawings.
        /// </summary>
        void updatetablecellmargin(ref TableStyle acTableStyle)
        {
            double mv = 1.5;
            if (oSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches)
            {
                mv = 0.06;
            }
            acTableStyle.SetMargin(CellMargins.Top, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_DATA");

            acTableStyle.SetMargin(CellMargins.Top, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_TITLE");

            acTableStyle.SetMargin(CellMargins.Top, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_HEADER");

        }
        /// <summary>
        /// Suppresses the title row, sets the text heights from the shared field, and sets margins
        /// of 1.0, or 0.06 for feet-inch drawings.
        /// </summary>
        void SetTableStyleProperties(TableStyle acTableStyle)
        {
            acTableStyle.Description = resmanager.GetString("RevisionTable");
            acTableStyle.IsTitleSuppressed = true;
            acTableStyle.SetTextHeight(textHeight, RowType.DataRow);
            acTableStyle.SetTextHeight(textHeight, RowType.TitleRow);
            acTableStyle.SetTextHeight(textHeight, RowType.HeaderRow);
            var mv = 1.0;
            if (oSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches) mv = 0.06;
            acTableStyle.SetMargin(CellMargins.Top, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_DATA");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_DATA");

            acTableStyle.SetMargin(CellMargins.Top, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_TITLE");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_TITLE");

            acTableStyle.SetMargin(CellMargins.Top, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Bottom, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Left, mv, "_HEADER");
            acTableStyle.SetMargin(CellMargins.Right, mv, "_HEADER");

        }
        /// <summary>
        /// Row 0 holds the DataTable name as the title, row 1 the column headers, and data starts
        /// at row 2. Column 0 already exists and the rest are inserted. Widths come from the config
        /// when a saved width matches, or are measured from the longest text and then saved back.
        /// </summary>
        void SetValuesToTable(ref Table RevTable, DataTable dtRevTable)
        {
            double titlerowHeight = 6.33;
            double settingRowHeight = 6.33;
            if (oSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches)
            {
                titlerowHeight = 0.2067;//5.25 mm
                settingRowHeight = 0.2933;//7.45 mm
                textHeight = 0.065;
            }
            List<string> longestTexts = new List<string>();

            // first column and row
            RevTable.Rows[0].Height = titlerowHeight;
            RevTable.Cells[0, 0].TextString = dtRevTable.TableName;
            RevTable.Cells[0, 0].Style = "_TITLE";
            // Inserts the header row at index 1, directly under the title.
            RevTable.InsertRows(1, titlerowHeight, 1);
            DataGridView oview = new DataGridView();
            for (int col = 0; col <= dtRevTable.Columns.Count - 1; col++)
            {
                int colWidth = 20;
                int headerrow = 1; //Added row under title
                if (col== 0)
                {                   
                    RevTable.Columns[col].Width = colWidth;
                    RevTable.Cells[headerrow, col].TextString = dtRevTable.Columns[col].ColumnName;
                    RevTable.Cells[headerrow, col].TextHeight = textHeight;
                    RevTable.Cells[headerrow, col].Style = "_HEADER";
                }
                else
                {
                    // Inserts each later column at its own index with a starting width of 20. The
                    // width is replaced in the width loop below.
                    RevTable.InsertColumns(col, colWidth, 1);
                    headerrow =1;
                    RevTable.Cells[headerrow, col].TextString = dtRevTable.Columns[col].ColumnName;
                    RevTable.Cells[headerrow, col].TextHeight = textHeight;
                    RevTable.Cells[headerrow, col].Style = "_HEADER";
                }
                oview.Columns.Add(dtRevTable.Columns[col].ColumnName, dtRevTable.Columns[col].ColumnName);
                // Stores the header name on the table column as custom data under the key
                // "ColumnName".
                RevTable.Columns[col].SetCustomData("ColumnName", dtRevTable.Columns[col].ColumnName);
            }
            RevTable.Rows[1].Height = titlerowHeight;

            //Insert values from dtRevTable
            int rowIndex = 2;
            if (dtRevTable.Rows.Count > 0)
                oview.Rows.Add(dtRevTable.Rows.Count);
            for (int row = 0; row <= dtRevTable.Rows.Count - 1; row++)
            {
                // Each data row is inserted at the next free index, so DataTable row n lands at
                // table row n + 2.
                RevTable.InsertRows(rowIndex, settingRowHeight ,1); 
                for (int col = 0; col <= dtRevTable.Columns.Count - 1; col++)
                {
                    if (dtRevTable.Rows[row][col] != null)
                    {
                        var data = dtRevTable.Rows[row][col].ToString();
                        // AutoCAD cell text treats a backslash as the start of a format code, so
                        // each backslash is doubled to show it literally.
                        data = data.Replace("\\", "\\\\");
                        RevTable.Cells[rowIndex, col].TextString = data;
                        RevTable.Cells[rowIndex, col].Style = "_DATA";
                        oview.Rows[row].Cells[col].Value = dtRevTable.Rows[row][col].ToString();
                        // longestTexts keeps the longest value seen per column, and on equal lengths the
                        // later value wins. It is filled only from non-null cells in row 0, so its
                        // indexes line up with the columns.
                        if (row == 0)
                        {
                            longestTexts.Add(dtRevTable.Rows[row][col].ToString());
                        }
                        else
                        {
                            if (longestTexts[col].Length <= dtRevTable.Rows[row][col].ToString().Length)
                            {
                                longestTexts[col] = dtRevTable.Rows[row][col].ToString();
                            }
                        }
                    }
                }
                rowIndex++;
            }

            Document doc = Application.DocumentManager.MdiActiveDocument;
            HyDrawVault_utility.utility.VaultConfig vaultconfig = GetConfig();
            double colwidth;
            HyDrawCAD2026_Utility.Settings drawingSettings = HyDrawCAD2026_Utility.CUtility.ReadData(doc);

            // Loops over the table's columns, which are as many as the DataTable has. The same
            // index is used into ColumnsField.
            for (int col = 0; col < RevTable.Columns.Count; col++)
            {
                // A saved width is used when the header matches the configured name and the width
                // for the drawing's unit is set. The configured columns must be in the same order
                // as the table columns.
                if (RevTable.Cells[1, col].TextString == vaultconfig.ColumnsField[col].Name && (drawingSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches ? vaultconfig.ColumnsField[col].WidthInInches : vaultconfig.ColumnsField[col].WidthInMm) > 0)
                {
                    //Setting the width from config while comparing
                    if (drawingSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches && vaultconfig.ColumnsField[col].WidthInInches > 0)
                        RevTable.Columns[col].Width = vaultconfig.ColumnsField[col].WidthInInches;
                    else if (drawingSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eMetricMKS && vaultconfig.ColumnsField[col].WidthInMm > 0)
                        RevTable.Columns[col].Width = vaultconfig.ColumnsField[col].WidthInMm;
                }
                else
                {
                    //Update if the name of the column is longer than the default row
                    // Without data rows the list is empty, so the header alone gives the width.
                    while (longestTexts.Count <= col) longestTexts.Add(string.Empty);
                    // The header replaces the longest value when it is at least as long, so the
                    // column never ends narrower than its heading.
                    if (RevTable.Cells[1, col].TextString.Length >= longestTexts[col].Length)
                    {
                        longestTexts[col] = RevTable.Cells[1, col].TextString;
                    }
                    //calculating width by Length (in characters multiply by an average character width then + table margins and some extra padding.
                    double margin = 1.5;
                    double extrawidth = 5;
                    if (oSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches)
                    {
                        textHeight = 0.065;
                        margin = 0.06;
                        extrawidth = 0.4;
                    }

                    Autodesk.AutoCAD.GraphicsInterface.TextStyle txtstyle = new Autodesk.AutoCAD.GraphicsInterface.TextStyle();
                    // Text is measured with the Standard style at the current text height, not
                    // with the "roman" style the table style uses.
                    txtstyle.FromTextStyleTableRecord("Standard");
                    txtstyle.TextSize = textHeight;
                    // Width is the text extent plus the margin on both sides plus padding. For
                    // example, in metric a 30-unit extent gives 30 + 2 × 1.5 + 5 = 38.
                    double len = txtstyle.ExtentsBox(longestTexts[col], true, false, null).MaxPoint.X + 2 * margin + extrawidth;
                    colwidth = Math.Round(len, 2);
                    RevTable.Columns[col].Width = colwidth;
                    // The measured width is stored for the drawing's unit. On later runs the
                    // saved-width branch takes over, so the column keeps this width even when
                    // longer text appears.
                    if (drawingSettings.DrawingUnit == HyDrawCAD2026_Utility.Settings.EnumUnitType.eFeetInches)
                        vaultconfig.ColumnsField[col].WidthInInches = colwidth;
                    else
                        vaultconfig.ColumnsField[col].WidthInMm = colwidth;
                }
            }

            // Writes the config back, including any widths measured in the loop above.
            SaveConfig(vaultconfig);
        }
        /// <summary>
        /// Overwrites util.ConfigFile, not the fallback path GetConfig may have read. Errors are
        /// shown in a message box, and the caller carries on.
        /// </summary>
        void SaveConfig(HyDrawVault_utility.utility.VaultConfig config)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "VaultConfig";
            xRoot.IsNullable = false;
            XmlSerializer xs = new XmlSerializer(typeof(HyDrawVault_utility.utility.VaultConfig), xRoot);
            try
            {
                string configFile = util.ConfigFile;
                using (StreamWriter sw = new StreamWriter(configFile))
                {
                    xs.Serialize(sw, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("RevisionTable"));
            }
        }
        /// <summary>
        /// Adds the named application to the RegAppTable when it isn't there yet. The transaction
        /// is committed in both cases. When called from CreateTable it nests inside that method's
        /// open transaction.
        /// </summary>
        void AddRegAppTableRecord(string regAppName, Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            Database db = doc.Database;
            Transaction tr = doc.TransactionManager.StartTransaction();
            using (tr)
            {
                RegAppTable rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead, false);
                if (!rat.Has(regAppName))
                {
                    rat.UpgradeOpen();
                    RegAppTableRecord ratr = new RegAppTableRecord();
                    ratr.Name = regAppName;
                    rat.Add(ratr);
                    tr.AddNewlyCreatedDBObject(ratr, true);
                }
                tr.Commit();
            }
        }
    }
}
