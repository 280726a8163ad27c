/*
 * Kinds of formula step, each stored as one byte with a display name. Indefinido is 0, the default
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace Sharp.Domain.Models
{
    public enum PassoId : byte
    {
        [Display(Name = "Indefinido")] Indefinido,
        [Display(Name = "Etapa")] Etapa,
        [Display(Name = "Dosagem")] Dosagem,
        [Display(Name = "Tempo")] Tempo,
        [Display(Name = "Aguardar Sinal")] AguardaEntrada,
    }
}
