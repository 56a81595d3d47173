/*
 * Static build settings read across the game; LevelManager, for example, joins version and
 * versionNumber to detect a changed build, and Version.Free limits each chapter to 7 levels.
 */
using UnityEngine;

public enum AndroidVersion
{
    normal, amazon, app, all
};

public enum OtherVersion
{
    normal, magazine, Steam
};

public enum Version
{
    full, Free, Demo, HdAll
};

public class GamePlay : MonoBehaviour
{
	public static Version version = Version.full;
	public static string versionNumber = "1.0.2";
	public static AndroidVersion androidversion;
	public static OtherVersion otherversion;
    public static bool isConsole;
	public static bool isTesting;
	public static bool started;
    public static string hardLanguage = string.Empty;
}
