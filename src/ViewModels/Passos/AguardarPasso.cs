/*
 * A parameterless recipe step that waits for an input signal before continuing.
 */
using Sharp.Domain.Models;

namespace Sharp.Domain.ViewModels.Passos
{
    public class AguardarPasso : PassoBase
    {
        public override PassoId Type => PassoId.AguardaEntrada;

        public override string DisplayMember => "   - Aguardar sinal";
    }
}
