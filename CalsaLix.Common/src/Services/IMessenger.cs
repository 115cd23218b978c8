/*
 * Declares registering handlers for a message type and sending messages, both typed by the generic
 * parameter.
 */
using System;

namespace CalsaLix.Common.Services
{
    public interface IMessenger
    {
        void Register<TMessage>(Action<TMessage> handler);
        void Send<TMessage>(TMessage message);
    }
}
