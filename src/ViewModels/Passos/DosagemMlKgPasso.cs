/*
 * Dosage step whose volume is held in tenths of ml per kg, bounded by the base class limits.
 */
using Sharp.Domain.Common;
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Sharp.Domain.ViewModels.Passos
{
    public class DosagemMlKgPasso : DosagemPassoBase
    {
        private ushort _volume;

        [Display(Name = "Quantidade (ml/kg)", Description = "Quantidade que será dosada")]
        [RangeIntAsDecimal(typeof(ushort), VolMin, VolMax, 1)]
        public override ushort Volume { get => _volume; set => SetProperty(ref _volume, value, nameof(DisplayMember)); }

        /// <summary>
        /// The tenths are split for display, so Volume 25 shows as 2,5ml/kg of the chosen product.
        /// </summary>
        public override string DisplayMember => $"   - Dosar {Volume / 10},{Volume % 10}ml/kg de {GetProdutoName(Produto)}" ;
    }
}
