/*
 * Checks the version 0.0.0 domain model. Removing or moving formulas must clear the report only
 * when an executed formula is involved, and Clear must reset the CPU. Each step kind must come
 * back from bytes with its display text, and the parameters must lay out in a fixed byte order and
 * read back unchanged.
 */
using Sharp.Domain.Common;
using Sharp.Domain.DomainModels.V0_0_0;
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using Sharp.Domain.ViewModels;
using Sharp.Domain.ViewModels.Passos;
using Xunit;

namespace Sharp.Domain.Tests
{
    public class CpuDMTests
    {
        [Fact]
        public void RemovingAnExecutedFormulaClearsTheReport()
        {
            var cpu = TestCpu.New();
            cpu.NewFormula();

            // Removing a formula that was not executed leaves the totals and the three log entries
            // as they were.
            cpu.RemoveFormula(2);
            Assert.Equal(123456, cpu.Relatorio.Totais.Dosadores[0]);
            Assert.Equal(3, cpu.Relatorio.Atividades.EntriesCount);

            // Removing an executed formula zeroes the totals and leaves one log entry, while the
            // per-formula totals still match the formulas one for one.
            cpu.RemoveFormula(0);
            Assert.Equal(0, cpu.Relatorio.Totais.Dosadores[0]);
            Assert.Equal(0, cpu.Relatorio.Totais.Formulas[0].Execucoes);
            Assert.Equal(1, cpu.Relatorio.Atividades.EntriesCount);
            Assert.Equal(cpu.Formulas.Count, cpu.Relatorio.Totais.Formulas.Count);
        }

        [Fact]
        public void MovingAcrossAnExecutedFormulaClearsTheReport()
        {
            var cpu = TestCpu.New();
            cpu.NewFormula();
            cpu.NewFormula();

            // The range here runs from 3 down to 1 and spans an executed formula, while 3 to 2
            // does not.
            Assert.True(cpu.AnyFormulaWasExecuted(3, 1));
            Assert.False(cpu.AnyFormulaWasExecuted(3, 2));
            // A move over a range with no executed formula keeps the report; the formula from
            // index 3 lands at index 2.
            cpu.MoveFormula(3, 2);
            Assert.Equal(123456, cpu.Relatorio.Totais.Dosadores[0]);
            Assert.Equal("NOVA FORMULA 4", cpu.Formulas[2].Nome);

            // Crossing the executed formula clears the totals; the formula now at index 3 ends up
            // at index 1.
            cpu.MoveFormula(3, 1);
            Assert.Equal(0, cpu.Relatorio.Totais.Dosadores[0]);
            Assert.Equal("NOVA FORMULA 3", cpu.Formulas[1].Nome);
        }

        [Fact]
        public void ClearResetsTheParametersAndLeavesOneClearedEntry()
        {
            var cpu = TestCpu.New();

            cpu.Clear();

            Assert.Empty(cpu.Formulas);
            // After Clear the parameters hold their reset values, Capacidade 25 among them, and
            // the log keeps only the entry of the clearing.
            Assert.Equal(25, ((ParamsDM)cpu.Params).Capacidade);
            var atividades = new RelatorioViewModel(cpu).Atividades;
            Assert.Equal("Dados apagados", Assert.Single(atividades).Description);
        }

        [Fact]
        public void EachStepKindComesBackWithItsText()
        {
            var cadastro = new Cadastro();
            cadastro.Etapas[1].s = "MISTURA";
            cadastro.Produtos[2].s = "AGUA";
            // These lookups are static and shared, so here they point at a local Cadastro. Numbers
            // count from 1: EtapaNum 2 reads Etapas[1] and Produto 3 reads Produtos[2].
            EtapaPasso.GetEtapaName = n => cadastro.Etapas[(byte)n - 1].s;
            DosagemPassoBase.GetProdutoName = n => cadastro.Produtos[(byte)n - 1].s;
            // mlKg is passed to the decoder so that a dosing step reads back as the ml/kg kind,
            // where Volume 25 shows as 2,5ml/kg. A time step shows minutes unless Unidade is set,
            // and then seconds.
            var casos = new (PassoBase passo, bool mlKg, string texto)[]
            {
                (new EtapaPasso { EtapaNum = 2 }, false, "Etapa MISTURA"),
                (new DosagemPasso { Produto = 3, Volume = 500 }, false, "   - Dosar 500ml de AGUA"),
                (new DosagemMlKgPasso { Produto = 3, Volume = 25 }, true, "   - Dosar 2,5ml/kg de AGUA"),
                (new TempoPasso { Tempo = 30 }, false, "   - Tempo: 30min."),
                (new TempoPasso { Tempo = 45, Unidade = true }, false, "   - Tempo: 45s"),
                (new AguardarPasso(), false, "   - Aguardar sinal"),
            };

            foreach (var caso in casos)
            {
                var model = new PassoModelFactory(caso.passo).GetPasso();
                var passo = new PassoDTOFactory(model, caso.mlKg).GetPasso();
                Assert.IsType(caso.passo.GetType(), passo);
                Assert.Equal(caso.texto, passo.DisplayMember);
            }
            // A step whose id byte no kind claims, 9 here, decodes as IndefinidoPasso with its
            // placeholder text.
            var indefinido = new PassoDTOFactory(new Passo(new byte[] { 9, 1, 2, 3 })).GetPasso();
            Assert.Equal("   ---Vazio---", Assert.IsType<IndefinidoPasso>(indefinido).DisplayMember);
        }

        [Fact]
        public void ParametersGoToTheirOffsetsAndBack()
        {
            var p = new ParamsDM();
            p.Reset();
            p.SenhaEnable = true;
            p.VolumePorKg = false;
            p.FlushJunto = true;
            p.Modo = true;
            p.Senha = "1234";
            p.Capacidade = 300;
            p.FiltroSel = 5;
            p.FiltroCont = 7;
            p.FlushTAntes = 4;
            p.FlushTDepois = 12;
            p.Dos8Junto = true;
            p.Vazao = new ushort[] { 100, 200, 300, 400, 500, 600, 700, 9999 };
            p.Prioridade = 6;
            var esperado = new byte[]
            {
                0x0D, (byte)'1', (byte)'2', (byte)'3', (byte)'4', 0x2C, 0x01, 5, 7, 4, 12, 1,
                100, 0, 200, 0, 0x2C, 1, 0x90, 1, 0xF4, 1, 0x58, 2, 0xBC, 2, 0x0F, 0x27, 6
            };

            var arr = ParamsUtils.Unbuild(p.Model);

            // The whole array is compared, so a change in the order, width or byte order of any
            // parameter fails here. The second check runs Build then Unbuild and expects the same
            // bytes back.
            Assert.Equal(esperado, arr);
            Assert.Equal(esperado, ParamsUtils.Unbuild(ParamsUtils.Build(arr)));
        }
    }
}
