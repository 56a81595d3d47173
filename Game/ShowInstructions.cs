/*
 * Marks an instruction point in a level. Outside the intro scene it spawns a sign in front of
 * itself. When the player enters its trigger, it records its id and pushes localized title and
 * text into GameGUI's shared static fields to display them. In the intro scene those fields are
 * cleared again 3.2 seconds later by HideInstructions.
 */
using UnityEngine;

public class ShowInstructions : MonoBehaviour
{
	public int instructionId;
	public bool shownInstructions;
	public GameObject signagePrefab;
	public string strIntructionsTitle = string.Empty;
	public string strIntructionsText = string.Empty;

	private void Start()
	{
		if (GameGUI.gameGui && !GameGUI.gameGui.introScene)
		{
			GameObject signObject = (GameObject)Instantiate(signagePrefab, new Vector3(base.transform.position.x, base.transform.position.y, 20.75f), Quaternion.Euler(90f, 180f, 0f));
			signObject.transform.localScale = new Vector3(0.06f, 0.06f, 0.06f);
			Signage signage = signObject.GetComponent<Signage>();
			if (signage)
			{
				// Set right after Instantiate and before Signage.Start runs, so Start picks
				// texture index 8.
				signage.sign = 8;
			}
		}
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			GameGUI.instructionsShown.Add(instructionId);
			GameGUI.strIntructionsTitle = Localization.getLocalizedString(strIntructionsTitle);
			GameGUI.strIntructionsText = Localization.getLocalizedString(strIntructionsText);
			GameGUI.bShowInstructions = true;
			shownInstructions = true;
			if (GameGUI.gameGui && GameGUI.gameGui.introScene)
			{
				Invoke("HideInstructions", 3.2f);
			}
		}
	}

	private void HideInstructions()
	{
		GameGUI.strIntructionsTitle = string.Empty;
		GameGUI.strIntructionsText = string.Empty;
		GameGUI.bShowInstructions = false;
	}

	public bool MatchesId(int id)
	{
		return id == instructionId;
	}
}
