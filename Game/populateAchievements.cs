using UnityEngine;
using UnityEngine.UI;

public class populateAchievements : MonoBehaviour {
	
	public	Text[] acText;
	public	Image[] acImg;
	
	public Sprite achievementLocked;
	
	/// <summary>
	/// Entry n holds the achievementsID index that the n-th loaded achievement matches, or -1;
	/// there is room for 15.
	/// </summary>
	int[] coincidence = new int[15];
	string unlockLog = "";
	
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
		
		int loaded = 0, id = 0;
		// Both loops are bounded by achievementsLogo.Length, so loadedAchievements and
		// achievementsID need at least that many entries. If one loaded ID matches several
		// entries, the last match wins.
		for(loaded = 0; loaded < GameGUI.achievementsLogo.Length; loaded++)
		{
			for(id = 0; id < GameGUI.achievementsLogo.Length; id++)
			{
				if(string.Equals(GameGUI.loadedAchievements[loaded], GameGUI.achievementsID[id]))
				{
					unlockLog = unlockLog + "unlocked: " + GameGUI.achievementsID[id] + "\n";
					coincidence[loaded] = id;
				}//if si son iguales
				else if(coincidence[loaded] == -1)
				{
					coincidence[loaded] = -1;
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
			unlockLog = unlockLog + coincidence[i];
			if(coincidence[i] > -1)
			{
				unlockLog = unlockLog + "\tunlocked\n";
				acImg[coincidence[i]].sprite = Sprite.Create(GameGUI.achievementsLogo[coincidence[i]], new Rect(0, 0, GameGUI.achievementsLogo[coincidence[i]].width, GameGUI.achievementsLogo[coincidence[i]].height), Vector2.one * 0.5f);
			}
			else
			{
				unlockLog = unlockLog + "\n";
			}
		}//check if this achievement was already unlocked
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
