/*
 * Reads and writes a controller's formulas, texts, totals, activity log, parameters and identity
 * over a USB board, with each section moved as a raw byte array at a fixed address. Formulas, log,
 * texts and totals sit in external EEPROM at the offsets in ExtEepromAddress, while parameters and
 * serial sit in internal EEPROM and the formula count sits in RAM. The formula count is cached
 * after its first read, and either Setup clears the cache, so each transfer reads it once.
 * Setup(int) sets the expected byte total, the interface Setup picks whether sent or received
 * bytes drive the progress callback, and End forces the final percentage and clears the total.
 */
using Sharp.Domain.Models;
using Sharp.Infra.Comm;
using Sharp.Infra.Common;
using Sharp.Infra.Logging;
using System;

namespace Sharp.Domain.Common
{
    public class CpuUsbStream : ICpuOutStream, ICpuInStream
    {
        /// <summary>
        /// Holds the cached formula count. Null means the next GetFormulasCount call reads it from
        /// RAM.
        /// </summary>
        protected int? _formulaCount;
        /// <summary>
        /// Holds the bytes moved so far. _totalDataCount is the expected total and _progress is the
        /// last percentage reported, which UpdateProgress compares against to skip repeats.
        /// </summary>
        protected int _dataCount;
        protected int _totalDataCount;
        protected int _progress;
        private IUsbBoardBase _bd;

        public CpuUsbStream(IUsbCommEvents events)
        {
            _bd = new UsbBoardEb43(events);
        }

        public CpuUsbStream(IUsbBoardBase board)
        {
            _bd = board;
        }

        public bool Connect() => _bd.Connect();

        /// <summary>
        /// Formula positions start at 1: position 1 maps to address 0 and position 3 to 832.
        /// </summary>
        protected int CalcFormulaAddr(int pos)
            => Constants.Sharp.Formula.Size * (pos - 1);

        #region ICpuOutStream
        public byte[] GetFormula(int pos)
        {
            var data = new byte[Constants.Sharp.Formula.Size];
            var addr = CalcFormulaAddr(pos);
            _bd.ReadI2cEeprom(addr, data);
            return data;
        }

        /// <summary>
        /// Reads every used formula in one block starting at address 0. With 3 formulas that is
        /// 1248 bytes.
        /// </summary>
        public byte[] GetAllFormulas()
        {
            var count = GetFormulasCount();
            var data = new byte[Constants.Sharp.Formula.Size * count];
            var addr = CalcFormulaAddr(1);
            _bd.ReadI2cEeprom(addr, data);
            return data;
        }

        /// <summary>
        /// Reads the log in chunks of 150 entries (1200 bytes each); ten chunks cover all 1500
        /// entries. It stops after the first chunk that holds an entry whose first byte is 0xFF,
        /// which is the end marker.
        /// </summary>
        public byte[] GetAtividade()
        {
            var data = new byte[Constants.Sharp.Log.EntrySize * 150]; // le de 150 em 150 entradas
            
            // True when any entry in the current chunk starts with the end marker.
            bool HasLast()
            {
                for (int i = 0; i < data.Length; i += Constants.Sharp.Log.EntrySize)
                    if (data[i] == 0xFF)
                        return true;
                return false;
            }

            var bs = new ByteStream(Constants.Sharp.Log.Size);

            int j=0;
            for(; j<10; j++)
            {
                var addr = (int)ExtEepromAddress.Log + j * data.Length;
                _bd.ReadI2cEeprom(addr, data);
                bs.Put(data);
                if (HasLast())
                    break;
            }
            var d = bs.Model;
            // On an early stop the last slot is marked as well, so the test below treats the log
            // as a complete update.
            if (j < 10)
                d[Constants.Sharp.Log.Size - Constants.Sharp.Log.EntrySize] = 0xFF;
            
            // Counts the entries before the first marker. With the marker at entry 3, count is 3.
            int count = 0;
            for (j = 0; j < Constants.Sharp.Log.Size; j += Constants.Sharp.Log.EntrySize)
            {
                if (d[j] == 0xFF)
                    break;
                count++;
            }

            if (count == Constants.Sharp.Log.Count || d[Constants.Sharp.Log.Size - Constants.Sharp.Log.EntrySize] == 0xFF)
            {
                // atualizacao completa
                var size = count * Constants.Sharp.Log.EntrySize;
                // Only the counted entries are kept: a count of 3 gives 24 bytes, and a count of 0
                // gives an empty array.
                Array.Resize(ref d, size);
            }
            else
            {
                // rebuild, pode conter log em falha, removido
                var dd = new byte[Constants.Sharp.Log.Size - Constants.Sharp.Log.EntrySize];
                var firstUsed = (count + 1) * Constants.Sharp.Log.EntrySize;
                var firstUsedSize = Constants.Sharp.Log.Size - firstUsed;
                Array.Copy(d, firstUsed, dd, 0, firstUsedSize);

                if (count > 0)
                {
                    var firstUnused = firstUsedSize;
                    firstUsedSize = dd.Length - firstUsedSize;
                    Array.Copy(d, 0, dd, firstUnused, firstUsedSize);
                }
                d = dd;
            }

            return d;
        }

