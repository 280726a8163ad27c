/*
 * Forwards each dialog message synchronously to the single OnAvailableNotice delegate, which must
 * be set before the first call.
 */
using Sharp.Domain.Models;
using Sharp.Infra.ViewModelHelpers;
using System;

namespace Sharp.Domain.Common
{
    interface IMessageSender
    {
        void SendMessage(DialogViewModel msg);
    }

    class MessageSender : IMessageSender
    {
        public Action<DialogViewModel> OnAvailableNotice;
        public void SendMessage(DialogViewModel msg)
        {
            OnAvailableNotice(msg);
        }
    }
}
