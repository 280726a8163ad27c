/*
 * Common base for both dosage steps: a product number from 1 to 8, a volume whose unit each
 * subclass defines, and the shared step type Dosagem.
 */
using Sharp.Domain.Models;
using Sharp.Infra.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Sharp.Domain.ViewModels.Passos
{
    public abstract class DosagemPassoBase : PassoBase
    {
        public const byte ProdMin = 1;
        public const byte ProdMax = 8;
        public const byte VolMin = 1;
        public const ushort VolMax = 9999;

        private byte _produto;
        public abstract ushort Volume { get; set; }

        public override PassoId Type => PassoId.Dosagem;
        [Display(Name = "Produto", Description = "Produto que será dosado")]
        [Infra.Common.Options(typeof(byte), ProdMin, ProdMax, typeof(DosagemPassoBase), "GetProdutoName")]
        public byte Produto { get => _produto; set => SetProperty(ref _produto, value, nameof(DisplayMember)); }
        /// <summary>
        /// Must be assigned before any DisplayMember is read, since both subclasses invoke it
        /// directly.
        /// </summary>
        public static Func<object,string> GetProdutoName { get; set; }
    }
}