        /// <summary>
        /// Builds the CalcSize(count) layout: the dosers, count execution words, count cancellation
        /// words, then the overall total. The EEPROM reserves room for 40 formulas in each
        /// per-formula block, but only the first count entries are read, so the result is packed.
        /// </summary>
        public byte[] GetTotais()
        {
            var data = new byte[Constants.Sharp.Total.DosersTotalSize];
            _bd.ReadI2cEeprom((int)ExtEepromAddress.Total, data);

            var count = GetFormulasCount();
            var bs = new ByteStream(new byte[Constants.Sharp.Total.CalcSize(count)]);
            bs.Put(data);

            // With no formulas, only the dosers and the overall total are read, 32 + 4 bytes.
            if (count > 0)
            {
                data = new byte[Constants.Sharp.Total.FormulaExecsSize * count];
                _bd.ReadI2cEeprom((int)ExtEepromAddress.TotalFormulaExecs, data);
                bs.Put(data);

                data = new byte[Constants.Sharp.Total.FormulaCancelsSize * count];
                _bd.ReadI2cEeprom((int)ExtEepromAddress.TotalFormulaCancels, data);
                bs.Put(data);
            }

            data = new byte[Constants.Sharp.Total.FormulaTotalSize];
            _bd.ReadI2cEeprom((int)ExtEepromAddress.TotalGeralFormula, data);
            bs.Put(data);

            return bs.Model;
        }

        /// <summary>
        /// The count comes from the controller, not from the data, so the data must have been laid
        /// out for the same formula count. When the count is zero only the per-formula totals are
        /// skipped.
        /// </summary>
        public void PutTotais(byte[] data)
        {
            var bs = new ByteStream(data);

            var buf = bs.GetBytes(Constants.Sharp.Total.DosersTotalSize);
            _bd.WriteI2cEeprom((int)ExtEepromAddress.Total, buf);

            var count = GetFormulasCount();
            if (count != 0)
            {
                buf = bs.GetBytes(Constants.Sharp.Total.FormulaExecsSize * count);
                _bd.WriteI2cEeprom((int)ExtEepromAddress.TotalFormulaExecs, buf);

                buf = bs.GetBytes(Constants.Sharp.Total.FormulaCancelsSize * count);
                _bd.WriteI2cEeprom((int)ExtEepromAddress.TotalFormulaCancels, buf);
            }

            buf = bs.GetBytes(Constants.Sharp.Total.FormulaTotalSize);
            _bd.WriteI2cEeprom((int)ExtEepromAddress.TotalGeralFormula, buf);
        }

        public byte[] GetTextos()
        {
            var data = new byte[Constants.Sharp.Cadastro.Size];
            _bd.ReadI2cEeprom((int)ExtEepromAddress.Cadastro, data);
            return data;
        }

        public byte[] GetParams()
        {
            var data = new byte[Constants.Sharp.Params.Size];
            _bd.ReadIntEeprom((int)IntEepromAddress.Params, data);
            return data;
        }

        public CpuInfo GetCpuInfo()
        {
            var data = new byte[2];
            _bd.ReadIntEeprom((int)IntEepromAddress.Serie, data);
            // The serial is two bytes, low byte first: 0x34 then 0x12 gives 0x1234 = 4660.
            var serie = (data[1] << 8) + data[0];

            // In the version bytes, index 1 is major, index 0 is minor and index 4 is patch. So
            // data[1]=0, data[0]=5 and data[4]=11 give "V.0.5.11".
            data = _bd.ReadVersions();
            var firmVersion = $"Cpu {serie} - V.{data[1]}.{data[0]}.{data[4]}";
            return new CpuInfo(firmVersion, data[1], data[0], data[4], CpuInfo.Type.Cpu);
        }

