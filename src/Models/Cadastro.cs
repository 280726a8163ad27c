/*
 * Holds the stage and product names as arrays of slot objects created up front, so every index
 * below the counts in Constants can be read at once and each name is set through its slot's s
 * field.
 */
namespace Sharp.Domain.Models
{
    /// <summary>
    /// Stage and product names, a fixed number of slots each.
    /// </summary>
    public class Cadastro
    {
        public Cadastro()
        {
            Etapas = NewSlots(Common.Constants.Sharp.Cadastro.EtapaCount);
            Produtos = NewSlots(Common.Constants.Sharp.Cadastro.ProductCount);
        }

        public StringObj[] Etapas { get; }

        public StringObj[] Produtos { get; }

        static StringObj[] NewSlots(int count)
        {
            var slots = new StringObj[count];
            for (int i = 0; i < count; i++)
                slots[i] = new StringObj();
            return slots;
        }
    }
}
