/*
 * Reads the cpu's activity log, a byte buffer of fixed-size entries, and turns each entry into a
 * date string and an event description. Every read first sets the shared Common.Entry.Index and
 * then reads that entry's fields. The constructor must point Common.Entry.Model at the log buffer
 * before any read, and another instance created later repoints the same shared reader.
 */
using Sharp.Domain.DomainModels;
using Sharp.Infra.Services;
using Sharp.Infra.ViewModelHelpers;


namespace Sharp.Domain.ViewModels
{
    internal class AtividadeViewModel
    {
        private CpuDM _cpu;

        public AtividadeViewModel(CpuDM cpu)
        {
            Common.Entry.Model = cpu.Relatorio.Atividades.Model;
            _cpu = cpu;
        }

        public string GetDate(int index)
        {
            Common.Entry.Index = index;
            int mes = Common.Entry.Mes;
            int dia = Common.Entry.Dia;
            int hora = Common.Entry.Hora;
            int min = Common.Entry.Minuto;

            // The layout is dd/MM - HH:mm, e.g. day 5, month 3 at 14:07 gives 05/03 - 14:07;
            // LogVmDTO's string constructor parses this exact layout back by character position.
            return $"{dia:D2}/{mes:D2} - {hora:D2}:{min:D2}";
        }

        protected void SetDate(int index, int mes, int dia, int hora, int min)
        {
            Common.Entry.Index = index;
            Common.Entry.Mes = mes;
            Common.Entry.Dia = dia;
            Common.Entry.Hora = hora;
            Common.Entry.Minuto = min;
        }

        public int Length
        {
            get
            {
                if(_cpu.Relatorio.Atividades.Model != null)
                {
                    // Integer division counts whole entries only, dropping any trailing partial
                    // entry; a null buffer counts as zero entries.
                    return _cpu.Relatorio.Atividades.Model.Length / Common.Constants.Sharp.Log.EntrySize;
                }
                else
                {
                    return 0;
                }
            }
        }

        private string GetRecEvent(int stt, int arg1)
        {
            // The low nibble is the event code and arg1 is the zero-based formula index, shown
            // one-based; an index past the formula list shows F[index], e.g. arg1 2 with two
            // formulas gives R3 - F[2] iniciou.
            int s = stt & 0x0f;
            switch (s)
            {
                case 0: return w("iniciou");
                case 1: return w("terminou");
                case 2: return w("parou por queda de energia");
                case 3: return w("foi cancelada manualmente");
                case 4: return w("foi cancelada pela máquina");
                default: throw new System.ArgumentException("RecEvent desconhecido");
            }

            //local
            string w(string s1)
            {
                string fname = arg1 > _cpu.Formulas.Count - 1 ? $"F[{arg1}]" : _cpu.Formulas[arg1].Nome;
                return $"R{arg1 + 1} - {fname.Trim()} {s1}";
            }
        }

        public string GetEventDesc(int index)
        {
            Common.Entry.Index = index;
            int stt = (int)Common.Entry.Status;
            int arg1 = Common.Entry.Arg1;
            int arg2 = Common.Entry.Arg2;


            const int captPrd = 0x10;
            const int captEvnt = 0x00;
            // The high nibble picks the category; for 0x10 the low nibble is the one-based product
            // number and the quantity is arg2 as high byte and arg1 as low, so stt 0x13, arg2 1,
            // arg1 44 gives product 3 and 300 ml.
            int stt_h = stt & 0xf0;
            switch (stt_h)
            {
                case captEvnt:
                    return GetRecEvent(stt, arg1);
                case captPrd:
                    int prd = stt & 0x0f;
                    int qtd = arg2 * 256 + arg1;
                    return $"D{prd} - {_cpu.Cadastro.Produtos[prd - 1].s} - {qtd}ml";
                case 0x20:
                    return "Dados apagados";
                default:
                    return "Indefinido";
            }
        }
    }
}
