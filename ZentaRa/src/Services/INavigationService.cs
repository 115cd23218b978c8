/*
 * Contract for navigating to a Uri, used by the project home-page command.
 */
using System;

namespace ZentaRa.Services
{
    public interface INavigationService
    {
        void NavigateTo(Uri destination);
    }
}
