using System.Collections.Generic;

namespace Sharp.Domain.Models
{
    /// <summary>
    /// The report: totals and the activity log.
    /// </summary>
    public class Relatorio
    {
        public Relatorio(Total totais, Atividade atividades)
        {
            Totais = totais;
            Atividades = atividades;
        }

        public Total Totais { get; }

        public Atividade Atividades { get; set; }

        public class Total
        {
            public int[] Dosadores { get; } = new int[Common.Constants.Sharp.Total.DosersCount];

            /// <summary>
            /// One total for each formula, index for index.
            /// </summary>
            public List<TotalFormula> Formulas { get; } = new List<TotalFormula>();

            public TotalFormula TotalFormulas { get; } = new TotalFormula();

            public class TotalFormula
            {
                public int Execucoes { get; set; }
                public int Cancelamentos { get; set; }
            }
        }

        /// <summary>
        /// The raw log, in entries of Constants.Sharp.Log.EntrySize bytes.
        /// </summary>
        public class Atividade
        {
            public Atividade(byte[] model)
            {
                Model = model;
            }

            public byte[] Model { get; }

            public int EntriesCount => Model.Length / Common.Constants.Sharp.Log.EntrySize;
        }
    }
}
