/*
 * Declares a client that takes a base address and credentials through Initialize and offers GET,
 * POST, PUT and DELETE calls, each taking a url and a parameter object and returning T.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore
{
    public interface IClientServicesClient
    {
        void Initialize(string baseAddress, string userName, string password);
        T CallGet<T>(string url, object parameter);
        T CallPost<T>(string url, object parameter);
        T CallPut<T>(string url, object parameter);
        T CallDelete<T>(string url, object parameter);
    }
}
