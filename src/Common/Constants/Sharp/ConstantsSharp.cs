/*
 * Fixed sizes and counts, in bytes, that describe how the controller's memory is laid out, along
 * with the display size and the highest supported version. Each section size is a per-item size
 * times a count, and Cpu.CalcSize adds the sections for a given number of formulas and log
 * entries.
 */
namespace Sharp.Domain.Common.Constants.Sharp
{
    public static class Cpu
    {
        /// <summary>
        /// This is the sum of every section for the given counts. With 40 formulas and 1500 log
        /// entries it is 416*40 + 480 + 12000 + 29 + 196 = 29345.
        /// </summary>
        public static int CalcSize(int formulaCount, int logCount)
            => Formula.Size * formulaCount + Cadastro.Size + Log.EntrySize * logCount + Params.Size + Total.CalcSize(formulaCount);
    }

    public static class Total
    {
        public const int DoserSize = 4;
        public const int DosersCount = 8;
        public const int DosersTotalSize = DoserSize * DosersCount;

        public const int FormulaCount = 40;
        public const int FormulaExecsSize = 2;
        public const int FormulaCancelsSize = 2;
        public const int FormulaTotalSize = 4;
        /// <summary>
        /// This equals CalcSize(FormulaCount): 32 + 41*4 = 196.
        /// </summary>
        public const int TotalSize = 196;

        /// <summary>
        /// The (formulaCount + 1) * 4 part covers 2 bytes of executions and 2 of cancellations per
        /// formula, plus the 4-byte overall total. For 3 formulas that is 32 + 4*4 = 48.
        /// </summary>
        public static int CalcSize(int formulaCount)
            => DosersTotalSize + (formulaCount + 1) * FormulaTotalSize;
    }

    public static class Log
    {
        public const int EntrySize = 8;
        public const int Count = 1500;

        public const int Size = EntrySize * Count;
    }
    public static class Cadastro
    {
        public const int EtapaCount = 20;
        public const int EtapaLenght = 16;
        public const int ProductCount = 8;
        public const int ProductLenght = 16;
        // Linhas para exibir ao iniciar o app
        public const int InitialScreenLines = 2;
        public const int InitialScreenLineLenght = 16;
        /// <summary>
        /// 320 + 128 + 32 = 480 bytes.
        /// </summary>
        public const int Size = EtapaCount * EtapaLenght + ProductCount * ProductLenght + InitialScreenLines * InitialScreenLineLenght;
    }

    public static class Params
    {
        public const int Size = 29;
    }

    public static class Formula
    {
        public const int NomeLenght = 16;
        public const int PassoSize = 4;
        public const int PassoCount = 100;
        /// <summary>
        /// 16 + 4*100 = 416 bytes per formula.
        /// </summary>
        public const int Size = (NomeLenght + PassoSize * PassoCount);
        public const int Count = 40;
    }

    public static class Board
    {
        public const int DisplayColumns = 16;
        public const int DisplayLines = 2;
        public const int DosersCount = 8;
    }
    public static class LastVersion
    {
        public const int Patch = 11;
        public const int Minor = 5;
        /// <summary>
        /// Helpers.GetAppVersionString shows these as "0.5.11".
        /// </summary>
        public const int Major = 0;
    }
}
