// Stand-in for Plugin.Connectivity (not served by any registry here): reports whether this machine has a network interface up.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>True when a network interface other than loopback is up.</summary>
        bool IsConnected { get; }

        /// <summary>Raised on a background thread when the machine's interfaces or addresses change.</summary>
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    sealed class MachineConnectivity : IConnectivity
    {
        public MachineConnectivity()
        {
            NetworkChange.NetworkAddressChanged += OnNetworkChange;
            NetworkChange.NetworkAvailabilityChanged += OnNetworkChange;
        }

        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        void OnNetworkChange(object sender, EventArgs e)
        {
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
        }
    }
}
