using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System.Collections.Generic;

namespace Sharp.Domain.DomainModels
{
    /// <summary>
    /// Domain model of a CPU, whatever its version; its events name the operation done.
    /// </summary>
    public abstract class CpuDM : BindableBase
    {
        protected IParamsDM _params;

        protected CpuDM() { }

        protected CpuDM(CpuInfo ci) { }

        public IParamsDM Params => _params;

        public abstract CpuInfo Info { get; }
        public abstract Relatorio Relatorio { get; set; }
        public abstract Cadastro Cadastro { get; set; }
        public abstract List<Formula> Formulas { get; set; }

        public abstract void NewFormula();
        public abstract void AddFormula(Formula f);
        public abstract void RemoveFormula(int index);
        public abstract void RemoveFormulas();
        public abstract void MoveFormula(int oldIndex, int newIndex);
        public abstract bool WasFormulaExecuted(int index);
        public abstract bool AnyFormulaWasExecuted(int iniIndex, int endIndex);
        public abstract void Clear();
        public abstract void ClearRelatorio();
        public abstract void Unbuild(string path);
        public abstract void Unbuild(ICpuInStream stream);

        /// <summary>
        /// Reads a CPU from the stream; V0_0_0 is the one version.
        /// </summary>
        public static CpuDM Build(ICpuOutStream st)
            => V0_0_0.CpuDM.Build(st);
    }
}
