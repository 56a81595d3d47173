/*
 * Holds a GUI skin, three textures and a static isSnapView flag; does nothing per frame.
 */
using UnityEngine;

public class SnapView : MonoBehaviour
{
	public GUISkin guiskin;

	public Texture textureWhiteBack;

	public Texture textureLogo;

	public Texture texturePause;

	public static bool isSnapView = false;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
