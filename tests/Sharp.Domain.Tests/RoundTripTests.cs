using Sharp.Domain.Common;
using Sharp.Domain.DomainModels;
using Sharp.Domain.Models;
using Sharp.Infra.Comm;
using System.IO;
using Xunit;

namespace Sharp.Domain.Tests
{
    public class RoundTripTests
    {
        [Fact]
        public void WrittenToTheControllerAndReadBackGivesTheSameCpu()
        {
            var cpu = TestCpu.New();
            var board = new UsbBoardEb43(null);
            board.Connect();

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
            Assert.Equal(CpuInfo.Type.CpuFile, read.Info.SourceType);
        }
    }
}