        /// <summary>
        /// Reads a single RAM byte only when no count is cached, so the value is always 0 to 255.
        /// </summary>
        public int GetFormulasCount()
        {
            if (_formulaCount != null)
                return (int)_formulaCount;
            var data = new byte[1];
            _bd.ReadRam((int)RamAddress.FormulasCount, data);
            _formulaCount = data[0];
            return (int)_formulaCount;
        }

        /// <summary>
        /// Byte offsets in the external EEPROM, where each Last* member is the final byte of its
        /// region. Worked values: the log starts at 16704 and its last entry at 28696, cadastro at
        /// 28704, totals at 29184, executions at 29216, cancellations at 29296 and the overall
        /// total at 29376. Each per-formula block has room for 40 formulas.
        /// </summary>
        private enum ExtEepromAddress
        {
            Formula = 0,
            LastFormula = Constants.Sharp.Formula.Size * Constants.Sharp.Formula.Count - 1,
            LogFiller = LastFormula + 1,
            LastLogFiller = Log - 1,
            Log = 16704,
            LogLastEntry = Log + Constants.Sharp.Log.Size - Constants.Sharp.Log.EntrySize,
            LastLog = Log + Constants.Sharp.Log.Size - 1,
            Cadastro = LastLog + 1,
            Etapa = Cadastro,
            LastEtapa = Produto - 1,
            Produto = Etapa + Constants.Sharp.Cadastro.EtapaCount * Constants.Sharp.Cadastro.EtapaLenght,
            LastProduto = TelaInicial - 1,
            TelaInicial = Produto + Constants.Sharp.Cadastro.ProductCount * Constants.Sharp.Cadastro.ProductLenght,
            LastTelaInicial = _Filler,
            LastCadastro = _Filler,         // Filler
            Total = Cadastro + Constants.Sharp.Cadastro.Size,
            _Filler = Total - 1,     // compatibilidade
            TotalDosadores = Total,
            LastTotalDosadores = TotalFormulaExecs - 1,
            TotalFormulaExecs = TotalDosadores + Constants.Sharp.Total.DosersTotalSize,
            LastTotalFormulaExecs = TotalFormulaCancels - 1,
            TotalFormulaCancels = TotalFormulaExecs + Constants.Sharp.Total.FormulaCount * Constants.Sharp.Total.FormulaExecsSize,
            LastTotalFormulaCancels = TotalGeralFormula - 1,
            TotalGeralFormula = TotalFormulaCancels + Constants.Sharp.Total.FormulaCount * Constants.Sharp.Total.FormulaCancelsSize,
            LastTotalGeralFormula = LastTotal - 1,
            LastTotal = TotalGeralFormula + Constants.Sharp.Total.FormulaTotalSize
        }

        private enum IntEepromAddress
        {
            Serie,
            /// <summary>
            /// The serial takes bytes 0 and 1, so the parameters start at 2.
            /// </summary>
            Params = 2,
        }

        private enum RamAddress
        {
            FormulasCount = 0x101
        }
        #endregion


        #region ICpuInStream
        public void PutCpuInfo(CpuInfo info)
        {
        }

        /// <summary>
        /// Marks each position from posIni to posEnd, inclusive, as erased by writing a single 0xFF
        /// at its first byte.
        /// </summary>
        protected void ApagaFormulas(int posIni, int posEnd)
        {
            var data = new byte[] { 0xFF };
            for (int i = posIni; i <= posEnd; i++)
                PutFormula(i, data);
        }

        /// <summary>
        /// When the count shrinks, formulas above the new count are erased before the RAM count is
        /// written. Going from 5 to 3, positions 4 and 5 get the marker at 1248 and 1664. Each
        /// GetFormulasCount call here returns the cached old count, and the cache is updated last.
        /// </summary>
        public void PutFormulasCount(int count)
        {
            if (GetFormulasCount() != count)
            {
                if (GetFormulasCount() > count)
                    ApagaFormulas(count + 1, GetFormulasCount());
                var data = new byte[] { (byte)count };
                _bd.WriteRam((int)RamAddress.FormulasCount, data);
                _formulaCount = count;
            }
        }

        public void PutFormula(int pos, byte[] data)
        {
            var addr = CalcFormulaAddr(pos);
            _bd.WriteI2cEeprom(addr, data);
        }

