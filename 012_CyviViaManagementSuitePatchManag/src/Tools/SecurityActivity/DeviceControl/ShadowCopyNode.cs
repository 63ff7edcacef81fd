/*
 * Tree node for transferred-file records from the ShadowCopyAction table, searched with the
 * successful copy transfer code. It supplies the table name, twelve default columns and the chart
 * data, and it builds each result row as a ComputerWithShadowCopy. Query building goes to a cached
 * ShadowCopyNodeCustomColumnSetHelper. That helper places a fixed list of table and computer
 * columns between the parser's first two parts. It then adds the parser's join part, a WHERE
 * clause with placeholders, and an ordering on ActionDate, descending.
 */
using System;
using System.Text;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database.GridBnf;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.SoftwareDistribution;
using CyviVia.ManagementSuite.PatchManagement;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
    public class ShadowCopyNode : TypedBlockedDevicesNode
    {
        private const string ColumnSettingsNameOfShadowCopy = "ShadowCopy";
        /// <summary>
        /// Created on the first read of CustomColumnSetHelper and reused afterwards.
        /// </summary>
        private CustomColumnSetCustomSQLHelper _customColumnSetHelper = null;

        public ShadowCopyNode()
        {
            Type = CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.TransferredFile;
            Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("TreeNode.TransferredFiles");
            ImageIndex = 111;
            SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfShadowCopy;
        }

        /// <summary>
        /// The helper is built with TableName and DateFilter as they are at first access; later
        /// reads return that same instance.
        /// </summary>
        protected override CustomColumnSetHelper CustomColumnSetHelper
        {
            get
            {
                if (_customColumnSetHelper == null)
                    _customColumnSetHelper = new ShadowCopyNodeCustomColumnSetHelper(TableName, DateFilter);
                return _customColumnSetHelper;
            }
        }

        protected override string TableName
        {
            get { return "ShadowCopyAction"; }
        }

        protected override CyviVia.ManagementSuite.PatchBiz.SecurityActionCode SearchType
        {
            get { return CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.SUCCESSFUL_COPY_TRANSFER; }
        }

        /// <summary>
        /// Each DataRow becomes a ComputerWithShadowCopy built from the row and the current column
        /// list.
        /// </summary>
        protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
        {
            return new ComputerWithShadowCopy(row, columnBnfs);
        }

        /// <summary>
        /// The Encrypted column reads ActionCodeBnf, so its raw data is the action code rather than
        /// a separate flag. The third arguments run 0 through 11 in list order.
        /// </summary>
        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                return new CustomColumnStruct[]
                {
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.DateTransferred")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.ActionDateBnf, 0),
                    new CustomColumnStruct((CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.DeviceName")), Database.Bnf.Computer.DisplayName, 1),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.User")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.UserNameBnf, 2),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.FileName")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.FileNameBnf, 3),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.FileSize")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.FileSizeBnf, 4),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.FileDate")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.FileDateBnf, 5),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.TargetDevice")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.DeviceDescriptionBnf, 6),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.DeviceLabel")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.DeviceLabelBnf, 7),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.VolumeSerial")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.VolumeSerialBnf, 8),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.InstancePath")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.InstancePathBnf, 9),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.CachedFileName")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.CachedFilenameBnf, 10),
                    new CustomColumnStruct((CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Encrypted")), CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.ActionCodeBnf, 11),
                };
            }
        }

        /// <summary>
        /// Adds ConfigGUID after the base columns unless it is already present, with an empty
        /// qualifier so both lists stay the same length.
        /// </summary>
        protected override void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
        {
            base.AddRequiredColumns(columnBnfs, qualifiers);
            if (!columnBnfs.Contains(CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.ConfigGUIDBnf))
            {
                columnBnfs.Add(CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction.ConfigGUIDBnf);
                qualifiers.Add("");
            }
        }

        /// <summary>
        /// Chart data comes from the date filter's shadow-copy query, which takes no action-code
        /// argument, unlike OtherBlockedDevicesNode.
        /// </summary>
        public override DataTable GetChartData()
        {
            return DateFilter.GetShadowCopyChartData();
        }

        public override string Title
        {
            get { return Text; }
        }
    }

    /// <summary>
    /// Query builder for ShadowCopyNode that overrides the column list and the final query assembly
    /// of its base.
    /// </summary>
    class ShadowCopyNodeCustomColumnSetHelper : BlockedDevicesNodeCustomColumnSetHelperBase
    {
        public ShadowCopyNodeCustomColumnSetHelper(string tableName, SearchBarDateFilter dateFilter)
            : base(tableName, dateFilter) { }

        /// <summary>
        /// The result is part1, then each fixed column passed with part2 to AddColumn, then part2
        /// itself. The list covers fourteen ShadowCopyAction columns under tableAlias plus the
        /// computer's DisplayName under computerAlias.
        /// </summary>
        protected override string MixSqlColumns(string sql, string part1, string part2, string computerAlias, string tableAlias)
        {
            return part1
                   + AddColumn(tableAlias + ".ShadowCopyAction_Idn", part2)
                   + AddColumn(tableAlias + ".Computer_Idn", part2)
                   + AddColumn(tableAlias + ".FileName", part2)
                   + AddColumn(tableAlias + ".CachedFileName", part2)
                   + AddColumn(tableAlias + ".FileSize", part2)
                   + AddColumn(tableAlias + ".FileDate", part2)
                   + AddColumn(tableAlias + ".DeviceDescription", part2)
                   + AddColumn(tableAlias + ".DeviceLabel", part2)
                   + AddColumn(tableAlias + ".VolumeSerial", part2)
                   + AddColumn(tableAlias + ".InstancePath", part2)
                   + AddColumn(tableAlias + ".ActionCode", part2)
                   + AddColumn(tableAlias + ".ActionDate", part2)
                   + AddColumn(tableAlias + ".ActionType", part2)
                   + AddColumn(tableAlias + ".UserName", part2)
                   + AddColumn(computerAlias + ".DisplayName", part2)
                   + part2;
        }

        /// <summary>
        /// sql is reassigned to the assembled text. WHERE 1=1 is always true, so the clause stays
        /// valid SQL if the {1}, {2} and {3} format placeholders, left here as literal text, become
        /// empty. Part4X builds the ORDER BY on the table alias's ActionDate, descending.
        /// </summary>
        protected override string ParseAndGenerate(string sql, ExtendedSQLParser sqlParser)
        {
            sql = MixSqlColumns(sql, sqlParser.Part1, sqlParser.Part2, sqlParser.ComputerAlias, sqlParser.TableAlias)
                  + Part3X(sqlParser.Part3)
                  + " WHERE 1=1  {1} {2} {3} ";
            sql += "ORDER BY " + sqlParser.Part4X(sqlParser.TableAlias, "ActionDate", "desc");
            return sql;
        }
    }
}
