namespace Sharp.Domain.Models
{
    /// <summary>
    /// A 4-byte step: id, Arg1, and Arg2 or the word Arg2w (bytes 2-3, low byte first).
    /// </summary>
    public class Passo
    {
        public Passo() : this(new byte[Common.Constants.Sharp.Formula.PassoSize]) { }

        public Passo(byte[] model)
        {
            Model = model;
        }

        public byte[] Model { get; }

        public PassoId Id { get => (PassoId)Model[0]; set => Model[0] = (byte)value; }

        public byte Arg1 { get => Model[1]; set => Model[1] = value; }

        public byte Arg2 { get => Model[2]; set => Model[2] = value; }

        public ushort Arg2w
        {
            get => (ushort)(Model[2] + Model[3] * 256);
            set
            {
                Model[2] = (byte)(value & 0xFF);
                Model[3] = (byte)(value >> 8);
            }
        }
    }
}
