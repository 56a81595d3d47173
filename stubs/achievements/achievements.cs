// Stand-in of the native achievements plug-in: it keeps the callback and never calls it on its own.
using System;

public static class achievements
{
	public delegate void Callback(IntPtr objectName, IntPtr commandName, IntPtr commandData);

	public static Callback callback { get; private set; }

	public static void ConnectCallback(Callback c)
	{
		callback = c;
	}
}
