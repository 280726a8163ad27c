/*
 * Runs a full round trip with a controller over USB from the console. It answers dialogs itself
 * and hooks the name lookups that step texts use. It then waits for a CPU, edits its names,
 * formulas and parameters, writes it, reconnects and reads it back. It prints the formulas, totals
 * and log, then saves the CPU to a file and builds a CPU again from that file. The lookups read
 * _cpu when they are called, so they name from the CPU that _cpu holds at that moment.
 */
using Sharp.Domain.Common;
using Sharp.Domain.DomainModels;
using ParamsDM = Sharp.Domain.DomainModels.V0_0_0.ParamsDM;
using Sharp.Domain.ViewModels;
using Sharp.Domain.ViewModels.Passos;
using Sharp.Infra.ViewModelHelpers;
using System;
using System.IO;
using System.Threading;
using System.Windows;

namespace Example
{
    /// <summary>
    /// Does the window layer's part: answers the dialogs, names the stages and products, and runs
    /// the cpu jobs on the stand-in board.
    /// </summary>
    static class Program
    {
        static CpuDM _cpu;

        static void Main()
        {
            // Answer runs for each dialog; for a progress dialog it blocks its caller until Result
            // is set.
            DialogUtils.SubcribeReceiver(Answer);
            // Step numbers count from 1: stage 1 reads Etapas[0], which is named MISTURA below,
            // and product numbers map to Produtos the same way.
            EtapaPasso.GetEtapaName = n => _cpu.Cadastro.Etapas[(byte)n - 1].s;
            DosagemPassoBase.GetProdutoName = n => _cpu.Cadastro.Produtos[(byte)n - 1].s;

            var usb = new UsbManager();
            _cpu = WaitConnected(usb, null);
            Console.WriteLine($"Conectado: {_cpu.Info.Name}, {_cpu.Formulas.Count} fórmulas");

            DialogUtils.ClearCpu(_cpu.Clear);
            _cpu.Cadastro.Etapas[0].s = "MISTURA";
            _cpu.Cadastro.Produtos[0].s = "AGUA";
            _cpu.NewFormula();
            _cpu.NewFormula();
            var passos = _cpu.Formulas[0].Passos;
            // The first step takes the place of the new formula's neutral one.
            new PassoModelFactory(new EtapaPasso { EtapaNum = 1 }, passos[0]).GetPasso();
            // The dosing step kind follows VolumePorKg, because the steps are decoded with that
            // same flag when they are printed.
            DosagemPassoBase dosagem = _cpu.Params.VolumePorKg ? (DosagemPassoBase)new DosagemMlKgPasso() : new DosagemPasso();
            dosagem.Produto = 1;
            dosagem.Volume = 500;
            passos.Add(new PassoModelFactory(dosagem).GetPasso());
            // With Unidade true, Tempo counts seconds, so this step lasts 30 seconds rather than
            // 30 minutes.
            passos.Add(new PassoModelFactory(new TempoPasso { Tempo = 30, Unidade = true }).GetPasso());
            ((ParamsDM)_cpu.Params).Capacidade = 300;

            usb.Write();
            // Keeping the CPU just written lets WaitConnected skip it and wait for the CPU read
            // after the reconnect.
            var written = _cpu;
            usb.ReconnectUsb();
            _cpu = WaitConnected(usb, written);
            foreach (var f in _cpu.Formulas)
            {
                Console.WriteLine(f.Nome);
                foreach (var p in f.Passos)
                    Console.WriteLine(new PassoDTOFactory(p, _cpu.Params.VolumePorKg).GetPasso().DisplayMember);
            }
            Console.WriteLine($"Capacidade: {((ParamsDM)_cpu.Params).Capacidade}");
            var relatorio = new RelatorioViewModel(_cpu);
            foreach (var row in relatorio.Totais)
                Console.WriteLine($"{row.Name} = {row.Value}");
            foreach (var a in relatorio.Atividades)
                Console.WriteLine($"{a.Date:dd/MM HH:mm} {a.Description}");

            var path = Path.Combine(Path.GetTempPath(), "example" + Sharp.Domain.Properties.Resources.FileExtension);
            _cpu.Unbuild(path);
            var lido = CpuDM.Build(Helpers.Obj.LoadFile(path));
            Console.WriteLine($"Arquivo: {lido.Info.Name}, {lido.Formulas.Count} fórmulas");
        }

        /// <summary>
        /// Waits for a connected cpu other than the previous one.
        /// </summary>
        static CpuDM WaitConnected(UsbManager usb, CpuDM previous)
        {
            // Compares by reference: with previous null, any connected CPU ends the wait,
            // otherwise only a different CPU object does; it polls every 10 ms with no time limit.
            while (usb.State != UsbCpuState.Connected || usb.ConnectedCpu == previous)
                Thread.Sleep(10);
            // Once Connected, UsbManager still saves its copy of the cpu read: let it finish
            // before the cpu is changed.
            Thread.Sleep(500);
            return usb.ConnectedCpu;
        }

        static void Answer(DialogViewModel dialog)
        {
            Console.WriteLine($"[{dialog.Title}] {dialog.Message}");
            // A dialog with MaxProgress above zero follows a running job, so it is not answered
            // here and the loop waits until Result leaves None.
            if (dialog.MaxProgress > 0)
            {
                while (dialog.Result == MessageBoxResult.None)
                    Thread.Sleep(10);
            }
            else
            {
                // Any other dialog is accepted at once: Yes for a YesNo question, OK for the rest.
                dialog.Result = dialog.Buttons == MessageBoxButton.YesNo ? MessageBoxResult.Yes : MessageBoxResult.OK;
            }
            Console.WriteLine($"  -> {dialog.Result}");
        }
    }
}
