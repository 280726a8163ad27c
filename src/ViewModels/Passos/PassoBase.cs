/*
 * Base for every recipe step view-model: a step type, one line of list text, and a way to
 * re-announce that text.
 */
using Sharp.Domain.Models;
using Sharp.Infra.Common;

namespace Sharp.Domain.ViewModels.Passos
{
    public abstract class PassoBase : BindableBase, IDisplayableMember
    {
        public abstract PassoId Type { get; }

        public abstract string DisplayMember { get; }

        public void RefreshDisplay()
        {
            base.OnPropertyChanged(nameof(DisplayMember));
        }
    }
}
