/*
 * Shows in one grid how each CNC instruction of a G-code rule library maps to routines and
 * parameters of an export rule library. The two-argument constructor fills the grid through
 * InitTable; the parameterless one shows only the localized headers with an empty grid. InitTable
 * calls CheckInstructionPara to pair each user-defined attribute with an instruction parameter.
 */
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmTemplateDetails : Form
    {
        public FrmTemplateDetails()
        {
            InitializeComponent();
            BuildControls();
        }
        public FrmTemplateDetails(ExportRuleLibrary exportrules, GcodeRuleLibrary gcoderules)
        {
            InitializeComponent();
            BuildControls();
            InitTable(exportrules, gcoderules);
        }
        private void BuildControls()
        {
            this.Cinstruction.HeaderText = ResManager.GetString("DETAIL_CNC_INSTRUCTION_COL");
            this.Cparameter.HeaderText = ResManager.GetString("DETAIL_CNC_PARAMETER_COL");
            this.Behavior.HeaderText = ResManager.GetString("DETAIL_BEHAVIOR_COL");
            this.Rroutine.HeaderText = ResManager.GetString("DETAIL_RAPID_ROUTINE_COL");
            this.Rparameter.HeaderText = ResManager.GetString("DETAIL_RAPID_PARAMMETER_COL");
            this.Text = ResManager.GetString("DETAIL_TITLE");
        }
        private void InitTable(ExportRuleLibrary exportrules, GcodeRuleLibrary gcoderules)
        {
            this.m_dataGridView.ReadOnly = false;
            // Each label joins a localized prefix with its library's name.
            this.m_labCNCLib.Text = ResManager.GetString("DETAIL_CNC_RULE_LIB") + gcoderules._name;
            this.m_labExportLib.Text = ResManager.GetString("DETAIL_EXPORT_LIB") + exportrules._name;
            foreach (GcodeRule item in gcoderules._rules)
            {
                ExportRule rule;
                rule = exportrules.SearchRules(item._behavior);
                // A CNC rule whose behavior has no export rule is left out entirely, including all
                // of its attribute rows.
                if (rule == null) continue;
                int i;
                // The instruction row fills columns 0, 2 and 3 (CNC instruction, behavior and
                // routine); its attribute rows follow directly beneath it with column 0 left
                // empty.
                i = this.m_dataGridView.Rows.Add();
                this.m_dataGridView.Rows[i].Cells[0].Value = item._name;
                this.m_dataGridView.Rows[i].Cells[2].Value = item._behavior;
                this.m_dataGridView.Rows[i].Cells[3].Value = rule._name;
                this.m_dataGridView.Rows[i].ReadOnly = false;
                foreach (GcodeAtt att in item._UDEatts)
                {
                    // A user-defined attribute is shown only when some instruction parameter of
                    // the matched export rule has the same behavior; its row puts the keyword in
                    // column 1 and that parameter's behavior in column 4.
                    InstructionPara para = CheckInstructionPara(rule, att);
                    if (para == null) continue;
                    i = this.m_dataGridView.Rows.Add();
                    this.m_dataGridView.Rows[i].Cells[1].Value = att._keyWord;
                    this.m_dataGridView.Rows[i].Cells[4].Value = para._behavior;
                    this.m_dataGridView.Rows[i].ReadOnly = false;
                }
                foreach (GcodeAtt att1 in item._atts)
                {
                    // An ordinary attribute appears only when it names a user-defined behavior
                    // that has its own export rule; that rule's name goes into the routine column.
                    if (string.IsNullOrWhiteSpace(att1._UDEbehavior)) continue;
                    ExportRule r1 = exportrules.SearchUDERules(att1._UDEbehavior);
                    if (r1 == null) continue;
                    i = this.m_dataGridView.Rows.Add();
                    this.m_dataGridView.Rows[i].Cells[1].Value = att1._keyWord;
                    this.m_dataGridView.Rows[i].Cells[3].Value = r1._name;
                    this.m_dataGridView.Rows[i].ReadOnly = false;
                }
            }
        }
        /// <summary>
        /// Searches every instruction of the export rule in order and returns the first parameter
        /// whose behavior equals the attribute's user-defined behavior, or null when none does; the
        /// string comparison is ordinal and case-sensitive.
        /// </summary>
        private InstructionPara CheckInstructionPara(ExportRule Erule, GcodeAtt att)
        {
            foreach (ExportInstruction item in Erule._instructions)
            {
                foreach (InstructionPara ip in item._udeparas)
                {
                    if (ip._behavior == att._UDEbehavior)
                        return ip;
                }
            }
            return null;
        }

    }
}
