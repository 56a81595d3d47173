/*
 * Runs start-up work in Awake. It marks the game as started, loads the saved chapter, resets it to
 * 0 if it falls outside 0 to 5, and writes it back. It then reads a language override from
 * lang.txt in the data folder, sets the free-version flag and starts the music.
 */
using UnityEngine;
using System.IO;
using System;

public class StartMusic : MonoBehaviour
{
    void Awake() {
        GameGUI.started = true;
		GameGUI.globalChapter = PlayerPrefs.GetInt("Chapter", 0);
		if (GameGUI.globalChapter < 0 || GameGUI.globalChapter > 5) {
			GameGUI.globalChapter = 0;
		}
		PlayerPrefs.SetInt("Chapter", GameGUI.globalChapter);
		PlayerPrefs.Save();

        setHardLanguage();

        GameGUI.isFree = GamePlay.version == Version.Free;
		MusicEffect.Play(Music.To_The_Attack);
    }

    void setHardLanguage() {
        FileInfo theSourceFile = null;
        StreamReader reader = null;
        theSourceFile = new FileInfo (Application.dataPath+"/lang.txt");
        if (theSourceFile != null && theSourceFile.Exists) {
            reader = theSourceFile.OpenText();
        }
        if (reader == null) {
            Debug.Log("lang.txt not found or not readable");
        }
        else {
            string line;
            while ((line = reader.ReadLine()) != null) { 
                Debug.Log(line);
                // Each line longer than one character after trimming replaces the previous value,
                // so the last such line wins; the stored value keeps its untrimmed whitespace.
                if (line.Trim().Length > 1) {
                    GamePlay.hardLanguage = line;
                }
            }
            reader.Close();
        }
    }
}
