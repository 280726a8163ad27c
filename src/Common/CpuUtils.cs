/*
 * Resets a CPU model's report in memory. The totals are zeroed and the activity log is replaced by
 * a single entry recording the clear. That entry is written through the static Entry cursor, so
 * Entry.Model and Entry.Index are left pointing at the new log.
 */
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System;

namespace Sharp.Domain.Common
{
    static class CpuUtils
    {
        /// <summary>
        /// Fills entry 0 with the current month, day, hour and minute and the ClearLog status. It
        /// then sets the first byte of entry 1 (offset 8) to 255, the log's end marker.
        /// </summary>
        static void InsertClearEvent(ICpu cpu)
        {
            Entry.Model = cpu.Relatorio.Atividades.Model;
            Entry.Index = 0;
            var now = DateTime.Now;
            Entry.Mes = now.Month;
            Entry.Dia = now.Day;
            Entry.Hora = now.Hour;
            Entry.Minuto = now.Minute;
            Entry.Status = LogStatus.ClearLog;
            Entry.Index = 1;
            Entry.Mes = 255; // flag
        }
        static void ClearAtividade(ICpu cpu)
        {
            // Nine bytes: one full 8-byte entry plus the first byte of the next, which is enough
            // for the clear event and its marker.
            cpu.Relatorio.Atividades = new Models.Relatorio.Atividade(new byte[9]);
            InsertClearEvent(cpu);
        }

        static void ClearTotais(ICpu cpu)
        {
            for (int i = 0; i < cpu.Relatorio.Totais.Dosadores.Length; i++)
                cpu.Relatorio.Totais.Dosadores[i] = 0;
            for (int i = 0; i < cpu.Relatorio.Totais.Formulas.Count; i++)
            {
                cpu.Relatorio.Totais.Formulas[i].Execucoes = 0;
                cpu.Relatorio.Totais.Formulas[i].Cancelamentos = 0;
            }
            cpu.Relatorio.Totais.TotalFormulas.Execucoes = 0;
            cpu.Relatorio.Totais.TotalFormulas.Cancelamentos = 0;
        }

        public static void ClearRelatorio(ICpu cpu)
        {
            ClearTotais(cpu);
            ClearAtividade(cpu);
        }
    }
}
