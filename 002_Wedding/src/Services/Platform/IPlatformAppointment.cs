using System.Threading.Tasks;
using Wedding.Infrastructure.Models;

namespace Wedding.Services.Platform
{
    public interface IPlatformAppointment
    {
        /// <summary>
        /// Offers the event to the device calendar, lasting the given number of hours.
        /// </summary>
        Task<bool> AddAppointment(Event evt, int durationInHours);
    }
}
