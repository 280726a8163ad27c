/*
 * Empty step placeholder, returned by the factories for undefined or unrecognised step ids.
 */
using Sharp.Domain.Models;

namespace Sharp.Domain.ViewModels.Passos
{
    public class IndefinidoPasso : PassoBase
    {

        public override PassoId Type => PassoId.Indefinido;

        public override string DisplayMember => "   ---Vazio---";
    }
}
