using System;
using System.Data;
using System.Reflection;

namespace Bid.Bq.Model
{
	/// <summary>
	/// Typed DataSet of the bill of quantities (清单). Columns read only as text are strings.
	/// </summary>
	public class dsBq : DataSet
	{
		public dsBq()
		{
			DataSetName = "dsBq";
			Tables.AddRange(new DataTable[] {
				Project = new ProjectDataTable(), Material = new MaterialDataTable(), ProjectFee = new ProjectFeeDataTable(),
				ProjectSubSegment = new ProjectSubSegmentDataTable(), ProjectMeasure = new ProjectMeasureDataTable(),
				ProjectMaterial = new ProjectMaterialDataTable(), NormProject = new NormProjectDataTable(),
				ProjectSetting = new ProjectSettingDataTable(), ProjectCalculateDayList = new ProjectCalculateDayListDataTable(),
				ProjectFees = new ProjectFeesDataTable(), ProjectInventory1 = new ProjectInventory1DataTable(),
				ProjectInventory2 = new ProjectInventory2DataTable(), ProjectMajor = new ProjectMajorDataTable(),
				ProjectOthersList = new ProjectOthersListDataTable(), ProjectZLAmountlist = new ProjectZLAmountlistDataTable(),
				MaterialProvisionalValuationTable = new MaterialProvisionalValuationTableDataTable(),
				PriceListOfActionItems1 = new PriceListOfActionItems1DataTable(), PriceListOfActionItems2 = new PriceListOfActionItems2DataTable(),
				_2013DayworkWorkTable = new _2013DayworkWorkTableDataTable(), _2013GeneralContracting = new _2013GeneralContractingDataTable(),
				_2013MaterialZanguPrice = new _2013MaterialZanguPriceDataTable(), _2013ProfessionalEngineering = new _2013ProfessionalEngineeringDataTable() });
		}

		public ProjectDataTable Project { get; private set; }
		public MaterialDataTable Material { get; private set; }
		public ProjectFeeDataTable ProjectFee { get; private set; }
		public ProjectSubSegmentDataTable ProjectSubSegment { get; private set; }
		public ProjectMeasureDataTable ProjectMeasure { get; private set; }
		public ProjectMaterialDataTable ProjectMaterial { get; private set; }
		public NormProjectDataTable NormProject { get; private set; }
		public ProjectSettingDataTable ProjectSetting { get; private set; }
		public ProjectCalculateDayListDataTable ProjectCalculateDayList { get; private set; }
		public ProjectFeesDataTable ProjectFees { get; private set; }
		public ProjectInventory1DataTable ProjectInventory1 { get; private set; }
		public ProjectInventory2DataTable ProjectInventory2 { get; private set; }
		public ProjectMajorDataTable ProjectMajor { get; private set; }
		public ProjectOthersListDataTable ProjectOthersList { get; private set; }
		public ProjectZLAmountlistDataTable ProjectZLAmountlist { get; private set; }
		public MaterialProvisionalValuationTableDataTable MaterialProvisionalValuationTable { get; private set; }
		public PriceListOfActionItems1DataTable PriceListOfActionItems1 { get; private set; }
		public PriceListOfActionItems2DataTable PriceListOfActionItems2 { get; private set; }
		public _2013DayworkWorkTableDataTable _2013DayworkWorkTable { get; private set; }
		public _2013GeneralContractingDataTable _2013GeneralContracting { get; private set; }
		public _2013MaterialZanguPriceDataTable _2013MaterialZanguPrice { get; private set; }
		public _2013ProfessionalEngineeringDataTable _2013ProfessionalEngineering { get; private set; }

		/// <summary>
		/// A table of typed rows. Columns are given as "Name" (string), "Name:int" or "Name:decimal".
		/// </summary>
		public abstract class BqDataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
		{
			protected BqDataTable(string name, string columns)
			{
				TableName = name;
				foreach (string column in columns.Split(' '))
				{
					string[] parts = column.Split(':');
					Type type = parts.Length == 1 ? typeof(string) : parts[1] == "int" ? typeof(int) : typeof(decimal);
					Columns.Add(parts[0], type);
				}
			}

