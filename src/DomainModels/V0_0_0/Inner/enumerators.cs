/*
 * Byte layout of the 29-byte parameter block and its flag bits. Each field has an offset, a size
 * and a _Last member for its final byte, and each offset follows the previous _Last, so the block
 * ends at _LastDosPry = 28. ParamFieldBit pairs a byte offset with a bit mask.
 */
using System;

namespace Sharp.Domain.DomainModels.V0_0_0.Inner
{
    /// <summary>
    /// Sizes share this enum with offsets, so values repeat; for example, ParamsBitsSize and Senha
    /// are both 1. DosVazao holds 8 two-byte values at bytes 12 to 27.
    /// </summary>
    public enum ParamField
    {
        ParamsBits = 0,
        ParamsBitsSize = 1,
        _LastParamsBits = ParamsBits + ParamsBitsSize - 1,

        Senha = _LastParamsBits + 1,
        SenhaSize = 4,
        _LastSenha = Senha + SenhaSize - 1,

        Capacidade = _LastSenha + 1,
        CapacidadeSize = 2,
        _LastCapacidade = Capacidade + CapacidadeSize - 1,

        FiltroSel = _LastCapacidade + 1,
        FiltroSelSize = 1,
        _LastFiltroSel = FiltroSel + FiltroSelSize - 1,

        FiltroCont = _LastFiltroSel + 1,
        FiltroContSize = 1,
        _LastFiltroContinua = FiltroCont + FiltroContSize - 1,

        PreFlush = _LastFiltroContinua + 1,
        PreFlushSize = 1,
        _LastPreFlush = PreFlush + PreFlushSize - 1,

        PosFlush = _LastPreFlush + 1,
        PosFlushSize = 1,
        _LastPosFlush = PosFlush + PosFlushSize - 1,

        Dos8JuntoIdx = _LastPosFlush + 1,
        Dos8JuntoSize = 1,
        _LastDos8Junto = Dos8JuntoIdx + Dos8JuntoSize - 1,

        DosVazao = _LastDos8Junto + 1,
        DosVazaoSize = 2,
        DosVazaoCount = 8,
        _LastDosVazao = DosVazao + DosVazaoSize * DosVazaoCount - 1,

        DosPry = _LastDosVazao + 1,
        DosPrySize = 1,
        _LastDosPry = DosPry + DosPrySize - 1,
    }

    /// <summary>
    /// The flags in byte 0 use masks 1, 2, 4 and 8; Dos8Junto uses mask 1 in byte 11.
    /// </summary>
    public enum ParamFieldBit
    {
        SenhaEn = (int)ParamField.ParamsBits,
        SenhaEnMask = 1,
        VolumePorKgEn = (int)ParamField.ParamsBits,
        VolumePorKgEnMask = 2,
        FlushJuntoEn = (int)ParamField.ParamsBits,
        FlushJuntoMask = 4,
        ModoFormulaEn = (int)ParamField.ParamsBits,
        ModoFormulaMask = 8,
        Dos8JuntoEn = (int)ParamField.Dos8JuntoIdx,
        Dos8JuntoEnMask = 1,
    }

    public interface IParamInfoItem
    {
       string Property { get; }
       int Index { get; }
       int Count { get; }
   }
}
