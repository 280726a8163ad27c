/*
 * Recipe step that sets the displayed stage text, chosen by a stage number from 1 to 20.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Sharp.Domain.ViewModels.Passos
{
    public class EtapaPasso : PassoBase
    {
        public const byte Min = 1;
        public const byte Max = 20;

        protected byte etapaNum;

        public override PassoId Type => PassoId.Etapa;
        [Display(Name = "Etapa", Description = "Define o texto da etapa da receita")]
        [Infra.Common.Options(typeof(byte), Min, Max, typeof(EtapaPasso), "GetEtapaName")]
        public byte EtapaNum { get => etapaNum; set => SetProperty(ref etapaNum, value, nameof(DisplayMember)); }

        /// <summary>
        /// Maps a stage number to its text; it must be assigned before DisplayMember is read, since
        /// it is invoked without a null check.
        /// </summary>
        public static Func<object, string> GetEtapaName { get; set; }

        public override string DisplayMember => $"Etapa {GetEtapaName(EtapaNum)}";
    }
}
