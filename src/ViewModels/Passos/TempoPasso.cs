/*
 * Timer step that waits Tempo units, from 1 to 255, before the next step, with Unidade choosing
 * the unit.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Sharp.Domain.ViewModels.Passos
{
    public class TempoPasso : PassoBase
    {
        private byte _tempo;
        private bool _unidade;

        public override PassoId Type => PassoId.Tempo;

        [Display(Name = "Tempo", Description = "Aguardar um tempo antes de executar o próximo passo")]
        [CustomRange(typeof(byte), 1, 0xff)]
        public byte Tempo { get => _tempo; set => SetProperty(ref _tempo, value, nameof(DisplayMember)); }
        /// <summary>
        /// false means minutes and true means seconds, in the same order as the Minutos and
        /// Segundos labels.
        /// </summary>
        [Display(Name ="Unidade")]
        [Options(typeof(bool), false, true, "Minutos","Segundos")]
        public bool Unidade { get => _unidade; set => SetProperty(ref _unidade, value, nameof(DisplayMember)); }

        /// <summary>
        /// Tempo 5 shows Tempo: 5min. when Unidade is false and Tempo: 5s when it is true.
        /// </summary>
        public override string DisplayMember => $"   - Tempo: {Tempo}{(!Unidade ? "min." : "s")}";

        public TempoPasso()
        {

        }
    }
}
