using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace CalsaLix.Common.Services
{
    /// <summary>
    /// Delivers each message synchronously to every handler registered for the message's static
    /// type, in order of registration. The MEF export is the shared broadcast messenger; views and
    /// view models make their own private instances.
    /// </summary>
    [Export(typeof(IMessenger))]
    public class Messenger : IMessenger
    {
        private readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();

        public Messenger()
        {
        }

        public void Register<TMessage>(Action<TMessage> handler)
        {
            lock (_handlers)
            {
                List<Delegate> list;
                if (!_handlers.TryGetValue(typeof(TMessage), out list))
                {
                    list = new List<Delegate>();
                    _handlers.Add(typeof(TMessage), list);
                }
                list.Add(handler);
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            Delegate[] handlers;
            lock (_handlers)
            {
                List<Delegate> list;
                if (!_handlers.TryGetValue(typeof(TMessage), out list))
                    return;
                handlers = list.ToArray();
            }
            foreach (Action<TMessage> handler in handlers)
            {
                handler(message);
            }
        }
    }
}
