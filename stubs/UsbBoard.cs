// Stand-in for the controller board on USB and its driver (a device that is not here): one
// simulated board per instance, whose memories are plain arrays. It starts erased, as a new
// board does, and answers with the versions in Versions.
using System;

namespace Sharp.Infra.Comm
{
    public interface IUsbCommEvents
    {
        void OnConnected();
        void OnDisconnected();
    }

    public interface IUsbBoardBase : IDisposable
    {
        bool Connect();
        void ReadI2cEeprom(int address, byte[] data);
        void WriteI2cEeprom(int address, byte[] data);
        void ReadIntEeprom(int address, byte[] data);
        void WriteIntEeprom(int address, byte[] data);
        void ReadRam(int address, byte[] data);
        void WriteRam(int address, byte[] data);
        byte[] ReadVersions();
        Action<int> OnDataSent { get; set; }
        Action<int> OnDataReceived { get; set; }
        bool LogEnable { get; set; }
    }

    public class UsbCommAbortedException : Exception
    {
    }

    public class UsbBoardEb43 : IUsbBoardBase
    {
        private IUsbCommEvents _events;
        private bool _open;
        private byte[] _i2cEeprom = NewMemory(32 * 1024, 0xFF);
        private byte[] _intEeprom = NewMemory(256, 0xFF);
        private byte[] _ram = NewMemory(4 * 1024, 0);

        public UsbBoardEb43(IUsbCommEvents events)
        {
            _events = events;
        }

        /// <summary>
        /// Minor at 0, major at 1, patch at 4.
        /// </summary>
        public byte[] Versions { get; set; } =
        {
            Sharp.Domain.Common.Constants.Sharp.LastVersion.Minor,
            Sharp.Domain.Common.Constants.Sharp.LastVersion.Major,
            0, 0,
            Sharp.Domain.Common.Constants.Sharp.LastVersion.Patch
        };

        public Action<int> OnDataSent { get; set; }
        public Action<int> OnDataReceived { get; set; }
        public bool LogEnable { get; set; }

        public bool Connect()
        {
            _open = true;
            _events?.OnConnected();
            return true;
        }

        public void Dispose()
        {
            _open = false;
            _events?.OnDisconnected();
        }

        public void ReadI2cEeprom(int address, byte[] data) => Read(_i2cEeprom, address, data);
        public void WriteI2cEeprom(int address, byte[] data) => Write(_i2cEeprom, address, data);
        public void ReadIntEeprom(int address, byte[] data) => Read(_intEeprom, address, data);
        public void WriteIntEeprom(int address, byte[] data) => Write(_intEeprom, address, data);
        public void ReadRam(int address, byte[] data) => Read(_ram, address, data);
        public void WriteRam(int address, byte[] data) => Write(_ram, address, data);

        public byte[] ReadVersions()
        {
            CheckOpen();
            return (byte[])Versions.Clone();
        }

        private void Read(byte[] memory, int address, byte[] data)
        {
            CheckOpen();
            Array.Copy(memory, address, data, 0, data.Length);
            OnDataReceived?.Invoke(data.Length);
        }

        private void Write(byte[] memory, int address, byte[] data)
        {
            CheckOpen();
            Array.Copy(data, 0, memory, address, data.Length);
            OnDataSent?.Invoke(data.Length);
        }

        private void CheckOpen()
        {
            if (!_open)
                throw new UsbCommAbortedException();
        }

        private static byte[] NewMemory(int size, byte value)
        {
            var memory = new byte[size];
            for (int i = 0; i < size; i++)
                memory[i] = value;
            return memory;
        }
    }
}
