// Stand-in for VoxelBusters Native Plugins' entry points (NPBinding, NPSettings) and its network check:
// the services are the stand-ins in this folder; the network always answers connected.
using System;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	public static NetworkConnectivity NetworkConnectivity { get; } = new NetworkConnectivity();
	public static Billing Billing { get; } = new Billing();
	public static NotificationService NotificationService { get; } = new NotificationService();
	public static Twitter Twitter { get; } = new Twitter();
}

namespace VoxelBusters.NativePlugins
{
	public static class NPSettings
	{
		public static BillingSettings Billing { get; } = new BillingSettings();
	}

	public class NetworkConnectivity
	{
		public bool IsConnected { get { return true; } }

		public void Initialise() { Console.WriteLine("[network] connected"); }
	}
}
