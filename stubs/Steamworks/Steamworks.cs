// Stand-in of the Steamworks.NET platform service, which is not running here.
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool SetAchievement(string name)
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}
	}
}

public static class SteamManager
{
	public static bool Initialized
	{
		get { return false; }
	}
}
