using UnityEngine;
using UnityEngine.UI;

public class populateAchievements : MonoBehaviour {
	
	public	Text[] acText;
	public	Image[] acImg;
	
	public Sprite achievementLocked;
	
	/// <summary>
	/// Entry c holds the achievementsID index that the c-th loaded achievement matches, or -1;
	/// there is room for 15.
	/// </summary>
	int[] coincidence = new int[15];
	string s = "";
	
	void Start () {
		
		
		for(int i=0; i<coincidence.Length; i++)
		{
			coincidence[i] = -1;
		}
		
		// acText needs at least as many entries as there are titles.
		for(int i=0; i<GameGUI.achievementsTitles.Length; i++)
			{
				acText[i].text = GameGUI.achievementsTitles[i];
			}
		
		int c = 0, ya = 0;
		// Both loops are bounded by achievementsLogo.Length, so loadedAchievements and
		// achievementsID need at least that many entries. If one loaded ID matches several
		// entries, the last match wins.
		for(c = 0; c < GameGUI.achievementsLogo.Length; c++)
		{
			for(ya = 0; ya < GameGUI.achievementsLogo.Length; ya++)
			{
				if(string.Equals(GameGUI.loadedAchievements[c], GameGUI.achievementsID[ya]))
				{
					s = s + "unlocked: " + GameGUI.achievementsID[ya] + "\n";
					coincidence[c] = ya;
				}//if si son iguales
				else if(coincidence[c] == -1)
				{
					coincidence[c] = -1;
				}
			}//for total de logros
		}//for logros desbloqueados
		
		// Every image is set to locked first; matched ones are then replaced by their logo with a
		// centred pivot.
		for(int k=0; k<acImg.Length; k++)
		{
			acImg[k].sprite = achievementLocked;
		}

		for(int i=0; i<coincidence.Length; i++)
		{
			s = s + coincidence[i];
			if(coincidence[i] > -1)
			{
				s = s + "\tunlocked\n";
				acImg[coincidence[i]].sprite = Sprite.Create(GameGUI.achievementsLogo[coincidence[i]], new Rect(0, 0, GameGUI.achievementsLogo[coincidence[i]].width, GameGUI.achievementsLogo[coincidence[i]].height), Vector2.one * 0.5f);
			}
			else
			{
				s = s + "\n";
			}
		}//check if this achievement was already unlocked
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
