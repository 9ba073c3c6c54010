/*
 * Declares an async contract for taking or picking a photo, each call yielding a string.
 */
using System.Threading.Tasks;

namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IPhotoService
    {
        Task<string> TakePhotoAsync();
        Task<string> PickPhotoAsync();
    }
}
