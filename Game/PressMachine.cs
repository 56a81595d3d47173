using UnityEngine;

/// <summary>
/// A press whose wings close at closeSpeed, open at openSpeed and wait delayOfNextPress before the
/// next press. An automatic one presses by itself from startDelay on; the other kind when the
/// player is near its wings. Shutting on a player between the wings kills it. ignorePlayer: the
/// player neither sets it off nor is crushed.
/// </summary>
public class PressMachine : MonoBehaviour
{
	public Transform[] wings;
	public float closedGap = 0.05f;
	public bool isAutomatic;
	public float startDelay;
	public float closeSpeed = 1f;
	public float openSpeed = 1f;
	public float delayOfNextPress = 1f;
	public bool ignorePlayer;
	public bool isPlayerBetweenMyWings;
	public bool isPlayerOutsideMyWings;

	private Vector3[] openPositions;
	private float shut;
	private bool closing;
	private bool opening;
	private float nextPress;

	void Start()
	{
		openPositions = new Vector3[wings.Length];
		for (int i = 0; i < wings.Length; i++)
		{
			openPositions[i] = wings[i].localPosition;
		}
		nextPress = Time.time + startDelay;
	}

	void Update()
	{
		if (!closing && !opening && Time.time >= nextPress && (isAutomatic || isPlayerOutsideMyWings && !ignorePlayer))
		{
			closing = true;
		}
		if (closing)
		{
			shut = Mathf.Min(1f, shut + closeSpeed * Time.deltaTime);
			if (shut >= 1f)
			{
				closing = false;
				opening = true;
				if (isPlayerBetweenMyWings && !ignorePlayer && GameGUI.gamePlaying)
				{
					GameGUI.playerDied = true;
					GameGUI.bloodExplode = true;
				}
			}
		}
		else if (opening)
		{
			shut = Mathf.Max(0f, shut - openSpeed * Time.deltaTime);
			if (shut <= 0f)
			{
				opening = false;
				nextPress = Time.time + delayOfNextPress;
			}
		}
		// Each wing moves along its local x from where it was placed to closedGap from the middle.
		for (int i = 0; i < wings.Length; i++)
		{
			Vector3 open = openPositions[i];
			wings[i].localPosition = Vector3.Lerp(open, new Vector3(Mathf.Sign(open.x) * closedGap, open.y, open.z), shut);
		}
	}
}