        /// <summary>
        /// Writes the whole block from address 0, so data must hold the formulas back to back in
        /// position order.
        /// </summary>
        public void PutAllFormulas(byte[] data)
        {
            _bd.WriteI2cEeprom((int)ExtEepromAddress.Formula, data);
        }

        /// <summary>
        /// Stores all parameters in internal EEPROM, then copies consecutive slices to three RAM
        /// areas. The slices are 1 + 8 + 20 bytes, which is the full 29-byte Params.Size.
        /// </summary>
        public void PutParams(byte[] data)
        {
            _bd.WriteIntEeprom((int)IntEepromAddress.Params, data);
            var par = new ByteStream(data);
            _bd.WriteRam(0x41, par.GetBytes(1));
            _bd.WriteRam(0x14d, par.GetBytes(8));
            _bd.WriteRam(0x18d, par.GetBytes(20));
        }

        public void PutTextos(byte[] data)
        {
            _bd.WriteI2cEeprom((int)ExtEepromAddress.Cadastro, data);
        }

        /// <summary>
        /// Data shorter than one entry is replaced by a lone 0xFF, which leaves an empty log. A log
        /// that is not full gets an end marker after its entries and its last slot marked, so
        /// GetAtividade reads it as a complete update.
        /// </summary>
        public void PutAtividade(byte[] data)
        {
            // log
            var log = new byte[] { 0xFF };
            if (data.Length < Constants.Sharp.Log.EntrySize)
                _bd.WriteI2cEeprom((int)ExtEepromAddress.Log, log);
            else
            {
                _bd.WriteI2cEeprom((int)ExtEepromAddress.Log, data);
                if (data.Length < Constants.Sharp.Log.Size)
                    _bd.WriteI2cEeprom((int)ExtEepromAddress.Log + data.Length, log);
            }
            if (data.Length < Constants.Sharp.Log.Size)
                _bd.WriteI2cEeprom((int)ExtEepromAddress.LogLastEntry, log);
        }
        #endregion


        #region ICpuInStream e ICpuOutStream
        /// <summary>
        /// Call this before each transfer: both End methods reset the total to 0, and with a total
        /// of 0 no progress is reported.
        /// </summary>
        public void Setup(int totalDataCount)
        {
            _totalDataCount = totalDataCount;
        }

        public void End()
        {
        }
        #endregion


        #region ICpuInStream
        /// <summary>
        /// For writing to the board: progress follows the bytes sent, and the received hook is
        /// cleared.
        /// </summary>
        void ICpuInStream.Setup()
        {
            _formulaCount = null;

            _dataCount = 0;
            _bd.OnDataSent = OnDataSent;
            _bd.OnDataReceived = null;
        }

        public Action<int> OnProgressChanged { get; set; }

        /// <summary>
        /// Sets the count to the total so that any final report is 100.
        /// </summary>
        void ICpuInStream.End()
        {
            _dataCount = _totalDataCount;
            UpdateProgress();
            _totalDataCount = 0;
        }
        #endregion

        #region ICpuOutStream      
        /// <summary>
        /// For reading from the board: progress follows the bytes received, and the sent hook is
        /// cleared.
        /// </summary>
        void ICpuOutStream.Setup()
        {
            _formulaCount = null;

            _dataCount = 0;
            _bd.OnDataSent = null;
            _bd.OnDataReceived = OnDataReceived;
        }

        void ICpuOutStream.End()
        {
            _dataCount = _totalDataCount;
            UpdateProgress();
            _totalDataCount = 0;
        }
        #endregion

        protected void OnDataReceived(int count)
        {
            _dataCount += count;
            UpdateProgress();
        }

        protected void OnDataSent(int count)
        {
            _dataCount += count;
            UpdateProgress();
        }

        /// <summary>
        /// Reports the whole-number percentage of the total, only when it changes, capped at 100.
        /// For example, 450 of 1200 bytes gives 37.
        /// </summary>
        protected void UpdateProgress()
        {
            if (_totalDataCount > 0)
            {
                var p = (_dataCount * 100) / _totalDataCount;
                if (p != _progress)
                {
                    _progress = p;
                    OnProgressChanged?.Invoke(p > 100 ? 100 : p);
                }
            }
        }

        /// <summary>
        /// Disposes the board, including one passed in by the caller.
        /// </summary>
        public void Dispose()
        {
            _bd.Dispose();
        }

        public bool LogEnable
        {
            get => _bd.LogEnable;
            set => _bd.LogEnable = value;
        }
    }
}
