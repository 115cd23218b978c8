using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.CompilerServices;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// Holds the application's MEF container and satisfies the imports of objects that were not
    /// created by it. Each object is composed at most once.
    /// </summary>
    public static class Composition
    {
        private static readonly ConditionalWeakTable<object, object> _composed = new ConditionalWeakTable<object, object>();

        public static CompositionContainer Container { get; set; }

        public static void Compose(params object[] parts)
        {
            Compose((IEnumerable<object>)parts);
        }

        /// <summary>
        /// Composes every item of the sequence, not the sequence itself.
        /// </summary>
        public static void Compose(IEnumerable<object> parts)
        {
            foreach (var part in parts)
            {
                lock (_composed)
                {
                    object marker;
                    if (_composed.TryGetValue(part, out marker))
                    {
                        continue;
                    }
                    _composed.Add(part, part);
                }

                Container.SatisfyImportsOnce(part);
            }
        }
    }
}
