/*
 * Abstract base for the portal's layouts. It injects the shared service bundle and host
 * environment and exposes the user store and its tenant as read-through shortcuts. It also offers
 * an overridable busy flag, a helper that pads async work to a minimum duration, and the dispose
 * pattern, so subclasses override Dispose(bool).
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.Layouts
{
    public abstract class BaseReviveLayout : LayoutComponentBase, IDisposable
    {
        #region Properties -------------------------------------------------------------------------

        public virtual bool IsBusy { get; set; }

        public ReviveDataStoreDto Store => Services.Users.Store;

        public Prilaren.Abstractions.GarraVio Tenant => Store.Tenant;

        [Inject]
        public AllServices Services { get; set; }

        [Inject]
        public IWebAssemblyHostEnvironment Environment { get; set; }

        #endregion Properties

        #region Methods ----------------------------------------------------------------------------

        /// <summary>
        /// Waits for the work, then delays for whatever remains of the minimum: with 500 ms and
        /// work taking 120 ms it waits 380 ms more, while work taking 700 ms gives Math.Max 0 and
        /// no extra wait. An exception from the work propagates before any delay.
        /// </summary>
        public static async Task ExecuteWithMinimumDelayAsync(Func<Task> functionToExecute, int minimumDelayInMilliseconds)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            await functionToExecute();
            long executionTime = stopwatch.ElapsedMilliseconds;
            await Task.Delay((int)Math.Max(0, minimumDelayInMilliseconds - executionTime));
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Routes disposal through the virtual Dispose(true) so subclasses clean up in one place.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Methods
    }
}