			protected override Type GetRowType()
			{
				return typeof(TRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return (DataRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
			}
		}

		public abstract class BqRow : DataRow
		{
			protected BqRow(DataRowBuilder builder) : base(builder)
			{
			}

			protected string S(string column) { return (string)this[column]; }
			protected int I(string column) { return (int)this[column]; }
			protected decimal D(string column) { return (decimal)this[column]; }
		}

		public class ProjectDataTable : BqDataTable<ProjectRow> { public ProjectDataTable() : base("Project", "ProjectId:int ParentId:int Name") { } }
		public class ProjectRow : BqRow
		{
			internal ProjectRow(DataRowBuilder b) : base(b) { }
			public int ProjectId { get { return I("ProjectId"); } }
			public int ParentId { get { return I("ParentId"); } }
			public string Name { get { return S("Name"); } }
		}

		public class MaterialDataTable : BqDataTable<MaterialRow> { public MaterialDataTable() : base("Material", "Code Name Spec Unit UnitPrice Brand") { } }
		public class MaterialRow : BqRow
		{
			internal MaterialRow(DataRowBuilder b) : base(b) { }
			public string Code { get { return S("Code"); } }
			public string Name { get { return S("Name"); } }
			public string Spec { get { return S("Spec"); } }
			public string Unit { get { return S("Unit"); } }
			public string UnitPrice { get { return S("UnitPrice"); } }
			public string Brand { get { return S("Brand"); } }
		}

		public class ProjectFeeDataTable : BqDataTable<ProjectFeeRow> { public ProjectFeeDataTable() : base("ProjectFee", "ProjectId:int Name Sum") { } }
		public class ProjectFeeRow : BqRow
		{
			internal ProjectFeeRow(DataRowBuilder b) : base(b) { }
			public string Name { get { return S("Name"); } }
			public string Sum { get { return S("Sum"); } }
		}

		public class ProjectSubSegmentDataTable : BqDataTable<ProjectSubSegmentRow> { public ProjectSubSegmentDataTable() : base("ProjectSubSegment", "ProjectId:int Type Code Name Feature Unit Quantities IntegratedUnitPrice TotalPrice HumanUnitPrice") { } }
		public class ProjectSubSegmentRow : BqRow
		{
			internal ProjectSubSegmentRow(DataRowBuilder b) : base(b) { }
			public string Code { get { return S("Code"); } }
			public string Name { get { return S("Name"); } }
			public string Feature { get { return S("Feature"); } }
			public string Unit { get { return S("Unit"); } }
			public string Quantities { get { return S("Quantities"); } }
			public string IntegratedUnitPrice { get { return S("IntegratedUnitPrice"); } }
			public string TotalPrice { get { return S("TotalPrice"); } }
			public string HumanUnitPrice { get { return S("HumanUnitPrice"); } }
		}

		public class ProjectMeasureDataTable : BqDataTable<ProjectMeasureRow> { public ProjectMeasureDataTable() : base("ProjectMeasure", "projectMeasureId:int Name") { } }
		public class ProjectMeasureRow : BqRow
		{
			internal ProjectMeasureRow(DataRowBuilder b) : base(b) { }
			public string Name { get { return S("Name"); } }
		}

		public class ProjectMaterialDataTable : BqDataTable<ProjectMaterialRow>
		{
			public ProjectMaterialDataTable() : base("ProjectMaterial", "MaterialId:int ProjectId:int Code Name Unit Quantity:decimal UnitPrice") { }
			public ProjectMaterialRow NewProjectMaterialRow() { return (ProjectMaterialRow)NewRow(); }
			public void AddProjectMaterialRow(ProjectMaterialRow row) { Rows.Add(row); }
		}
		public class ProjectMaterialRow : BqRow
		{
			internal ProjectMaterialRow(DataRowBuilder b) : base(b) { }
			public int MaterialId { get { return I("MaterialId"); } set { this["MaterialId"] = value; } }
			public int ProjectId { get { return I("ProjectId"); } set { this["ProjectId"] = value; } }
			public string Code { get { return S("Code"); } set { this["Code"] = value; } }
			public string Name { get { return S("Name"); } set { this["Name"] = value; } }
			public string Unit { get { return S("Unit"); } set { this["Unit"] = value; } }
			public decimal Quantity { get { return D("Quantity"); } set { this["Quantity"] = value; } }
			public string UnitPrice { get { return S("UnitPrice"); } }
			public void SetQuantityNull() { this["Quantity"] = DBNull.Value; }
		}

		public class NormProjectDataTable : BqDataTable<NormProjectRow> { public NormProjectDataTable() : base("NormProject", "ProjectId:int Class:int Name Unit MaterialCode Quantity:decimal") { } }
		public class NormProjectRow : BqRow
		{
			internal NormProjectRow(DataRowBuilder b) : base(b) { }
			public int ProjectId { get { return I("ProjectId"); } }
			public int Class { get { return I("Class"); } }
			public string Name { get { return S("Name"); } }
			public string Unit { get { return S("Unit"); } }
			public string MaterialCode { get { return S("MaterialCode"); } }
			public decimal Quantity { get { return D("Quantity"); } }
		}

		public class ProjectSettingDataTable : BqDataTable<ProjectSettingRow> { public ProjectSettingDataTable() : base("ProjectSetting", "ProjectId:int Name Content") { } }
		public class ProjectSettingRow : BqRow
		{
			internal ProjectSettingRow(DataRowBuilder b) : base(b) { }
			public string Name { get { return S("Name"); } }
			public string Content { get { return S("Content"); } }
		}

		public class ProjectCalculateDayListDataTable : BqDataTable<ProjectCalculateDayListRow> { public ProjectCalculateDayListDataTable() : base("ProjectCalculateDayList", "ProjectId:int CodeNumber Name Unit Number Integrated Money") { } }
		public class ProjectCalculateDayListRow : BqRow
		{
			internal ProjectCalculateDayListRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string Unit { get { return S("Unit"); } }
			public string Number { get { return S("Number"); } }
			public string Integrated { get { return S("Integrated"); } }
			public string Money { get { return S("Money"); } }
		}

		public class ProjectFeesDataTable : BqDataTable<ProjectFeesRow> { public ProjectFeesDataTable() : base("ProjectFees", "ProjectId:int CodeNumber Name CalculateBase CalculateNum Rate Money") { } }
		public class ProjectFeesRow : BqRow
		{
			internal ProjectFeesRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string CalculateBase { get { return S("CalculateBase"); } }
			public string CalculateNum { get { return S("CalculateNum"); } }
			public string Rate { get { return S("Rate"); } }
			public string Money { get { return S("Money"); } }
		}

		public class ProjectInventory1DataTable : BqDataTable<ProjectInventory1Row> { public ProjectInventory1DataTable() : base("ProjectInventory1", "ProjectId:int CodeNumber Name CalculateBase Rate Money CostLabor") { } }
		public class ProjectInventory1Row : BqRow
		{
			internal ProjectInventory1Row(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string CalculateBase { get { return S("CalculateBase"); } }
			public string Rate { get { return S("Rate"); } }
			public string Money { get { return S("Money"); } }
			public string CostLabor { get { return S("CostLabor"); } }
		}

		public class ProjectInventory2DataTable : BqDataTable<ProjectInventory2Row> { public ProjectInventory2DataTable() : base("ProjectInventory2", "ProjectId:int CodeNumber Code Name Characteristic Prickle ProjectNumber ComprehensivePrice AllPrice CostLabor") { } }
		public class ProjectInventory2Row : BqRow
		{
			internal ProjectInventory2Row(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Code { get { return S("Code"); } }
			public string Name { get { return S("Name"); } }
			public string Characteristic { get { return S("Characteristic"); } }
			public string Prickle { get { return S("Prickle"); } }
			public string ProjectNumber { get { return S("ProjectNumber"); } }
			public string ComprehensivePrice { get { return S("ComprehensivePrice"); } }
			public string AllPrice { get { return S("AllPrice"); } }
			public string CostLabor { get { return S("CostLabor"); } }
		}

		public class ProjectMajorDataTable : BqDataTable<ProjectMajorRow> { public ProjectMajorDataTable() : base("ProjectMajor", "ProjectId:int CodeNumber Name Content Money Remark") { } }
		public class ProjectMajorRow : BqRow
		{
			internal ProjectMajorRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string Content { get { return S("Content"); } }
			public string Money { get { return S("Money"); } }
			public string Remark { get { return S("Remark"); } }
		}

		public class ProjectOthersListDataTable : BqDataTable<ProjectOthersListRow> { public ProjectOthersListDataTable() : base("ProjectOthersList", "ProjectId:int CodeNumber Name Prickle Money SettlementAmount Remark") { } }
		public class ProjectOthersListRow : BqRow
		{
			internal ProjectOthersListRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string Prickle { get { return S("Prickle"); } }
			public string Money { get { return S("Money"); } }
			public string SettlementAmount { get { return S("SettlementAmount"); } }
			public string Remark { get { return S("Remark"); } }
		}

		public class ProjectZLAmountlistDataTable : BqDataTable<ProjectZLAmountlistRow> { public ProjectZLAmountlistDataTable() : base("ProjectZLAmountlist", "ProjectId:int CodeNumber Name Prickle ZLMoney Remark") { } }
		public class ProjectZLAmountlistRow : BqRow
		{
			internal ProjectZLAmountlistRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Name { get { return S("Name"); } }
			public string Prickle { get { return S("Prickle"); } }
			public string ZLMoney { get { return S("ZLMoney"); } }
			public string Remark { get { return S("Remark"); } }
		}

		public class MaterialProvisionalValuationTableDataTable : BqDataTable<MaterialProvisionalValuationTableRow> { public MaterialProvisionalValuationTableDataTable() : base("MaterialProvisionalValuationTable", "ProjectId:int CodeNumber MaterialName UnitsOfMeasurement UnitPrice Remark") { } }
		public class MaterialProvisionalValuationTableRow : BqRow
		{
			internal MaterialProvisionalValuationTableRow(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string MaterialName { get { return S("MaterialName"); } }
			public string UnitsOfMeasurement { get { return S("UnitsOfMeasurement"); } }
			public string UnitPrice { get { return S("UnitPrice"); } }
			public string Remark { get { return S("Remark"); } }
		}

		public class PriceListOfActionItems1DataTable : BqDataTable<PriceListOfActionItems1Row> { public PriceListOfActionItems1DataTable() : base("PriceListOfActionItems1", "ProjectId:int CodeNumber Code Name Characteristic Prickle ProjectNumber ComprehensivePrice AllPrice CostLabor CostLaborZg") { } }
		public class PriceListOfActionItems1Row : BqRow
		{
			internal PriceListOfActionItems1Row(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Code { get { return S("Code"); } }
			public string Name { get { return S("Name"); } }
			public string Characteristic { get { return S("Characteristic"); } }
			public string Prickle { get { return S("Prickle"); } }
			public string ProjectNumber { get { return S("ProjectNumber"); } }
			public string ComprehensivePrice { get { return S("ComprehensivePrice"); } }
			public string AllPrice { get { return S("AllPrice"); } }
			public string CostLabor { get { return S("CostLabor"); } }
			public string CostLaborZg { get { return S("CostLaborZg"); } }
		}

		public class PriceListOfActionItems2DataTable : BqDataTable<PriceListOfActionItems2Row> { public PriceListOfActionItems2DataTable() : base("PriceListOfActionItems2", "ProjectId:int CodeNumber Code Name CalculateBase Rate Money CostLabor NewMoney Remark") { } }
		public class PriceListOfActionItems2Row : BqRow
		{
			internal PriceListOfActionItems2Row(DataRowBuilder b) : base(b) { }
			public string CodeNumber { get { return S("CodeNumber"); } }
			public string Code { get { return S("Code"); } }
			public string Name { get { return S("Name"); } }
			public string CalculateBase { get { return S("CalculateBase"); } }
			public string Rate { get { return S("Rate"); } }
			public string Money { get { return S("Money"); } }
			public string CostLabor { get { return S("CostLabor"); } }
			public string NewMoney { get { return S("NewMoney"); } }
			public string Remark { get { return S("Remark"); } }
		}

		public class _2013DayworkWorkTableDataTable : BqDataTable<_2013DayworkWorkTableRow> { public _2013DayworkWorkTableDataTable() : base("_2013DayworkWorkTable", "ProjectId:int DaryworkId ProjectName Unit TentativeNumber TheActual IntegratedUnit PriceTentative PriceActual") { } }
		public class _2013DayworkWorkTableRow : BqRow
		{
			internal _2013DayworkWorkTableRow(DataRowBuilder b) : base(b) { }
			public string DaryworkId { get { return S("DaryworkId"); } }
			public string ProjectName { get { return S("ProjectName"); } }
			public string Unit { get { return S("Unit"); } }
			public string TentativeNumber { get { return S("TentativeNumber"); } }
			public string TheActual { get { return S("TheActual"); } }
			public string IntegratedUnit { get { return S("IntegratedUnit"); } }
			public string PriceTentative { get { return S("PriceTentative"); } }
			public string PriceActual { get { return S("PriceActual"); } }
		}

		public class _2013GeneralContractingDataTable : BqDataTable<_2013GeneralContractingRow> { public _2013GeneralContractingDataTable() : base("_2013GeneralContracting", "ProjectId:int GeneralId ProjectName ProjectValue Services CalculatedOn Rates Money") { } }
		public class _2013GeneralContractingRow : BqRow
		{
			internal _2013GeneralContractingRow(DataRowBuilder b) : base(b) { }
			public string GeneralId { get { return S("GeneralId"); } }
			public string ProjectName { get { return S("ProjectName"); } }
			public string ProjectValue { get { return S("ProjectValue"); } }
			public string Services { get { return S("Services"); } }
			public string CalculatedOn { get { return S("CalculatedOn"); } }
			public string Rates { get { return S("Rates"); } }
			public string Money { get { return S("Money"); } }
		}

		public class _2013MaterialZanguPriceDataTable : BqDataTable<_2013MaterialZanguPriceRow> { public _2013MaterialZanguPriceDataTable() : base("_2013MaterialZanguPrice", "ProjectId:int MaterialZnguPriceId Specification Unit QuantityZangu QuantityYes PriceZangu PriceYes CoPriceZangu CoPriceYes DifferencePrice DifferenceSumPrice Rek") { } }
		public class _2013MaterialZanguPriceRow : BqRow
		{
			internal _2013MaterialZanguPriceRow(DataRowBuilder b) : base(b) { }
			public string MaterialZnguPriceId { get { return S("MaterialZnguPriceId"); } }
			public string Specification { get { return S("Specification"); } }
			public string Unit { get { return S("Unit"); } }
			public string QuantityZangu { get { return S("QuantityZangu"); } }
			public string QuantityYes { get { return S("QuantityYes"); } }
			public string PriceZangu { get { return S("PriceZangu"); } }
			public string PriceYes { get { return S("PriceYes"); } }
			public string CoPriceZangu { get { return S("CoPriceZangu"); } }
			public string CoPriceYes { get { return S("CoPriceYes"); } }
			public string DifferencePrice { get { return S("DifferencePrice"); } }
			public string DifferenceSumPrice { get { return S("DifferenceSumPrice"); } }
			public string Rek { get { return S("Rek"); } }
		}

		public class _2013ProfessionalEngineeringDataTable : BqDataTable<_2013ProfessionalEngineeringRow> { public _2013ProfessionalEngineeringDataTable() : base("_2013ProfessionalEngineering", "ProjectId:int ProfessionalId ProjectName Engineeringcontent ProvisionalAmounts SettlementAmount Difference Rek") { } }
		public class _2013ProfessionalEngineeringRow : BqRow
		{
			internal _2013ProfessionalEngineeringRow(DataRowBuilder b) : base(b) { }
			public string ProfessionalId { get { return S("ProfessionalId"); } }
			public string ProjectName { get { return S("ProjectName"); } }
			public string Engineeringcontent { get { return S("Engineeringcontent"); } }
			public string ProvisionalAmounts { get { return S("ProvisionalAmounts"); } }
			public string SettlementAmount { get { return S("SettlementAmount"); } }
			public string Difference { get { return S("Difference"); } }
			public string Rek { get { return S("Rek"); } }
		}
	}
}
