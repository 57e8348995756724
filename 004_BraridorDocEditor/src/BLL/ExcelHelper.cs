/*
 * Exports a bid file as an Excel workbook. GetExcelFile reads the dsBq XML stream and walks the
 * Project tree from its root rows. Each leaf project is treated as a unit project: LoopChild
 * copies that unit's rows into a fresh dsBq, and GetTable turns them into display tables with
 * Chinese column headers, which are collected in the static dsSet. A review-material table built
 * from the whole Material table is added last. ToExcelSheet then writes every collected table to
 * its own worksheet through Excel automation and saves the file. The static fields carry state
 * between these steps, so a call to GetExcelFile must finish before the next one starts.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bid.Framework.Xpf;
namespace Braridor.Doc.Editor.BLL
{
    /// <summary>
    /// Has only static members. All of them share the fields below, so two exports cannot run at
    /// the same time.
    /// </summary>
    internal class ExcelHelper
    {
        #region 字段
        /// <summary>
        /// Running count of unit projects in the current export. It becomes the numeric prefix of
        /// each unit's table names, and GetExcelFile resets it to 0.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Collects every DataTable built during one export. ToExcelSheet writes each of them as
        /// one worksheet. GetExcelFile replaces it with an empty DataSet at the start of each call.
        /// </summary>
        private static DataSet dsSet = null;
        /// <summary>
        /// Name of the parent project entered most recently during the tree walk. It is put into
        /// the table-name prefix of every unit found under that parent. GetExcelFile does not reset
        /// it.
        /// </summary>
        private static string projectName = string.Empty;
        /// <summary>
        /// True when the loaded file has rows in either 2013 measure-item table. GetTable uses it
        /// to pick the 2013 or 2012 sheet set, and the fees and other-items builders use it to add
        /// or drop columns. It must be set before the tree walk begins.
        /// </summary>
        public static bool is2013QD = false;
        #endregion

        #region 公共方法
        /// <summary>
        /// Entry point of the export. It loads the XML, sets the format flag, builds one group of
        /// tables per unit project, adds the review-material table, and then asks the user where to
        /// save the workbook.
        /// </summary>
        public static void GetExcelFile(Stream xmlpath)//导出Excel
        {
            // Both the unit counter and the table collection start empty, so numbering starts
            // again at 0 for each export.
            i = 0;
            dsSet = new DataSet();
            var dsBq = new Bid.Bq.Model.dsBq();
            // Everything that follows reads only from this typed dataset. After the walk,
            // ToExcelSheet works from the derived tables in dsSet.
            dsBq.ReadXml(xmlpath);
            // The format is decided once for the whole file: one row in either 2013 table switches
            // every unit to the 2013 layout.
            if ((dsBq.PriceListOfActionItems1.Rows != null && dsBq.PriceListOfActionItems1.Rows.Count > 0) ||
                (dsBq.PriceListOfActionItems2.Rows != null && dsBq.PriceListOfActionItems2.Rows.Count > 0))
            {
                is2013QD = true;
            }
            else is2013QD = false;
            // Root rows are those whose ParentId equals the smallest ParentId in the table,
            // whatever that value is. For example, if the ParentIds are 0, 5, 5 and 7, only the
            // row with ParentId 0 is a root.
            var min = dsBq.Project.Min(r => r.ParentId); //取最小父ID  解决兼容问题
            // Several rows can share the minimum, and each of them is walked as a separate tree.
            var rows = dsBq.Project.Where(r => r.ParentId == min);
            foreach (var row in rows)
            {
                // Walks depth-first. Units are numbered in the order the walk reaches them.
                LoopChild(dsBq, row);
            }
            // Built from the complete Material table, not from one unit. Because it is added after
            // all unit tables, it becomes the last worksheet.
            var dt = GetProjectMaterial(dsBq);
            dsSet.Tables.Add(dt);
            // The file name passed here is only the default name in the save dialog. ToExcelSheet
            // replaces it with whatever the user picks.
            ToExcelSheet(dsSet, "清单文件");//写入到XCEL工作簿  产生excel文件
        }

        #endregion
        #region 私有方法
        /// <summary>
        /// Recursive tree walk. A row with no children is a unit project, and its data is copied
        /// into a new dsBq so the table builders only see that unit's rows. A row with children
        /// sets projectName and recurses into each child in turn.
        /// </summary>
        private static void LoopChild(Bid.Bq.Model.dsBq dsee, Bid.Bq.Model.dsBq.ProjectRow pRow)
        {
            // A fresh dataset per unit. Each builder in GetTable can then read whole tables
            // without filtering by ProjectId again.
            var ds = new Bid.Bq.Model.dsBq(); //组成一个dataset 进行数据传送
            // Children are rows whose ParentId equals this row's ProjectId. When there are none,
            // the row is treated as a unit project.
            var r = dsee.Project.Where(x => x.ParentId == pRow.ProjectId); //查找Project表中为项目Id的项
            //判断是否存在子项 没有则为单位工程
            if (r.Count() <= 0) //如果没有子节点  就是单位工程
            {
                //project中存取 金额相关
                ds.Merge(dsee.ProjectFee.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                //分部分项也就是projectSubSegment 对象的插入
                ds.Merge(dsee.ProjectSubSegment.Select(string.Format("ProjectId={0} and Type = '{1}'", pRow.ProjectId, "QD"), "Code asc"));
                // Each DataTable.Select returns an array of rows matching the filter, and Merge
                // copies those rows into the table with the same name in ds. The subsegment rows
                // above are limited to Type 'QD' and selected in ascending Code order.
                ds.Merge(dsee.ProjectMeasure.Select(string.Format("projectMeasureId={0}", pRow.ProjectId)));
                // The unit's own materials are merged first; the norm materials are then added to
                // them here, before the sheets are built.
                ds.Merge(dsee.ProjectMaterial.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                // Here ds is the unit's copy that receives the rows, and dsee is the full source
                // that holds NormProject. AppendNormProject changes only the copy, never the
                // loaded file data.
                AppendNormProject(ds, pRow.ProjectId, dsee);
                ds.Merge(dsee.ProjectSetting.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectCalculateDayList.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectFees.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectInventory1.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectInventory2.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectMajor.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectOthersList.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.ProjectZLAmountlist.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                ds.Merge(dsee.MaterialProvisionalValuationTable.Select(string.Format("ProjectId={0}", pRow.ProjectId)));
                #region 2013
                // The four 2013 tables are copied for every unit, even in 2012 files. GetTable
                // only reads them when is2013QD is true.
                ds.Merge(dsee.PriceListOfActionItems1.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//单价措施项目清单与计价表  2013
                ds.Merge(dsee.PriceListOfActionItems2.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//总价措施项目清单与计价表  2013
                ds.Merge(dsee._2013DayworkWorkTable.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//2013规范计日工表
                ds.Merge(dsee._2013GeneralContracting.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//2013规范总承包服务费计价表
                ds.Merge(dsee._2013MaterialZanguPrice.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//2013规范材料(工程设备)暂估单价及调整表
                ds.Merge(dsee._2013ProfessionalEngineering.Select(string.Format("ProjectId={0}", pRow.ProjectId)));//2013规范专业工程暂估价及结算表
                #endregion

                // Post-increment: the first unit gets 0, the next gets 1, and so on. The number
                // keeps table names distinct when two units share the same parent and unit names.
                // DataSet.Tables.Add would throw on a duplicate table name.
                int tableIndex = i++;
                // Builds the label used in every table name for this unit. For example, the third
                // unit (index 2) under parent "A" named "B" gets "2A_B", so its settings table is
                // named "工程信息(2A_B)".
                GetTable(tableIndex.ToString() + projectName + "_" + pRow.Name, ds);
            }
            else//如果还有子节点  就继续循环
            {
                //可能以后不用这个了,因为在表又建个项目名称表
                projectName = pRow.Name;
                // projectName is overwritten on entry to each parent and not restored afterwards.
                // Units reached after returning from a nested parent keep the inner parent's name
                // in their prefix.
                foreach (var subRow in r)
                {
                    LoopChild(dsee, subRow);
                }
            }
        }
        /// <summary>
        /// 追加定额中的材料到单位工程的材料
        /// </summary>
        /// <param name="dsTemp"></param>
        /// <param name="projectId"></param>
        /// <param name="ds"></param>
        private static void AppendNormProject(Bid.Bq.Model.dsBq dsTemp, int projectId, Bid.Bq.Model.dsBq ds)
        {
            // The first inserted row takes the current maximum MaterialId of the unit copy (1 when
            // the copy is empty), and each later insert counts up from it. For example, if the
            // existing Ids are 3 and 7, the inserts get 7, 8, 9 and so on.
            int materialId = 1;
            if (dsTemp.ProjectMaterial.Rows.Count > 0)
                materialId = dsTemp.ProjectMaterial.Max(r => r.MaterialId); //ProjectMaterialID 一致问题 不增值？？
            // Inserted rows get a ProjectId one above the highest ProjectId already in the copy,
            // or 1 when the copy has no material rows. For example, if the existing rows all have
            // ProjectId 12, the inserts get 13.
            int rId = 1;
            if (dsTemp.ProjectMaterial.Rows.Count > 0)
                rId = dsTemp.ProjectMaterial.Max(r => r.ProjectId) + 1;
            // Only NormProject rows of class 1 or 2 that belong to this unit are merged. Rows of
            // other classes are skipped.
            foreach (var row in ds.NormProject.Where(r => (r.Class == 2 || r.Class == 1) && r.ProjectId == projectId))
            {
                // A norm row matches an existing material when both Name and Unit are equal. Rows
                // inserted earlier in this same loop count as existing, so repeated norm rows
                // collapse into one material row.
                if (dsTemp.ProjectMaterial.Where(r => r.Name == row.Name && r.Unit == row.Unit).Count() > 0)//检测是否重复 
                {
                    // A norm row with a null Quantity adds nothing to a material that already
                    // exists.
                    if (row["Quantity"] != DBNull.Value)
                    {
                        // Quantities are summed. For example, cement in "t" with 5 already in the
                        // copy plus a norm row of 3 gives 8. When the existing quantity is null,
                        // it is set to 3 instead of being added to.
                        if (dsTemp.ProjectMaterial.Where(r => r.Name == row.Name && r.Unit == row.Unit).First()["Quantity"] != DBNull.Value)
                            dsTemp.ProjectMaterial.Where(r => r.Name == row.Name && r.Unit == row.Unit).First().Quantity += row.Quantity;
                        else dsTemp.ProjectMaterial.Where(r => r.Name == row.Name && r.Unit == row.Unit).First().Quantity = row.Quantity;//如果是新值 直接修改

                    }
                }
                else
                {//如果没有 是插入
                    // No material with this Name and Unit yet, so a new row is built. Code comes
                    // from the norm row's MaterialCode.
                    var item = dsTemp.ProjectMaterial.NewProjectMaterialRow();
                    item.Name = row.Name;
                    item.MaterialId = materialId;//在当前rId的情况下 materialId增值 为了防止重复
                    item.ProjectId = rId;
                    item.Code = row.MaterialCode;
                    item.Unit = row.Unit;
                    // A null norm quantity stays null through the typed row's null setter rather
                    // than being assigned.
                    if (row["Quantity"] != DBNull.Value) item.Quantity = row.Quantity; else item.SetQuantityNull();
                    dsTemp.ProjectMaterial.AddProjectMaterialRow(item);
                    // Incremented only after an insert, so quantity merges into existing rows do
                    // not use up an Id.
                    materialId++;
                }
            }
        }
        /// <summary>
        /// EXCEL工作表设置
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="ds"></param>
        private static void GetTable(string strName, Bid.Bq.Model.dsBq ds)
        {

            // The order of Tables.Add here is the order of the worksheets for this unit. Every
            // unit gets these ten tables first. It then gets six 2013 tables or three 2012 tables,
            // so 16 or 13 sheets per unit in total.
            var dt = GetProjectMaterialTable(strName, ds);//2012分部材料
            dsSet.Tables.Add(dt);

            dt = GetProjectMeasureTable(strName, ds);
            dsSet.Tables.Add(dt);

            dt = GetProjectSubSegmentTable(strName, ds);//分部分项
            dsSet.Tables.Add(dt);

            dt = GetProjectFeeTable(strName, ds);
            dsSet.Tables.Add(dt);

            dt = GetDomainTable(strName, ds);
            dsSet.Tables.Add(dt);

            dt = GetProjectFeesTable(strName, ds);//2012规费
            dsSet.Tables.Add(dt);

            dt = GetProjectMajorTable(strName, ds);
            dsSet.Tables.Add(dt);

            dt = GetProjectOthersListTable(strName, ds);//2012项目其他项目清单
            dsSet.Tables.Add(dt);

            dt = GetProjectZLAmountlistTable(strName, ds);//2012暂列金额
            dsSet.Tables.Add(dt);

            dt = GetProjectMaterialProvisionalValuationTable(strName, ds);//2012材料价单
            dsSet.Tables.Add(dt);
            // The flag is global for the export, so every unit in one file uses the same branch.
            if (is2013QD)
            {
                dt = GetPriceListOfActionItemsTable(strName, ds);//单价措施项目清单与计价表  2013
                dsSet.Tables.Add(dt);

                dt = GetSumPriceListOfActionItemsTable(strName, ds);//总价措施项目清单与计价表  2013
                dsSet.Tables.Add(dt);

                dt = GetSum2013DayworkWorkTable(strName, ds);//2013规范计日工表
                dsSet.Tables.Add(dt);

                dt = GetSum2013GeneralContracting(strName, ds);//2013规范总承包服务费计价表
                dsSet.Tables.Add(dt);

                dt = GetSum2013ProfessionalEngineering(strName, ds);//2013规范专业工程暂估价及结算表
                dsSet.Tables.Add(dt);

                dt = GetSum2013MaterialZanguPrice(strName, ds);//2013规范材料(工程设备)暂估单价及调整表
                dsSet.Tables.Add(dt);
            }
            else
            {
                // The 2012 branch reads the day-work list and the two measure inventories that
                // LoopChild merged for the unit.
                dt = GetProjectCalculateDayListTable(strName, ds);//2012 计日工表
                dsSet.Tables.Add(dt);

                dt = GetProjectInventory1Table(strName, ds);//2012措施项目清单
                dsSet.Tables.Add(dt);

                dt = GetProjectInventory2Table(strName, ds);//2012措施项目清单
                dsSet.Tables.Add(dt);
            }
        }
        /// <summary>
        /// 评审材料表
        /// </summary>
        /// <param name="ds"></param>
        private static DataTable GetProjectMaterial(Bid.Bq.Model.dsBq ds)
        {
            // Builds one review-material table for the whole file with six text columns. Nulls are
            // written as empty strings.
            DataTable dtTemp = new DataTable();
            DataColumn columnTemp = null;
            columnTemp = dtTemp.Columns.Add("材料编码", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("材料名称", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("规格型号", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("单位", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("单价", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("产地", System.Type.GetType("System.String"));
            // Reads ds.Tables["Material"] unfiltered. It is called with the full loaded dataset,
            // so materials from every project appear together.
            foreach (Bid.Bq.Model.dsBq.MaterialRow row in ds.Tables["Material"].Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["材料编码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["材料名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["规格型号"] = row["Spec"] == System.DBNull.Value ? "" : row.Spec.ToString();
                dr["单位"] = row["Unit"] == System.DBNull.Value ? "" : row.Unit.ToString();
                dr["单价"] = row["UnitPrice"] == System.DBNull.Value ? "" : row.UnitPrice.ToString();
                dr["产地"] = row["Brand"] == System.DBNull.Value ? "" : row.Brand.ToString();
                dtTemp.Rows.Add(dr);
            }
            // This name has no unit label, so it appears only once in dsSet.
            dtTemp.TableName = "需随机抽取的评审材料及暂估材料清单价格表";
            return dtTemp;
        }

        /// <summary>
        /// Builds the unit cost summary with one row per ProjectFee row, using Name and Sum.
        /// </summary>
        private static System.Data.DataTable GetProjectFeeTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            DataColumn columnTemp = null;
            columnTemp = dtTemp.Columns.Add("汇总内容", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("金额（元）", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("其中:暂估价(元)", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectFeeRow row in ds.Tables["ProjectFee"].Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["汇总内容"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["金额（元）"] = row["Sum"] == System.DBNull.Value ? "" : row.Sum.ToString();
                // The provisional-price column is always written empty.
                dr["其中:暂估价(元)"] = "";
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "单位工程招标控制价与投标报价汇总表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the bill of quantities for the unit's QD subsegment rows. The rows appear in the
        /// order LoopChild merged them, which was ascending Code.
        /// </summary>
        private static System.Data.DataTable GetProjectSubSegmentTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            var dt = new DataTable();
            DataColumn columnTemp = null;
            columnTemp = dt.Columns.Add("项目编码", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("项目名称", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("项目特征描述", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("计量单位", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("工程数量", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("综合单价", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("综合合价", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("定额人工费", System.Type.GetType("System.String"));
            columnTemp = dt.Columns.Add("暂估价", System.Type.GetType("System.String"));
            // Every builder below follows the same pattern. It reads the typed column, writes ""
            // when the value is DBNull, and otherwise writes ToString(), so every output column
            // holds text.
            foreach (Bid.Bq.Model.dsBq.ProjectSubSegmentRow row in ds.Tables["ProjectSubSegment"].Rows)
            {
                DataRow dr = dt.NewRow();
                dr["项目编码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["项目特征描述"] = row["Feature"] == System.DBNull.Value ? "" : row.Feature.ToString();
                dr["计量单位"] = row["Unit"] == System.DBNull.Value ? "" : row.Unit.ToString();
                dr["工程数量"] = row["Quantities"] == System.DBNull.Value ? "" : row.Quantities.ToString();
                dr["综合单价"] = row["IntegratedUnitPrice"] == System.DBNull.Value ? "" : row.IntegratedUnitPrice.ToString();
                dr["综合合价"] = row["TotalPrice"] == System.DBNull.Value ? "" : row.TotalPrice.ToString();
                dr["定额人工费"] = row["HumanUnitPrice"] == System.DBNull.Value ? "" : row.HumanUnitPrice.ToString();
                // The provisional-price column is always written empty.
                dr["暂估价"] = "";
                dt.Rows.Add(dr);
            }
            dt.TableName = "分部分项工程量清单与计价表(" + strName + ")";
            return dt;
        }

        /// <summary>
        /// Builds the measure list. Only the Name of each ProjectMeasure row is carried over.
        /// </summary>
        private static System.Data.DataTable GetProjectMeasureTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            DataColumn columnTemp = null;
            columnTemp = dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("费率（%）", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("金额（元）", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("其中:定额人工费(元)", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectMeasureRow row in ds.Tables["ProjectMeasure"].Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                // Rate, amount and labor-cost columns stay empty for every row.
                dr["费率（%）"] = "";
                dr["金额（元）"] = "";
                dr["其中:定额人工费(元)"] = "";
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "工程措施项目清单(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the unit's material sheet from the unit copy of ProjectMaterial. That copy
        /// already includes the norm materials merged in by AppendNormProject.
        /// </summary>
        private static System.Data.DataTable GetProjectMaterialTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            DataColumn columnTemp = null;
            columnTemp = dtTemp.Columns.Add("材料代码", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("材料名称、规格、型号", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("单价(元)", System.Type.GetType("System.String"));
            columnTemp = dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            // Inserted norm materials are listed with their Code, Name and Unit. Their price
            // column shows "" whenever UnitPrice is null.
            foreach (Bid.Bq.Model.dsBq.ProjectMaterialRow row in ds.Tables["ProjectMaterial"].Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["材料代码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["材料名称、规格、型号"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["计量单位"] = row["Unit"] == System.DBNull.Value ? "" :row.Unit.ToString();
                dr["单价(元)"] = row["UnitPrice"] == System.DBNull.Value ? "" : row.UnitPrice.ToString();
                dr["备注"] = "";
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "评审材料及暂估价材料清单(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds a two-column name/content sheet from the unit's ProjectSetting rows.
        /// </summary>
        private static System.Data.DataTable GetDomainTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            var dt = new DataTable();
            dt.Columns.Add("名称", System.Type.GetType("System.String"));
            dt.Columns.Add("内容", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectSettingRow row in ds.ProjectSetting.Rows)
            {
                DataRow dr = dt.NewRow();
                dr["名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["内容"] = row["Content"] == System.DBNull.Value ? "" : row.Content.ToString();
                dt.Rows.Add(dr);
            }
            dt.TableName = "工程信息(" + strName + ")";
            return dt;
        }

        /// <summary>
        /// Builds the 2012 day-work sheet from ProjectCalculateDayList.
        /// </summary>
        private static System.Data.DataTable GetProjectCalculateDayListTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂定数量", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("综合单价", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("合价", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectCalculateDayListRow row in ds.ProjectCalculateDayList.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["单位"] = row["Unit"] == System.DBNull.Value ? "" : row.Unit.ToString();
                dr["暂定数量"] = row["Number"] == System.DBNull.Value ? "" : row.Number.ToString();
                dr["综合单价"] = row["Integrated"] == System.DBNull.Value ? "" : row.Integrated.ToString();
                dr["合价"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "计 日 工 表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the fees sheet. The column set depends on is2013QD, so calling it from outside an
        /// export uses whatever value the last export left in the flag.
        /// </summary>
        public static System.Data.DataTable GetProjectFeesTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计算基础", System.Type.GetType("System.String"));
            // The 2013 layout adds a calculation-base amount column between the base and the rate.
            // The column is filled from CalculateNum.
            if (is2013QD)
                dtTemp.Columns.Add("计算基数", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计算费率", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectFeesRow row in ds.ProjectFees.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["计算基础"] = row["CalculateBase"] == System.DBNull.Value ? "" : row.CalculateBase.ToString();
                // The cell is only written when the column was added above. Otherwise indexing by
                // this column name would fail.
                if (is2013QD)
                    dr["计算基数"] = row["CalculateNum"] == System.DBNull.Value ? "" : row.CalculateNum.ToString();
                dr["计算费率"] = row["Rate"] == System.DBNull.Value ? "" : row.Rate.ToString();
                dr["金额"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "规费与计价表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the first 2012 measure-item sheet from ProjectInventory1, one row per source row.
        /// </summary>
        public static System.Data.DataTable GetProjectInventory1Table(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计算基础", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("费率（%)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("定额人工费(元)", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectInventory1Row row in ds.ProjectInventory1.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["计算基础"] = row["CalculateBase"] == System.DBNull.Value ? "" : row.CalculateBase.ToString();
                dr["费率（%)"] = row["Rate"] == System.DBNull.Value ? "" : row.Rate.ToString();
                dr["金额(元)"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dr["定额人工费(元)"] = row["CostLabor"] == System.DBNull.Value ? "" : row.CostLabor.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "措施项目清单与计价表(一)(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the second 2012 measure-item sheet from ProjectInventory2. The measurement unit
        /// comes from the Prickle field.
        /// </summary>
        public static System.Data.DataTable GetProjectInventory2Table(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目编码", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("特征描述", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("工程数量", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("综合单价", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("合价", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("额定人工费", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectInventory2Row row in ds.ProjectInventory2.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目编码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["特征描述"] = row["Characteristic"] == System.DBNull.Value ? "" : row.Characteristic.ToString();
                dr["计量单位"] = row["Prickle"] == System.DBNull.Value ? "" : row.Prickle.ToString();
                dr["工程数量"] = row["ProjectNumber"] == System.DBNull.Value ? "" : row.ProjectNumber.ToString();
                dr["综合单价"] = row["ComprehensivePrice"] == System.DBNull.Value ? "" : row.ComprehensivePrice.ToString();
                dr["合价"] = row["AllPrice"] == System.DBNull.Value ? "" : row.AllPrice.ToString();
                dr["额定人工费"] = row["CostLabor"] == System.DBNull.Value ? "" : row.CostLabor.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "措施项目清单与计价表（二）(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the specialist-works provisional price sheet from ProjectMajor.
        /// </summary>
        public static System.Data.DataTable GetProjectMajorTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("工程内容", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectMajorRow row in ds.ProjectMajor.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["工程内容"] = row["Content"] == System.DBNull.Value ? "" : row.Content.ToString();
                dr["金额(元)"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dr["备注"] = row["Remark"] == System.DBNull.Value ? "" : row.Remark.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "专业工程暂估价表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the other-items summary. The 2012 layout has a unit column, while the 2013 layout
        /// has a settlement amount column after the amount.
        /// </summary>
        public static System.Data.DataTable GetProjectOthersListTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            // The column sets differ by format. The row writes below repeat the same flag checks,
            // so they only touch columns that exist.
            if (!is2013QD)
                dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额(元)", System.Type.GetType("System.String"));
            // Filled from SettlementAmount, and only in the 2013 layout.
            if (is2013QD)
                dtTemp.Columns.Add("结算金额（元）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectOthersListRow row in ds.ProjectOthersList.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                if (!is2013QD)
                    dr["计量单位"] = row["Prickle"] == System.DBNull.Value ? "" : row.Prickle.ToString();
                dr["金额(元)"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                if (is2013QD)
                    dr["结算金额（元）"] = row["SettlementAmount"] == System.DBNull.Value ? "" : row.SettlementAmount.ToString();
                dr["备注"] = row["Remark"] == System.DBNull.Value ? "" : row.Remark.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "其他项目清单与计价汇总表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the provisional sums sheet from ProjectZLAmountlist. The amount comes from
        /// ZLMoney.
        /// </summary>
        public static System.Data.DataTable GetProjectZLAmountlistTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂列金额", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.ProjectZLAmountlistRow row in ds.ProjectZLAmountlist.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["计量单位"] = row["Prickle"] == System.DBNull.Value ? "" : row.Prickle.ToString();
                dr["暂列金额"] = row["ZLMoney"] == System.DBNull.Value ? "" : row.ZLMoney.ToString();
                dr["备注"] = row["Remark"] == System.DBNull.Value ? "" : row.Remark.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "暂列金额明细表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the 2012 provisional material price sheet from MaterialProvisionalValuationTable.
        /// </summary>
        public static System.Data.DataTable GetProjectMaterialProvisionalValuationTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("材料名称、规格、型号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("单价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.MaterialProvisionalValuationTableRow row in ds.MaterialProvisionalValuationTable.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["材料名称、规格、型号"] = row["MaterialName"] == System.DBNull.Value ? "" : row.MaterialName.ToString();
                dr["计量单位"] = row["UnitsOfMeasurement"] == System.DBNull.Value ? "" : row.UnitsOfMeasurement.ToString();
                dr["单价(元)"] = row["UnitPrice"] == System.DBNull.Value ? "" : row.UnitPrice.ToString();
                dr["备注"] = row["Remark"] == System.DBNull.Value ? "" : row.Remark.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "材料暂估价表(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the 2013 unit-price measure sheet from PriceListOfActionItems1, with ten text
        /// columns.
        /// </summary>
        public static System.Data.DataTable GetPriceListOfActionItemsTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目编码", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目特征描述", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("工程量", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("综合单价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("综合合价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("定额人工费(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂估价(元)", System.Type.GetType("System.String"));
            // The provisional-price column is filled from CostLaborZg.
            foreach (Bid.Bq.Model.dsBq.PriceListOfActionItems1Row row in ds.PriceListOfActionItems1.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目编码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["项目特征描述"] = row["Characteristic"] == System.DBNull.Value ? "" : row.Characteristic.ToString();
                dr["计量单位"] = row["Prickle"] == System.DBNull.Value ? "" : row.Prickle.ToString();
                dr["工程量"] = row["ProjectNumber"] == System.DBNull.Value ? "" : row.ProjectNumber.ToString();
                dr["综合单价(元)"] = row["ComprehensivePrice"] == System.DBNull.Value ? "" : row.ComprehensivePrice.ToString();
                dr["综合合价(元)"] = row["AllPrice"] == System.DBNull.Value ? "" : row.AllPrice.ToString();
                dr["定额人工费(元)"] = row["CostLabor"] == System.DBNull.Value ? "" : row.CostLabor.ToString();
                dr["暂估价(元)"] = row["CostLaborZg"] == System.DBNull.Value ? "" : row.CostLaborZg.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "单价措施项目清单与计价表(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the 2013 total-price measure sheet from PriceListOfActionItems2.
        /// </summary>
        public static System.Data.DataTable GetSumPriceListOfActionItemsTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目编码", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计算基础", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("费率（%）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额（元）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("调整费率(%)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("调整后金额(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq.PriceListOfActionItems2Row row in ds.PriceListOfActionItems2.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["CodeNumber"] == System.DBNull.Value ? "" : row.CodeNumber.ToString();
                dr["项目编码"] = row["Code"] == System.DBNull.Value ? "" : row.Code.ToString();
                dr["项目名称"] = row["Name"] == System.DBNull.Value ? "" : row.Name.ToString();
                dr["计算基础"] = row["CalculateBase"] == System.DBNull.Value ? "" : row.CalculateBase.ToString();
                dr["费率（%）"] = row["Rate"] == System.DBNull.Value ? "" : row.Rate.ToString();
                dr["金额（元）"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dr["调整费率(%)"] = row["CostLabor"] == System.DBNull.Value ? "" : row.CostLabor.ToString();
                dr["调整后金额(元)"] = row["NewMoney"] == System.DBNull.Value ? "" : row.NewMoney.ToString();
                dr["备注"] = row["Remark"] == System.DBNull.Value ? "" : row.Remark.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "总价措施项目清单计价表(" + strName + ")";
            return dtTemp;
        }

        /// <summary>
        /// Builds the 2013 day-work sheet. It has tentative and actual quantity and price columns
        /// taken from _2013DayworkWorkTable.
        /// </summary>
        public static System.Data.DataTable GetSum2013DayworkWorkTable(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("编号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂定数量", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("实际数量", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("综合单价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂定合价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("实际合价(元)", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq._2013DayworkWorkTableRow row in ds._2013DayworkWorkTable.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["编号"] = row["DaryworkId"] == System.DBNull.Value ? "" : row.DaryworkId.ToString();
                dr["项目名称"] = row["ProjectName"] == System.DBNull.Value ? "" : row.ProjectName.ToString();
                dr["单位"] = row["Unit"] == System.DBNull.Value ? "" : row.Unit.ToString();
                dr["暂定数量"] = row["TentativeNumber"] == System.DBNull.Value ? "" : row.TentativeNumber.ToString();
                dr["实际数量"] = row["TheActual"] == System.DBNull.Value ? "" : row.TheActual.ToString();
                dr["综合单价(元)"] = row["IntegratedUnit"] == System.DBNull.Value ? "" : row.IntegratedUnit.ToString();
                dr["暂定合价(元)"] = row["PriceTentative"] == System.DBNull.Value ? "" : row.PriceTentative.ToString();
                dr["实际合价(元)"] = row["PriceActual"] == System.DBNull.Value ? "" : row.PriceActual.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "2013规范计日工表(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the 2013 general-contracting service fee sheet from _2013GeneralContracting.
        /// </summary>
        public static System.Data.DataTable GetSum2013GeneralContracting(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目价值(元）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("服务内容", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计算基础", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("费率（%）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("金额（元）", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq._2013GeneralContractingRow row in ds._2013GeneralContracting.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["GeneralId"] == System.DBNull.Value ? "" : row.GeneralId.ToString();
                dr["项目名称"] = row["ProjectName"] == System.DBNull.Value ? "" : row.ProjectName.ToString();
                dr["项目价值(元）"] = row["ProjectValue"] == System.DBNull.Value ? "" : row.ProjectValue.ToString();
                dr["服务内容"] = row["Services"] == System.DBNull.Value ? "" : row.Services.ToString();
                dr["计算基础"] = row["CalculatedOn"] == System.DBNull.Value ? "" : row.CalculatedOn.ToString();
                dr["费率（%）"] = row["Rates"] == System.DBNull.Value ? "" : row.Rates.ToString();
                dr["金额（元）"] = row["Money"] == System.DBNull.Value ? "" : row.Money.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "2013规范总承包服务费计价表(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the 2013 specialist-works provisional and settlement sheet from
        /// _2013ProfessionalEngineering.
        /// </summary>
        public static System.Data.DataTable GetSum2013ProfessionalEngineering(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("项目名称", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("工程内容", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂估金额(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("结算金额(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("差额±（元）", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq._2013ProfessionalEngineeringRow row in ds._2013ProfessionalEngineering.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["ProfessionalId"] == System.DBNull.Value ? "" : row.ProfessionalId.ToString();
                dr["项目名称"] = row["ProjectName"] == System.DBNull.Value ? "" : row.ProjectName.ToString();
                dr["工程内容"] = row["Engineeringcontent"] == System.DBNull.Value ? "" : row.Engineeringcontent.ToString();
                dr["暂估金额(元)"] = row["ProvisionalAmounts"] == System.DBNull.Value ? "" : row.ProvisionalAmounts.ToString();
                dr["结算金额(元)"] = row["SettlementAmount"] == System.DBNull.Value ? "" : row.SettlementAmount.ToString();
                dr["差额±（元）"] = row["Difference"] == System.DBNull.Value ? "" : row.Difference.ToString();
                dr["备注"] = row["Rek"] == System.DBNull.Value ? "" : row.Rek.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "2013规范专业工程暂估价及结算表(" + strName + ")";
            return dtTemp;
        }
        /// <summary>
        /// Builds the 2013 material and equipment provisional price adjustment sheet. It has twelve
        /// text columns taken from _2013MaterialZanguPrice.
        /// </summary>
        public static System.Data.DataTable GetSum2013MaterialZanguPrice(string strName, Bid.Bq.Model.dsBq ds)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("序号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("材料(工程设备)名称、规格、型号", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("计量单位", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("数量暂估", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("数量确认", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂估单价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("确认单价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("暂估合价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("确认合价(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("单价差额±(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("合价差额±(元)", System.Type.GetType("System.String"));
            dtTemp.Columns.Add("备注", System.Type.GetType("System.String"));
            foreach (Bid.Bq.Model.dsBq._2013MaterialZanguPriceRow row in ds._2013MaterialZanguPrice.Rows)
            {
                DataRow dr = dtTemp.NewRow();
                dr["序号"] = row["MaterialZnguPriceId"] == System.DBNull.Value ? "" : row.MaterialZnguPriceId.ToString();
                dr["材料(工程设备)名称、规格、型号"] = row["Specification"] == System.DBNull.Value ? "" : row.Specification.ToString();
                dr["计量单位"] = row["Unit"] == System.DBNull.Value ? "" : row.Unit.ToString();
                dr["数量暂估"] = row["QuantityZangu"] == System.DBNull.Value ? "" : row.QuantityZangu.ToString();
                dr["数量确认"] = row["QuantityYes"] == System.DBNull.Value ? "" : row.QuantityYes.ToString();
                dr["暂估单价(元)"] = row["PriceZangu"] == System.DBNull.Value ? "" : row.PriceZangu.ToString();
                dr["确认单价(元)"] = row["PriceYes"] == System.DBNull.Value ? "" : row.PriceYes.ToString();
                dr["暂估合价(元)"] = row["CoPriceZangu"] == System.DBNull.Value ? "" : row.CoPriceZangu.ToString();
                dr["确认合价(元)"] = row["CoPriceYes"] == System.DBNull.Value ? "" : row.CoPriceYes.ToString();
                dr["单价差额±(元)"] = row["DifferencePrice"] == System.DBNull.Value ? "" : row.DifferencePrice.ToString();
                dr["合价差额±(元)"] = row["DifferenceSumPrice"] == System.DBNull.Value ? "" : row.DifferenceSumPrice.ToString();
                dr["备注"] = row["Rek"] == System.DBNull.Value ? "" : row.Rek.ToString();
                dtTemp.Rows.Add(dr);
            }
            dtTemp.TableName = "2013规范材料(工程设备)暂估单价及调整表(" + strName + ")";
            return dtTemp;
        }
        #endregion

        #region Excel 操作写文件写文件
        /// <summary>
        /// 写入到XCEL工作簿
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="fileName"></param>
        private static void ToExcelSheet(DataSet ds, string fileName)
        {
            // Asks for a target path, then writes each DataTable of ds to its own worksheet
            // through Excel COM automation. The result is saved in the Excel 97-2003 .xls format.
            SaveFileDialog excelSaveFileDialog = new SaveFileDialog();
            excelSaveFileDialog.DefaultExt = "xls";
            excelSaveFileDialog.Filter = "Excel文件|*.xls";
            excelSaveFileDialog.FileName = fileName;
            excelSaveFileDialog.ShowDialog();
            // When the dialog is cancelled, FileName keeps the default name passed in.
            fileName = excelSaveFileDialog.FileName;

            // A full path picked in the dialog contains the drive colon. A value without one, such
            // as the unchanged default "清单文件", ends the export silently.
            if (fileName.IndexOf(":") < 0) return;
            Microsoft.Office.Interop.Excel.Application xlApp;
            try
            {
                // Creating the Excel application object fails when Excel automation is not
                // available on the machine. The catch then reports it to the user and nothing is
                // written.
                xlApp = new Microsoft.Office.Interop.Excel.Application();
            }
            catch
            {
                // The message asks the user to install Excel.
                AppClient.ShowMsg("无法创建Excel对象，可能您的电脑未安装Excel，请安装Excel!");
                return;
            }

            // A blank workbook is created with Excel's default sheets. The data sheets are added
            // to it below.
            Microsoft.Office.Interop.Excel.Workbook wBook = xlApp.Workbooks.Add(Type.Missing); //创建工作簿（WorkBook：即Excel文件主体本身）
            // Turns off Excel prompts, such as the overwrite question SaveAs would otherwise show
            // when the chosen file already exists.
            xlApp.DisplayAlerts = false;
            
            Microsoft.Office.Interop.Excel.Worksheet wSheet;

            Microsoft.Office.Interop.Excel.Range range;

            // This loop variable is local and hides the static unit counter. It is the table's
            // position in ds. Worksheets.Add with no position inserts the new sheet before the
            // active one and makes it active. Walking from the last table to the first therefore
            // leaves the sheets in the same order as the tables.
            for (int i = ds.Tables.Count - 1; i >= 0; i--) //这是我要录到excel里的数据，写这个循环备用
            {
                // A sheet is added for every table.
                wSheet = wBook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                if (ds.Tables[i] != null)
                {
                    //sheetName 当中不能有特殊字符
                    string sheetName = ds.Tables[i].TableName.Replace(":", "").Replace("?", "").Replace("*", "").Replace("\\", "").Replace("/", "").Replace("[", "").Replace("]", "");
                    // A fallback name is used when nothing is left after stripping. With its GUID
                    // it is 40 characters long, so the next step always shortens it.
                    if (string.IsNullOrWhiteSpace(sheetName)) sheetName = "没有名称" + Guid.NewGuid().ToString();
                    // Excel sheet names may have at most 31 characters. Longer names keep their
                    // first 26 characters plus the table position. For example, a 45-character
                    // name for table 7 becomes 26 characters followed by "7". The suffix keeps
                    // shortened names apart when their first 26 characters are the same.
                    if (sheetName.Length > 31) sheetName = sheetName.Substring(0, 26) + i.ToString();
                    // Assigning a name that another sheet in the workbook already has makes Excel
                    // raise an error here.
                    wSheet.Name = sheetName;
                    // Row 1 holds the title across the merged cells A1 to D1.
                    wSheet.Range["A1", "D1"].Merge(Type.Missing);
                    // The title keeps the full table name, even when the sheet tab name was
                    // stripped or shortened.
                    wSheet.Cells[1, 1] = ds.Tables[i].TableName;
                    // Row 2 holds the column headers. They are shaded with palette index 15 and
                    // set bold.
                    for (int j = 0; j < ds.Tables[i].Columns.Count; j++)
                    {
                        wSheet.Cells[2, j + 1] = ds.Tables[i].Columns[j].ColumnName;
                        range = wSheet.Cells[2, j + 1];
                        range.Interior.ColorIndex = 15;//背景色
                        range.Font.Bold = true; //font be black and bold
                        // Text format keeps values such as codes with leading zeros exactly as
                        // written.
                        range.NumberFormatLocal = "@";//文本格式
                        range.ColumnWidth = 15;
                    }
                    // Data starts on row 3. For example, row r = 0 and column j = 2 of a table
                    // land in cell C3.
                    for (int r = 0; r < ds.Tables[i].Rows.Count; r++)
                    {
                        for (int j = 0; j < ds.Tables[i].Columns.Count; j++)
                        {
                            // A leading apostrophe makes Excel store the value as text instead of
                            // converting it to a number or a date. Every value is written this
                            // way.
                            wSheet.Cells[r + 3, j + 1] = "'" + ds.Tables[i].Rows[r][j];
                        }
                        // Processes pending window messages after each row, so the form stays
                        // responsive during a long export.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                // Runs after the fixed width of 15 set on the headers, so the final column widths
                // fit the content.
                wSheet.Columns.EntireColumn.AutoFit();//自动调整宽度
                // Marks the workbook as having no unsaved changes.
                wBook.Saved = true;
            }

            // The format is xlExcel8, the .xls format that matches the dialog's filter and default
            // extension.
            wBook.SaveAs(fileName, Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            // The workbook is already saved, so closing it with default arguments does not prompt.
            wBook.Close(Type.Missing, Type.Missing, Type.Missing);

            // Quits the Excel instance that was started above, but only after the save and close
            // have finished.
            xlApp.Quit();
            AppClient.ShowMsg("文件导出成功!");
            // Forces a collection after the COM calls, so the runtime wrappers that still
            // reference Excel objects can be released.
            GC.Collect();
        }
        #endregion

    }
}
