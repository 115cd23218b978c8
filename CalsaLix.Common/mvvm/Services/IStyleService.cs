using System;
using CalsaLix.Common.Model;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// The styles documents use, by id or, for a default style, by target type.
    /// </summary>
    public interface IStyleService
    {
        SniperStyle GetStyle(int id);

        SniperStyle GetStyle(Type targetType);
    }
}
