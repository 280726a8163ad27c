using System.Collections.Generic;

namespace Sharp.Domain.Models.V0_0_0
{
    public class Cpu : ICpu
    {
        /// <summary>
        /// Null parameters give a new Params; the CPU starts with no formulas and an empty report.
        /// </summary>
        public Cpu(CpuInfo info, IParams parameters)
        {
            Info = info;
            Params = parameters ?? new Params();
            Formulas = new List<Formula>();
            Cadastro = new Cadastro();
            Relatorio = new Relatorio(new Relatorio.Total(), new Relatorio.Atividade(new byte[0]));
        }

        public CpuInfo Info { get; }

        public IParams Params { get; }

        public Cadastro Cadastro { get; set; }

        public List<Formula> Formulas { get; set; }

        public Relatorio Relatorio { get; set; }
    }
}
