/*
 * Writes a Cpu to an ICpuInStream as the inverse of CpuBuilder. UnBuild calls Setup, puts the CPU
 * info and the formula count, writes each section as a byte array, and then calls End. Formulas,
 * texts and totals are encoded here with the same field order and lengths that CpuBuilder reads.
 * Parameters are encoded by the function passed to the constructor.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System;
using Constants = Sharp.Domain.Common.Constants;

namespace Sharp.Domain.DomainModels.V0_0_0
{
    public class CpuUnBuilder
    {
        protected ICpu _cpu;
        protected ICpuInStream _stream;
        protected Func<IParams, byte[]> _paramUnbuilder;

        public CpuUnBuilder(ICpu cpu, ICpuInStream stream,
                            Func<IParams, byte[]> paramUnbuilder)
        {
            _cpu = cpu;
            _stream = stream;
            _paramUnbuilder = paramUnbuilder;
        }

        public virtual void UnBuild()
        {
            _stream.Setup();
            _stream.PutCpuInfo(_cpu.Info);
            _stream.PutFormulasCount(_cpu.Formulas.Count);

            _stream.PutAllFormulas(GetFormulas());
            _stream.PutTextos(GetTextos());
            _stream.PutAtividade(GetAtividades());
            _stream.PutTotais(GetTotais());
            _stream.PutParams(GetParams());

            _stream.End();
        }

        protected virtual byte[] GetFormulas()
        {
            // Each formula takes exactly Formula.Size bytes, so the buffer holds every formula
            // back to back.
            var ba = new ByteStream(Constants.Sharp.Formula.Size * _cpu.Formulas.Count);
            for (int i = 0; i< _cpu.Formulas.Count; ++i)
            {
                GetFormula(i+1, ba);
            }
            return ba.Model;
        }

        /// <summary>
        /// pos is 1-based; when data is given, the formula is appended at that stream's current
        /// position.
        /// </summary>
        protected virtual byte[] GetFormula(int pos, ByteStream data = null)
        {
            var f = _cpu.Formulas[pos-1];
            if (data == null) { data = new ByteStream(Constants.Sharp.Formula.Size); }

            int len = Constants.Sharp.Formula.NomeLenght;
            data.Put(f.Nome, len, '\0');
            foreach(var p in f.Passos)
            {
                data.Put(p.Model, '\0', '\0');
            }
            // Steps trimmed when reading leave a gap, and skipping it pads the record to
            // Formula.Size; a formula with 3 steps skips Size - 3*PassoSize - NomeLenght bytes.
            data.Skip(Constants.Sharp.Formula.Size - f.Passos.Count * Constants.Sharp.Formula.PassoSize - Constants.Sharp.Formula.NomeLenght);
            return data.Model;
        }

        protected int GetFormulaCount()
        {
            return _cpu.Formulas.Count;
        }

        protected virtual byte[] GetTextos()
        {
            // A fixed 448-byte block: Etapas first, then Produtos, each string padded with NUL to
            // its field length.
            var ba = new ByteStream(448);
            var c = _cpu.Cadastro;

            int len = Constants.Sharp.Cadastro.EtapaLenght;
            // len is captured as a variable, so the second call writes Produtos with
            // ProductLenght.
            Action<System.Collections.IEnumerator> GetStrings = (System.Collections.IEnumerator str) =>{
                while (str.MoveNext())
                {
                    ba.Put((str.Current as StringObj).s, len, '\0');
                }
            };

            GetStrings(c.Etapas.GetEnumerator());
            len = Constants.Sharp.Cadastro.ProductLenght;
            GetStrings(c.Produtos.GetEnumerator());

            return ba.Model;
        }

        protected virtual byte[] GetTotais()
        {
            var ba = new ByteStream(Constants.Sharp.Total.CalcSize(_cpu.Formulas.Count));
        
            foreach (var d in _cpu.Relatorio.Totais.Dosadores)
            {
                // Split the same way CpuBuilder.GetRelatorio joins it: 51234 becomes 1234 and then
                // 5.
                ba.Put((ushort)(d % 10000));
                ba.Put((ushort)(d / 10000));
            }
            
            // All execution counts come first, then all cancellation counts, then the two overall
            // totals; each cast to ushort keeps only the value's low 16 bits.
            foreach(var f in _cpu.Relatorio.Totais.Formulas)
            {
                ba.Put((ushort)f.Execucoes);
            }

            foreach (var f in _cpu.Relatorio.Totais.Formulas)
            {
                ba.Put((ushort)f.Cancelamentos);
            }

            ba.Put((ushort)_cpu.Relatorio.Totais.TotalFormulas.Execucoes);
            ba.Put((ushort)_cpu.Relatorio.Totais.TotalFormulas.Cancelamentos);
            
            return ba.Model;
        }

        protected virtual byte[] GetAtividades()
        {
            return _cpu.Relatorio.Atividades.Model;
        }

        protected virtual byte[] GetParams()
        {
            return _paramUnbuilder(_cpu.Params);
        }
    }
}
