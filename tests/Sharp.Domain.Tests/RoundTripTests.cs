/*
 * Round-trip tests for a cpu. A cpu is written to a connected board and read back, or saved to a
 * temp file and opened again, and the copy must give the same Dump text as the original. A third
 * test gives LoadFile a text file, a serialized object of another shape and a missing path, and
 * expects null and one "Erro" dialog for each.
 */
using Sharp.Domain.Common;
using Sharp.Domain.DomainModels;
using Sharp.Domain.Models;
using Sharp.Infra.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Sharp.Domain.Tests
{
    public class RoundTripTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WrittenToTheControllerAndReadBackGivesTheSameCpu(bool comFormulas)
        {
            // True uses the filled test cpu; false uses an empty version 0.5.11 cpu, so both a
            // full cpu and a bare cpu go through the board.
            var cpu = comFormulas ? TestCpu.New() : new DomainModels.V0_0_0.CpuDM(new CpuInfo("Cpu", 0, 5, 11, CpuInfo.Type.Cpu));
            cpu.Relatorio.Totais.TotalFormulas.Execucoes = 303;
            var board = new UsbBoardEb43(null);
            board.Connect();

            // Writing and reading use separate streams over the same board, so the read gets its
            // data from the board and not from the writing stream.
            cpu.Unbuild(new CpuUsbStream(board));
            var read = CpuDM.Build(new CpuUsbStream(board));

            Assert.Equal(TestCpu.Dump(cpu), TestCpu.Dump(read));
        }

        [Fact]
        public void SavedToAFileAndOpenedGivesTheSameCpuFromAFile()
        {
            var cpu = TestCpu.New();
            var path = Path.GetTempFileName();

            cpu.Unbuild(path);
            var read = CpuDM.Build(Helpers.Obj.LoadFile(path));
            System.IO.File.Delete(path);

            Assert.Equal(TestCpu.Dump(cpu), TestCpu.Dump(read));
            // The copy is marked as coming from a file, even though the original was a Cpu.
            Assert.Equal(CpuInfo.Type.CpuFile, read.Info.SourceType);
        }

        [Fact]
        public void FilesThatAreNoSavedCpuOpenAsNullWithAnError()
        {
            var titulos = new List<string>();
            DialogUtils.SubcribeReceiver(d => titulos.Add(d.Title));
            var texto = Path.GetTempFileName();
            System.IO.File.WriteAllText(texto, "não é uma cpu");
            var outroTipo = Path.GetTempFileName();
            using (var stream = System.IO.File.Create(outroTipo))
                new BinaryFormatter().Serialize(stream, new Dictionary<string, byte[]>(new Comparador()) { ["f"] = new byte[1] });

            Assert.Null(Helpers.Obj.LoadFile(texto));
            Assert.Null(Helpers.Obj.LoadFile(outroTipo));
            System.IO.File.Delete(texto);
            System.IO.File.Delete(outroTipo);
            // The path is deleted by now, so this third load fails on a missing file and adds the
            // third "Erro".
            Assert.Null(Helpers.Obj.LoadFile(texto));

            Assert.Equal(new[] { "Erro", "Erro", "Erro" }, titulos);
        }

        /// <summary>
        /// A Dictionary serializes its comparer along with it, so BinaryFormatter needs this class
        /// marked [Serializable].
        /// </summary>
        [Serializable]
        class Comparador : IEqualityComparer<string>
        {
            public bool Equals(string x, string y) => x == y;
            public int GetHashCode(string s) => s.GetHashCode();
        }
    }
}
