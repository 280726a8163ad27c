/*
 * Reads a CPU's state from an ICpuOutStream and assembles it into a Cpu. Create calls Setup, reads
 * and checks the CPU info, then pulls the parameter, formula, text and total blocks, decodes each
 * through a ByteStream, and finally calls End. Parameter bytes are decoded by the function passed
 * to the constructor. Formulas, texts and totals are decoded here, using lengths from
 * Common.Constants. Each Get method consumes its block in a fixed field order, and CpuUnBuilder
 * writes the blocks back in that same order.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using Sharp.Infra.Common;
using System;
using System.Collections.Generic;
using Relatorio = Sharp.Domain.Models.Relatorio;


namespace Sharp.Domain.DomainModels.V0_0_0
{
    public class CpuBuilder
    {
        /// <summary>
        /// Source of every raw block; Create brackets all of its reads between this stream's Setup
        /// and End calls.
        /// </summary>
        protected ICpuOutStream _dec;
        /// <summary>
        /// Turns the raw parameter block into IParams; CpuDM.Build passes ParamsUtils.Build here.
        /// </summary>
        protected Func<byte[], IParams> _paramBuilder;
        public CpuBuilder(ICpuOutStream dec, Func<byte[], IParams> parBuilder)
        {
             _dec = dec; _paramBuilder = parBuilder;
        }

        // because number of totalizers depends on the number of formulas, getting totalizers
        // need formulas to be retrieved first.
        public virtual ICpu Create()
        {
            // um cpu detectado pode ser diferente da instância de versão
            // para normalizar os parâmetros e outros valores, necessita-se da instância do CPU
            // e não do seu modelo isoladamente.
            _dec.Setup();
            var ci = _dec.GetCpuInfo(); 
            // An unsupported CPU throws here, before any parameter, formula, text or total is
            // read.
            if (!ci.IsSupported())
            {
                throw new VersionNotSupportedException(ci);
            }

            var parameters = GetParams();
            var c = new Cpu(ci, parameters);

            c.Formulas = GetFormulas();
            c.Cadastro = GetCadastro();
            c.Relatorio = GetRelatorio();

            _dec.End();
            return c;
        }

        protected List<Formula> GetFormulas()
        {
            var f = new List<Formula>();
            var ba = new ByteStream(_dec.GetAllFormulas());
            // Each GetFormula call advances the shared ByteStream by one name and PassoCount
            // steps, so the loop ends once the whole block has been consumed.
            while (ba.Index != ba.Model.Length)
            {
                var formula = GetFormula(null, ba);
                f.Add(formula);
            }
            return f;
        }

        /// <summary>
        /// With pos, reads a single formula block fetched from the stream; without it, reads the
        /// next formula from the ByteStream handed in by GetFormulas.
        /// </summary>
        protected Formula GetFormula(int? pos = null, ByteStream ba = null)
        {
            if (pos != null)
            {
                ba = new ByteStream(_dec.GetFormula(pos.Value));
            }

            var formula = new Formula(ba.GetString(Common.Constants.Sharp.Formula.NomeLenght));
            // Cleared so that only the steps read below remain in the list.
            formula.Passos.Clear();

            for (int i = 0; i < Common.Constants.Sharp.Formula.PassoCount; ++i)
            {
                var passo = new Passo(ba.GetBytes(Common.Constants.Sharp.Formula.PassoSize));
                // Step ids that are not members of PassoId are replaced by PassoId.Indefinido.
                if (!Enum.IsDefined(typeof(PassoId), passo.Id))
                {
                    passo.Id = PassoId.Indefinido;
                }
                formula.Passos.Add(passo);
            }

            // remove os passos vazios do fim até encontrar o primeiro passo
            // válido (a partir do 99) 
            for (int i = 99; i >= 0; --i)
            {
                // Walks back from index 99, removing steps whose Id is 0 or undefined, and stops
                // at the last step that is neither; with ids A, B, 0, 0 and so on, where A and B
                // are nonzero defined ids, two steps remain.
                var passo = formula.Passos[i];
                bool valid = Enum.IsDefined(typeof(PassoId), passo.Id);
                if (passo.Id != 0 && valid) break;
                formula.Passos.RemoveAt(i);
            }

            // removing all passes may lead to unexecution of formula,
            // if will impact Cpu interface ICpu, Cpu class, CpuUnbuilder.
            // Applying the following tip.

            // passo válido representando um passo 'padrão'/neutro
            if (formula.Passos.Count == 0)
            {
                formula.Passos.Add(new Passo());
            }
            return formula;
        }

        protected virtual Cadastro GetCadastro()
        {
            var ba = new ByteStream(_dec.GetTextos());
            var c = new Cadastro();

            int len = Common.Constants.Sharp.Cadastro.EtapaLenght;
            // The lambda captures len as a variable, so changing len between the two calls makes
            // Produtos read with ProductLenght. Each element's string is overwritten in place, so
            // the number of strings read per list is the size the new Cadastro already has.
            Action<System.Collections.IEnumerator> GetStrings = (System.Collections.IEnumerator str) => {
                while (str.MoveNext())
                {
                    (str.Current as StringObj).s = ba.GetString(len);
                }
            };

            // Etapas come before Produtos in the block; CpuUnBuilder.GetTextos writes them in the
            // same order.
            GetStrings(c.Etapas.GetEnumerator());
            len = Common.Constants.Sharp.Cadastro.ProductLenght;
            GetStrings(c.Produtos.GetEnumerator());

            return c;
        }

        protected virtual Relatorio GetRelatorio()
        {
            var ba = new ByteStream(_dec.GetTotais());
            var t = new Relatorio.Total();
            for (int i = 0; i < t.Dosadores.Length; ++i)
            {
                // Each dosador total spans two 16-bit words, low part first: words 1234 and 5 give
                // 1234 + 5*10000 = 51234.
                t.Dosadores[i] = ba.GetUInt16() + ba.GetUInt16()*10000;
            }

            t.Formulas.Clear();
            // The number of per-formula entries comes from the stream's formula count, not from
            // the formulas already decoded.
            for (int i = 0; i < _dec.GetFormulasCount(); ++i)
            {
                var tf = new Relatorio.Total.TotalFormula();
                tf.Execucoes = ba.GetUInt16();
                t.Formulas.Add(tf);
            }

            // All execution counts precede all cancellation counts, so this pass fills in the
            // entries that were just added.
            foreach (var f in t.Formulas)
            {
                f.Cancelamentos = ba.GetUInt16();
            }

            // The last two words hold the overall execution and cancellation totals.
            t.TotalFormulas.Execucoes = ba.GetUInt16();
            t.TotalFormulas.Cancelamentos = ba.GetUInt16();

            var a = new Relatorio.Atividade(_dec.GetAtividade());
            return new Relatorio(t, a);
        }

        protected virtual IParams GetParams()
        {
            return _paramBuilder(_dec.GetParams());
        }
    }
}
