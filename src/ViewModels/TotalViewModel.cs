/*
 * Exposes the CPU's report totals as display-named properties for a property list. Arrays such as
 * Dosadores give one row per element, with the element's number from 1 put into the {0} of their
 * name. Each getter goes through _cpu.Relatorio, so a report replaced on the CPU shows on the next
 * read.
 */
using Sharp.Domain.DomainModels;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Sharp.Domain.ViewModels
{
    /// <summary>
    /// Rows of the totals screen, read from the CPU's current report on every get.
    /// </summary>
    internal class TotalViewModel
    {
        protected const string CatDosadores = "Dosadores";
        protected const string CatFormulas = "Fórmulas";

        private CpuDM _cpu;

        public TotalViewModel(CpuDM cpu)
        {
            _cpu = cpu;
        }

        [Category(CatDosadores)]
        [Display(Name = "Total do dosador {0}")]
        public int[] Dosadores => _cpu.Relatorio.Totais.Dosadores;

        [Category(CatFormulas)]
        [Display(Name = "Execuções da fórmula {0}")]
        public int[] Execucoes => _cpu.Relatorio.Totais.Formulas.Select(f => f.Execucoes).ToArray();

        [Category(CatFormulas)]
        [Display(Name = "Cancelamentos da fórmula {0}")]
        public int[] Cancelamentos => _cpu.Relatorio.Totais.Formulas.Select(f => f.Cancelamentos).ToArray();

        [Category(CatFormulas)]
        [Display(Name = "Total de execuções")]
        public int TotalExecucoes => _cpu.Relatorio.Totais.TotalFormulas.Execucoes;

        [Category(CatFormulas)]
        [Display(Name = "Total de cancelamentos")]
        public int TotalCancelamentos => _cpu.Relatorio.Totais.TotalFormulas.Cancelamentos;
    }
}
