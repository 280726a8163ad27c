/*
 * Four states, with Disconnected first, so it holds value 0 and is the default.
 */
namespace Sharp.Domain.ViewModels
{
    public enum UsbCpuState
    {
        Disconnected,
        Connecting,
        Connected,
        Stopped,
    }
}
