/*
 * Contract for a light switched by Start and Stop that reports state changes.
 */
using System;

namespace FlashLightApp.Interfaces
{
    public interface ILightHelp
    {
        EventHandler stateChanged { get; set; }
        bool lightOn { get; set; }

        void Start();
        void Stop();
    }

    
}
