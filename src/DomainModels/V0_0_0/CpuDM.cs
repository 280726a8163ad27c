/*
 * Holds one Cpu, wraps its parameters in a ParamsDM, and raises OnPropertyChanged with the
 * operation's name after each change. Formulas and Relatorio.Totais.Formulas are kept as parallel
 * lists by index. Adding and removing a formula change both lists. Moving a formula changes only
 * the formula list, and the report is cleared when counts in the affected range are nonzero. Build
 * reads a Cpu through CpuBuilder, and both Unbuild overloads write it back through CpuUnBuilder.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using System.Collections.Generic;

namespace Sharp.Domain.DomainModels.V0_0_0
{
    class CpuDM : Sharp.Domain.DomainModels.CpuDM
    {
        protected Cpu _cpu;

        /// <summary>
        /// Starts from an empty Cpu and resets the parameters to their defaults.
        /// </summary>
        public CpuDM(CpuInfo ci) : base(ci)
        {
            _cpu = new Cpu(ci, null);
            _params = new ParamsDM(_cpu.Params);
            _params.Reset();
        }

        /// <summary>
        /// Used by Build; keeps the parameters that were read instead of resetting them.
        /// </summary>
        protected CpuDM(Cpu cpu)
        {
            _cpu = cpu;
            _params = new ParamsDM(_cpu.Params);
        }

        public override CpuInfo Info { get { return _cpu.Info; } }

        public override Sharp.Domain.Models.Relatorio Relatorio { get { return _cpu.Relatorio; } set { _cpu.Relatorio = value; } }

        public override Cadastro Cadastro { get { return _cpu.Cadastro; } set { _cpu.Cadastro = value; } }

        public override List<Formula> Formulas { get { return _cpu.Formulas; } set { _cpu.Formulas = value; } }

        public override void NewFormula()
        {
            // With three formulas, the new one is named "NOVA FORMULA 4".
            Formula f = new Formula("NOVA FORMULA "+(_cpu.Formulas.Count+1));
            AddFormula(f);
        }

        public override void AddFormula(Formula f)
        {
            _cpu.Formulas.Add(f);
            // A zeroed total entry is appended so the totals list stays index-aligned with
            // Formulas.
            _cpu.Relatorio.Totais.Formulas.Add(new Sharp.Domain.Models.Relatorio.Total.TotalFormula());
            OnPropertyChanged("AddFormula");
        }

        public override void RemoveFormula(int index)
        {
            if (_cpu.Formulas.Count > 0)
            {
                // Checked before removal, over index through the last total entry; removing index
                // 1 of 5 checks entries 1 to 4, and any nonzero count there clears the whole
                // report.
                int lastIndex = _cpu.Relatorio.Totais.Formulas.Count - 1;
                bool anyFormulaExecuted = AnyFormulaWasExecuted(index, lastIndex);
                _cpu.Formulas.RemoveAt(index);
                _cpu.Relatorio.Totais.Formulas.RemoveAt(index);
                if (anyFormulaExecuted) {
                    ClearRelatorio();
                }
                OnPropertyChanged("RemoveFormula");
            }
        }

        protected void _RemoveFormulas()
        {
            _cpu.Formulas.Clear();
            _cpu.Relatorio.Totais.Formulas.Clear();
            ClearRelatorio();
        }

        public override void RemoveFormulas()
        {
            _RemoveFormulas();
            OnPropertyChanged("RemoveFormulas");
        }

        public override void MoveFormula(int oldIndex, int newIndex)
        {
            // doesn't move the execution count
            List<Formula> formulas = _cpu.Formulas;
            Formula formula = formulas[oldIndex];
            formulas.RemoveAt(oldIndex);
            formulas.Insert(newIndex, formula);
            OnPropertyChanged("MoveFormula");

            // economize by only clearing when any formula was executed
            if (AnyFormulaWasExecuted(oldIndex, newIndex))
            {
                ClearRelatorio();
            }
        }

        public override bool WasFormulaExecuted(int index)
        {
            Sharp.Domain.Models.Relatorio.Total.TotalFormula total = _cpu.Relatorio.Totais.Formulas[index];
            // A formula counts as executed if it has any execution or any cancellation.
            return total.Execucoes > 0 || total.Cancelamentos > 0;
        }

        public override bool AnyFormulaWasExecuted(int iniIndex, int endIndex)
        {
            // The range is inclusive and order-free: (4, 2) and (2, 4) both check 2, 3 and 4.
            for (int i= iniIndex < endIndex ? iniIndex : endIndex, j = iniIndex < endIndex ? endIndex : iniIndex; i <= j; i++)
            {
                if (WasFormulaExecuted(i)){
                    return true;
                }
            }
            return false;
        }

        public override void Clear()
        {
            _params.Reset();
            // RemoveFormulas also clears the report and raises its own notifications before Clear
            // is raised.
            RemoveFormulas();
            OnPropertyChanged("Clear");
        }

        public override void ClearRelatorio()
        {
            CpuUtils.ClearRelatorio(_cpu);
            OnPropertyChanged("ClearRelatorio");
        }

        public override void Unbuild(string path)
        {
            var f = new Sharp.Domain.Common.File();
            // Serializes into an in-memory File through FileCpuStream, then saves that file to
            // path.
            new CpuUnBuilder(_cpu, new FileCpuStream(f), ParamsUtils.Unbuild).UnBuild();
            Helpers.Obj.SaveFile(f, path);
        }

        public override void Unbuild(ICpuInStream stream)
        {
            new CpuUnBuilder(_cpu, stream, ParamsUtils.Unbuild).UnBuild();
        }

        public static CpuDM Build(ICpuOutStream st)
        {
            // Parameters are decoded by ParamsUtils.Build, the inverse of the ParamsUtils.Unbuild
            // used by both Unbuild overloads.
            return new CpuDM(new CpuBuilder(st, ParamsUtils.Build).Create() as Cpu);
        }
    }
}
