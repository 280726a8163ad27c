/*
 * Dosage step whose volume is a whole number of millilitres, from VolMin to VolMax (1 to 9999).
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Sharp.Domain.ViewModels.Passos
{
    public class DosagemPasso : DosagemPassoBase
    {
        private ushort _volume;

       [Display(Name = "Quantidade (ml)", Description = "Quantidade que será dosada")]
       [CustomRange(typeof(ushort), VolMin, VolMax)]
        public override ushort Volume { get => _volume; set => SetProperty(ref _volume, value, nameof(DisplayMember)); }

        /// <summary>
        /// The product text comes from the static GetProdutoName delegate, e.g. Volume 250 gives
        /// Dosar 250ml de followed by that name.
        /// </summary>
        public override string DisplayMember => $"   - Dosar {Volume}ml de {GetProdutoName(Produto)}";

    }
}
