/*
 * The two sides of a transfer between a CPU and a file: ICpuOutStream yields each section as bytes
 * and ICpuInStream accepts them. Setup and End bracket each transfer, and formula positions start
 * at 1.
 */
using Sharp.Domain.DomainModels;

namespace Sharp.Domain.Common
{
    public interface ICpuInStream
    {
        void Setup();
        void End();
        void PutCpuInfo (Models.CpuInfo info);

        void PutFormulasCount(int count);
        void PutFormula(int pos, byte[] data);
        void PutAllFormulas(byte[] data);
        void PutParams(byte[] data);
        void PutTextos(byte[] data);

        void PutAtividade(byte[] data);
        void PutTotais(byte[] data);
    }

    public interface ICpuOutStream
    {
        void Setup();
        void End();

        Models.CpuInfo GetCpuInfo();
        int GetFormulasCount();
        byte[] GetFormula(int pos);
        byte[] GetAllFormulas();
        byte[] GetParams();
        byte[] GetTextos();
        byte[] GetTotais();
        byte[] GetAtividade();
    }
}
