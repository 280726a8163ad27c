/*
 * Tests of UsbManager against a board, plus version checks and the board's activity memory.
 * WaitConnected polls the manager until a new cpu is connected. Each test installs a DialogUtils
 * receiver to record or answer the dialogs that the code under test opens. UsbManagerParavel lets
 * a test stop the manager's loop, either to cut the connection or to end cleanly.
 */
using Sharp.Domain.Common;
using Sharp.Domain.DomainModels;
using Sharp.Domain.Models;
using Sharp.Domain.ViewModels;
using Sharp.Infra.Comm;
using Sharp.Infra.ViewModelHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Xunit;
using Constants = Sharp.Domain.Common.Constants;

namespace Sharp.Domain.Tests
{
    public class UsbTests
    {
        static CpuDM WaitConnected(UsbManager usb, CpuDM previous)
        {
            // Polls every 10 ms for up to 500 tries, about 5 s, until the state is Connected and
            // the cpu differs from previous. Passing null waits for the first connection.
            for (int i = 0; i < 500 && (usb.State != UsbCpuState.Connected || usb.ConnectedCpu == previous); i++)
                Thread.Sleep(10);
            Assert.Equal(UsbCpuState.Connected, usb.State);
            Assert.NotSame(previous, usb.ConnectedCpu);
            // UsbManager saves its copy of the cpu read just after Connected.
            Thread.Sleep(300);
            return usb.ConnectedCpu;
        }

        [Fact]
        public void UsbManagerWritesWithProgressAndReadsBackOnReconnect()
        {
            DialogViewModel progresso = null;
            DialogUtils.SubcribeReceiver(d =>
            {
                progresso = d;
                // Each dialog is held, as an open dialog would be, until something sets its
                // Result.
                while (d.Result == MessageBoxResult.None)
                    Thread.Sleep(10);
            });
            var usb = new UsbManager();
            var cpu = WaitConnected(usb, null);
            // Cleared first because Fill expects a cpu with no formulas.
            cpu.Clear();
            TestCpu.Fill(cpu);

            usb.Write();
            Assert.Equal(100, progresso.CurrentProgress);
            Assert.Equal(MessageBoxResult.OK, progresso.Result);

            usb.ReconnectUsb();
            Assert.Equal(TestCpu.Dump(cpu), TestCpu.Dump(WaitConnected(usb, cpu)));
        }

        [Fact]
        public void AFailedCopyIsShownAndTheCpuStillReconnects()
        {
            var copia = AppDomain.CurrentDomain.BaseDirectory + "usbCpu" + Properties.Resources.FileExtension;
            System.IO.File.Delete(copia);
            // A directory at the copy's path makes saving the copy fail on each connection. That
            // gives one "Erro" for the first connect and one for the reconnect.
            Directory.CreateDirectory(copia);
            var titulos = new List<string>();
            DialogUtils.SubcribeReceiver(d => titulos.Add(d.Title));
            var usb = new UsbManagerParavel();
            try
            {
                var cpu = WaitConnected(usb, null);
                usb.ReconnectUsb();
                WaitConnected(usb, cpu);
                Assert.Equal(new[] { "Erro", "Erro" }, titulos);
            }
            finally
            {
                usb.Parar();
                Directory.Delete(copia);
            }
        }

        [Fact]
        public void AFailedWriteShowsTheErrorAndClosesItsProgress()
        {
            var titulos = new List<string>();
            DialogViewModel progresso = null;
            DialogUtils.SubcribeReceiver(d =>
            {
                // Additions are locked so that dialogs raised concurrently do not corrupt the
                // list.
                lock (titulos)
                    titulos.Add(d.Title);
                // Only dialogs that show progress are kept, and each is held open for up to about
                // 5 s until a Result is set.
                if (d.MaxProgress == 0)
                    return;
                progresso = d;
                for (int i = 0; i < 500 && d.Result == MessageBoxResult.None; i++)
                    Thread.Sleep(10);
            });
            var usb = new UsbManagerParavel();
            WaitConnected(usb, null);
            // The cpu is unplugged and does not come back.
            usb.Parar();
            usb.ReconnectUsb();

            usb.Write();

            Assert.Equal(MessageBoxResult.Cancel, progresso.Result);
            // Sorted so that the check does not depend on which dialog was recorded first.
            Assert.Equal(new[] { "Enviando dandos", "Erro" }, titulos.OrderBy(t => t, StringComparer.Ordinal));
        }

        class UsbManagerParavel : UsbManager
        {
            /// <summary>
            /// Ends the Run loop, which spins while connected.
            /// </summary>
            internal void Parar()
            {
                State = UsbCpuState.Stopped;
                // Gives the loop time to see Stopped before the test goes on.
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void NewerFirmwareIsRefusedAndTheDialogNamesBothVersions()
        {
            var board = new UsbBoardEb43(null) { Versions = new byte[] { 6, 0, 0, 0, 2 } };
            board.Connect();

            // The board reports version 0.6.2, which is above the supported maximum, so Build
            // throws and the exception carries the cpu's info.
            var e = Assert.Throws<VersionNotSupportedException>(() => CpuDM.Build(new CpuUsbStream(board)));
            string mensagem = null;
            DialogUtils.SubcribeReceiver(d => mensagem = d.Message);
            DialogUtils.VersaoNaoSuportada(e.CpuInfo);

            Assert.Equal("0.6.2", e.CpuInfo.GetVersionString());
            Assert.Contains("Versão da cpu: 0.6.2", mensagem);
            Assert.Contains("Versão máxima suportada: 0.5.11", mensagem);
        }

        [Theory]
        [InlineData(0, 5, 11, true)]
        [InlineData(0, 4, 99, true)]
        [InlineData(0, 5, 12, false)]
        [InlineData(1, 0, 0, false)]
        public void VersionsUpToTheLastAreSupported(int major, int minor, int patch, bool supported)
        {
            // Versions compare by major, then minor, then patch. 0.4.99 passes because minor 4 is
            // below 5, while 0.5.12 fails on the patch alone.
            Assert.Equal(supported, new CpuInfo("Cpu", major, minor, patch, CpuInfo.Type.Cpu).IsSupported());
        }

        [Theory]
        [InlineData(3)]
        [InlineData(0)]
        [InlineData(Constants.Sharp.Log.Count)]
        public void ActivityMemoryGivesBackJustItsEntries(int entries)
        {
            // Builds the given number of rows from bytes that cycle through 1 to 12, none of them
            // zero. With 0 entries the array is empty.
            var log = Enumerable.Range(0, entries * Constants.Sharp.Log.EntrySize).Select(i => (byte)(1 + i % 12)).ToArray();
            var board = new UsbBoardEb43(null);
            board.Connect();
            // The memory is first filled with 1000 rows of 7s. A read that returned more than the
            // last write would then show leftover 7s and fail.
            new CpuUsbStream(board).PutAtividade(Enumerable.Repeat((byte)7, 1000 * Constants.Sharp.Log.EntrySize).ToArray());

            new CpuUsbStream(board).PutAtividade(log);

            Assert.Equal(log, new CpuUsbStream(board).GetAtividade());
        }
    }
}
