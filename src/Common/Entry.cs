/*
 * A static cursor for reading and writing the fields of one 8-byte log entry inside a shared byte
 * array. Callers set Model to the log array and Index to the entry, and each property then maps to
 * Model[8 * Index + field offset]. Every caller shares this one static state.
 */
using System;

namespace Sharp.Domain.Common
{
    static class Entry
    {
        /// <summary>
        /// Offsets of the fields within an entry; byte 7 is not mapped here.
        /// </summary>
        const int _mesIdx = 0, _diaIdx = 1, _horaIdx = 2, _minIdx = 3, _sttIdx = 4, _arg1Idx = 5, _arg2Idx = 6;
        static int _index;

        public static byte[] Model;

        public static int Index
        {
            get => _index;
            set => _index = value;
        }

        /// <summary>
        /// For example, with Index 2, Hora reads byte 8*2 + 2 = 18.
        /// </summary>
        static int GetData(int fidx)
            => Model[Constants.Sharp.Log.EntrySize * _index + fidx];

        /// <summary>
        /// Only the low byte is stored, so 300 becomes 44.
        /// </summary>
        static void SetData(int fidx, int value)
            => Model[Constants.Sharp.Log.EntrySize * _index + fidx] = (byte)value;

        public static int Mes
        {
            get => GetData(_mesIdx);
            set => SetData(_mesIdx, value);
        }
        public static int Dia
        {
            get => GetData(_diaIdx);
            set => SetData(_diaIdx, value);
        }
        public static int Hora
        {
            get => GetData(_horaIdx);
            set => SetData(_horaIdx, value);
        }
        public static int Minuto
        {
            get => GetData(_minIdx);
            set => SetData(_minIdx, value);
        }
        public static LogStatus Status
        {
            get => (LogStatus)GetData(_sttIdx);
            set => SetData(_sttIdx, (int)value);
        }
        public static int Arg1
        {
            get => GetData(_arg1Idx);
            set => SetData(_arg1Idx, value);
        }
        public static int Arg2
        {
            get => GetData(_arg2Idx);
            set => SetData(_arg2Idx, value);
        }
    }
}
