/*
 * View model tests. They cover the report's rows and activity texts for the test cpu, the year
 * given to log dates, and DialogUtils confirmations and password requests, with a receiver
 * answering in place of a user.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Domain.ViewModels;
using System;
using System.Linq;
using System.Windows;
using Xunit;

namespace Sharp.Domain.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void ReportHasARowForEachTotalAndReadsTheActivity()
        {
            var cpu = TestCpu.New();

            var relatorio = new RelatorioViewModel(cpu);
            // 8 doser rows, two rows for each of the 2 formulas and two for the grand total,
            // giving 14.
            Assert.Equal(8 + 2 * 2 + 2, relatorio.Totais.Count);
            Assert.Equal(123456, relatorio.Totais[0].Value);
            Assert.Equal(new[] { "R1 - RACAO A iniciou", "D1 - AGUA - 500ml", "R1 - RACAO A terminou" },
                         relatorio.Atividades.Select(a => a.Description));

            cpu.NewFormula();
            // A third formula adds two rows without a call to UpdateModel, so the rows follow the
            // formula list.
            Assert.Equal(8 + 3 * 2 + 2, relatorio.Totais.Count);

            cpu.Relatorio.Atividades = new Relatorio.Atividade(new byte[0]);
            relatorio.UpdateModel();
            // An empty activity log shows as one placeholder row.
            Assert.Equal("Sem eventos", Assert.Single(relatorio.Atividades).Description);
        }

        [Fact]
        public void LogDateLaterThanTodayIsFromLastYear()
        {
            var hoje = DateTime.Now;
            // The test expects a 31/12 entry to count as this year only on 31 December; on any
            // other day it is later than today and belongs to last year.
            var ano = hoje.Month == 12 && hoje.Day == 31 ? hoje.Year : hoje.Year - 1;

            Assert.Equal(new DateTime(ano, 12, 31, 10, 5, 0), new LogVmDTO("31/12 - 10:05", "").Date);
            Assert.Equal(hoje.Year, new LogVmDTO("01/01 - 10:05", "").Date.Year);
        }

        [Theory]
        [InlineData(MessageBoxResult.Yes, 6)]
        [InlineData(MessageBoxResult.No, 0)]
        public void ConfirmationsRunTheirActionOnlyOnYes(MessageBoxResult resposta, int execucoes)
        {
            DialogUtils.SubcribeReceiver(d => d.Result = resposta);
            int count = 0;
            Action acao = () => count++;

            DialogUtils.ClearAll(acao);
            DialogUtils.ClearFormulas(acao);
            DialogUtils.ClearRelatorio(acao);
            DialogUtils.ClearRelatorioOnFormRemove(acao);
            DialogUtils.ClearRelatorioOnFormMove(acao);
            DialogUtils.ClearCpu(acao);

            // Each of the six confirmations runs the action once on Yes and never on No.
            Assert.Equal(execucoes, count);
        }

        [Fact]
        public void PasswordRequestHandsBackWhatWasTyped()
        {
            DialogUtils.SubcribeReceiver(d =>
            {
                // Sets the dialog content's Value by reflection, as typing would, then cancels.
                d.Content.GetType().GetProperty("Value").SetValue(d.Content, "4321");
                d.Result = MessageBoxResult.Cancel;
            });

            DialogUtils.RequestPassword(out var senha);

            // The typed text comes back even though the dialog was cancelled.
            Assert.Equal("4321", senha);
            Assert.Equal(MessageBoxResult.Cancel, DialogUtils.LastResult);
        }
    }
}
