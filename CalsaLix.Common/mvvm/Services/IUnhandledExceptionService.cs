using System;

namespace CalsaLix.Common.MVVM.Services
{
    public interface IUnhandledExceptionService
    {
        Guid ProductGuid { set; }

        string ErrorServer { set; }

        /// <summary>
        /// Reports an exception that nothing else handled.
        /// </summary>
        void HandleException(string source, Exception exception);
    }
}
