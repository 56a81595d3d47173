using UnityEngine;

public class Localization{
    
    
	/// <summary>
	/// Outer key is the table name; the inner map holds trimmed keys and values.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string,System.Collections.Generic.Dictionary<string, string>> files=new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
	private const string UNDEFINED="none";
	/// <summary>
	/// Stays at UNDEFINED until the first load or setLanguageCode, so the language is chosen only
	/// when first needed.
	/// </summary>
	private static string _langCode=UNDEFINED;
	private const string SEPARATOR="=";
	private const string COMA="\"";

	/// <summary>
	/// Replaces the named table with parsed data without reading Resources; a later setLanguageCode
	/// discards it as well.
	/// </summary>
	public static void setFile(string fileName,string data){
		
		parcePropertyFile(fileName, data);
	}

	public static string getLocalizedString(string token){
		return getLocalizedString(LocalizationSettings.DEFAULT_LANG_FILE,token);
	}
	/// <summary>
	/// A token absent from the table comes back unchanged, so "PLAY" with no entry returns "PLAY".
	/// </summary>
	public static string getLocalizedString(string file,string token){


		chackForFile(file);
		if(files[file].ContainsKey(token)){
			return files[file][token];
		}else{
				
			return token;
		}
	}
	public static void setLanguageCode(string code){
		_langCode=code;
		files.Clear();
	}
	
	/// <summary>
	/// Priority is GamePlay.hardLanguage when it is one of the eight supported codes, then the
	/// current culture's two-letter code, and only then the Unity language argument, with anything
	/// else becoming "en".
	/// </summary>
	public static string converSystemLangToCode(SystemLanguage lang){
		
		if(GamePlay.hardLanguage=="en" || GamePlay.hardLanguage=="es" || GamePlay.hardLanguage=="de" || GamePlay.hardLanguage=="fr"
		   || GamePlay.hardLanguage=="it" || GamePlay.hardLanguage=="pt" || GamePlay.hardLanguage=="nl" || GamePlay.hardLanguage=="pl")
			return GamePlay.hardLanguage;
		
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="fr")
			return "fr";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="es")
			return "es";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="de")
			return "de";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="it")
			return "it";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="pt")
			return "pt";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="nl")
			return "nl";
		if(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName=="pl")
			return "pl"; 
		
		switch(lang){
		case SystemLanguage.English:
			return "en";
		case SystemLanguage.Spanish:
			return "es";
		case SystemLanguage.French:
			return "fr";
		case SystemLanguage.German:
			return "de";
		case SystemLanguage.Italian:
			return "it";
		case SystemLanguage.Portuguese:
			return "pt";
		case SystemLanguage.Dutch:
			return "nl";
		case SystemLanguage.Polish:
			return "pl";
		default:
			return "en";
		}
	}
	public static bool isLangExists(string code){
		// With the default settings, code "fr" probes "Localization/fr/Default".
		Object result=Resources.Load(LocalizationSettings.GENERAL_PATH+code+"/"+LocalizationSettings.DEFAULT_LANG_FILE) as TextAsset;
		
		if(result!=null){
			return true;
		}else{
			return false;
		}
	}

	public static string langCode{get{return _langCode;}}
	
	private static void chackForFile(string file){
		if(!files.ContainsKey(file)){
			
			loadLocalizationFile(file);
		}
	}
	
	
	
	private static void loadLocalizationFile(string file){
		if(_langCode.Equals(UNDEFINED)){
			_langCode=converSystemLangToCode(Application.systemLanguage);
		}
		
		if(!isLangExists(_langCode)){
			_langCode=LocalizationSettings.DEFAULT_LANGUAGE;
			Debug.LogWarning("Language with code "+_langCode+" not found. Default Language will be used");
		}
		
		TextAsset result=Resources.Load(LocalizationSettings.GENERAL_PATH+_langCode+"/"+file) as TextAsset;
		// A missing file still caches an empty table, so later lookups return tokens without
		// retrying the load.
		if(result==null){
			files[file]=new System.Collections.Generic.Dictionary<string, string>();
			return;
		}
		
		parcePropertyFile(file, result.text);
		
	}
	
	private static void parcePropertyFile(string file,string data){
		if(files.ContainsKey(file)){
			files[file]=new System.Collections.Generic.Dictionary<string, string>();
		}else{
			files.Add(file, new System.Collections.Generic.Dictionary<string, string>());
		}
		string line;
		string textData=data;
		textData=deleteComents(textData);
		
		// Runs only while both a newline and a "=" remain; the text after the last newline is
		// parsed below.
		while(textData.IndexOf("\n")!=-1 &&  textData.IndexOf(SEPARATOR)!=-1){
			
			
			line=textData.Substring(0, textData.IndexOf("\n"));
			
			parcePair(file,line);
			
			int start=textData.IndexOf("\n")+1;
			int length=textData.Length-start;
			textData=textData.Substring(start,length);
		}
		if(textData.IndexOf(SEPARATOR)!=-1){
			parcePair(file,textData);
		}
	}
	
	private static void parcePair(string file,string pair){
		
		int sepPos=pair.IndexOf(SEPARATOR);
		
		
		// Lines with no "=", such as blank lines, are skipped.
		if(sepPos==-1){
			return ;
		}
		
		// The key is the text between the first and last quote before the first "=", and the value
		// the same after it, so "TITLE" = "Hi\nYou" gives TITLE and Hi, a line break, You.
		string key=pair.Substring(0, sepPos);
		string value=pair.Substring(sepPos+1,pair.Length-sepPos-1);
		
		///PARCING KEY
		int start=key.IndexOf(COMA)+1;
		int end=key.LastIndexOf(COMA);
		
		key=key.Substring(start, end-start);
		
		///PARCING VALUE
		start=value.IndexOf(COMA)+1;
		end=value.LastIndexOf(COMA);
		
		value=value.Substring(start, end-start);//\n заменяем на ентари
		value=value.Replace("\\n","\n");
		
		// Dictionary.Add throws if this table already holds the key.
		files[file].Add(key.Trim(),value.Trim());
	}
	
	private static string deleteComents(string text){
		// Line comments go first; the end pattern is kept, so an entry followed by // note keeps
		// its newline and stays on its own line.
		text=deletePatern(text, "//", "\n");
		text=deletePatern(text, "/*", "*/");
		
		
		return text;
	}
	
	/// <summary>
	/// Each pass cuts from the first start pattern up to, but not including, the next end pattern;
	/// with no end pattern the rest of the text is dropped.
	/// </summary>
	private static string deletePatern(string text,string startPatern,string endPatern){
		string result;
		while (text.IndexOf(startPatern)!=-1){
			int startPos=text.IndexOf(startPatern);
			result=text.Substring(0,startPos);
			
			string after=text.Substring(startPos, text.Length-startPos);
			
			int endPos=after.IndexOf(endPatern);
			
			if(endPos!=-1){
				result+=after.Substring(endPos, after.Length-endPos);
			}
			
			text=result;
		}
		return text;
	}
}
