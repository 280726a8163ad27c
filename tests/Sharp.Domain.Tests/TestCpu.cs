/*
 * Shared test data. New and Fill build a cpu with a value in each part that gets saved, and Dump
 * turns those parts into text, so two cpus compare in one string equality. Tests fill a cpu, pass
 * it through a board, a file or a view model, and compare the Dump of the original with the Dump
 * of the copy.
 */
using Sharp.Domain.DomainModels;
using Sharp.Domain.DomainModels.V0_0_0;
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using System;
using System.Linq;
using System.Text;
using Xunit;

// DialogUtils, Entry and the step name lookups are static: the tests share them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sharp.Domain.Tests
{
    static class TestCpu
    {
        /// <summary>
        /// A cpu holding some of everything: two formulas, names, changed parameters, totals and
        /// three activity entries (recipe 1 started, 500 ml of product 1, recipe 1 ended).
        /// </summary>
        internal static DomainModels.CpuDM New()
            => Fill(new DomainModels.V0_0_0.CpuDM(new CpuInfo("Cpu 7 - V.0.5.11", 0, 5, 11, CpuInfo.Type.Cpu)));

        /// <summary>
        /// Fills a cpu that has no formulas.
        /// </summary>
        internal static DomainModels.CpuDM Fill(DomainModels.CpuDM cpu)
        {
            var formula = new Formula("RACAO A");
            // Emptied first so the formula holds just these five steps, one of them built with the
            // plain constructor.
            formula.Passos.Clear();
            formula.Passos.AddRange(new[]
            {
                new Passo(new byte[] { (byte)PassoId.Etapa, 2, 0, 0 }),
                new Passo(new byte[] { (byte)PassoId.Dosagem, 1, 0xF4, 0x01 }),
                new Passo(new byte[] { (byte)PassoId.Tempo, 5, 1, 0 }),
                new Passo(),
                new Passo(new byte[] { (byte)PassoId.AguardaEntrada, 0, 0, 0 }),
            });
            cpu.AddFormula(formula);
            // NewFormula adds the second formula, Formulas[1], which gets one extra step below.
            cpu.NewFormula();
            cpu.Formulas[1].Passos.Add(new Passo(new byte[] { (byte)PassoId.Tempo, 3, 0, 0 }));
            cpu.Cadastro.Etapas[1].s = "MISTURA";
            cpu.Cadastro.Produtos[0].s = "AGUA";

            // The cast holds only for the version 0.0.0 params model, so Fill throws on any other
            // params type.
            var p = (ParamsDM)cpu.Params;
            p.Capacidade = 300;
            p.Modo = false;
            p.SenhaEnable = true;
            p.Senha = "1234";
            p.FiltroSel = 5;
            p.FiltroCont = 7;
            p.VolumePorKg = true;
            p.Prioridade = 3;
            p.Vazao[2] = 250;
            p.Dos8Junto = false;
            p.FlushTAntes = 4;
            p.FlushTDepois = 12;
            p.FlushJunto = false;

            var t = cpu.Relatorio.Totais;
            t.Dosadores[0] = 123456;
            t.Dosadores[7] = 42;
            t.Formulas[0].Execucoes = 3;
            t.Formulas[0].Cancelamentos = 1;
            t.Formulas[1].Execucoes = 300;
            // The total is the sum of the per-formula counts: 3 + 300 = 303 runs and 1 + 0 = 1
            // cancellation.
            t.TotalFormulas.Execucoes = 303;
            t.TotalFormulas.Cancelamentos = 1;
            // Three rows of eight bytes each, one for each of the three entries named in the
            // summary.
            cpu.Relatorio.Atividades = new Relatorio.Atividade(new byte[]
            {
                3, 15, 10, 30, 0x00, 0, 0, 0,
                3, 15, 10, 31, 0x11, 0xF4, 0x01, 0,
                3, 15, 10, 40, 0x01, 0, 0, 0,
            });
            return cpu;
        }

        /// <summary>
        /// All of a cpu's data as text, so two cpus compare in one assertion.
        /// </summary>
        internal static string Dump(DomainModels.CpuDM cpu)
        {
            var sb = new StringBuilder();
            foreach (var f in cpu.Formulas)
                sb.AppendLine(f.Nome + ": " + string.Join(" ", f.Passos.Select(s => BitConverter.ToString(s.Model))));
            sb.AppendLine(string.Join("|", cpu.Cadastro.Etapas.Select(e => e.s)));
            sb.AppendLine(string.Join("|", cpu.Cadastro.Produtos.Select(e => e.s)));
            var model = ((ParamsDM)cpu.Params).Model;
            // Reflection over the public properties of Params puts every parameter in the dump, so
            // a new property is compared without any change to this loop.
            foreach (var prop in typeof(Params).GetProperties())
            {
                var value = prop.GetValue(model);
                // ushort arrays are joined so that their contents are compared. Other values print
                // through their ToString.
                sb.AppendLine(prop.Name + "=" + (value is ushort[] a ? string.Join(",", a) : value));
            }
            var t = cpu.Relatorio.Totais;
            sb.AppendLine(string.Join(",", t.Dosadores));
            sb.AppendLine(string.Join(",", t.Formulas.Select(f => f.Execucoes + "/" + f.Cancelamentos)));
            sb.AppendLine(t.TotalFormulas.Execucoes + "/" + t.TotalFormulas.Cancelamentos);
            // The activity log is compared byte for byte, as hex.
            sb.AppendLine(BitConverter.ToString(cpu.Relatorio.Atividades.Model));
            return sb.ToString();
        }
    }
}
