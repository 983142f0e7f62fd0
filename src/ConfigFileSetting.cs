/*
 * Loads the app's per-user settings from files under the persistent data path into the shared game
 * data object, creating each missing file with defaults first so that the read after it always
 * finds one. Most settings are stored as XML with XmlSerializer, but push notification settings
 * use a plain text list of "kind:flag" pairs separated by commas, which the helper methods below
 * read, fill in and write. After loading, the sound flags are passed to the audio player. If the
 * stored app version is below the one written here, master and const files are deleted and the
 * version file is rewritten.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// The class holds only static helpers; the MonoBehaviour methods Start and Update are empty.
/// </summary>
public class ConfigFileSetting : MonoBehaviour
{
	
	public ConfigFileSetting ()
	{
	}
	#region configFile
	/// <summary>
	/// The sections run in a fixed order, and each one checks for its file, writes a default if the
	/// file is missing, then deserializes it into a field of gameData.
	/// </summary>
	public static void settingFileData()
	{
		String dataPath = Application.persistentDataPath;
		XmlSerializer xmlSerializer;
		FileStream fs;
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// A missing recommendation file gets an object with two empty id lists, so readers of
		// m_birdRecommendation get empty lists rather than null.
		if(CommonFunc.Instance().fileExists("birdRecommendation", 0) == false)
		{
			CommonFunc.Instance().debugLog("birdRecommendation");
			BirdRecommendation birdRecommendation = new BirdRecommendation();
			birdRecommendation.dateUserId = new List<int>();
			birdRecommendation.propUserId = new List<int>();
			xmlSerializer = new XmlSerializer(typeof(BirdRecommendation));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/birdRecommendation", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, birdRecommendation);
			streamWriter.Close ();
			
		}
		{
		// This read runs whether or not the file was just created.
		xmlSerializer = new XmlSerializer(typeof(BirdRecommendation));
		fs = new FileStream (dataPath + "/birdRecommendation", FileMode.Open, FileAccess.Read, FileShare.Read);
		gameData.m_birdRecommendation = xmlSerializer.Deserialize(fs) as BirdRecommendation;
		fs.Close();
		}
		
		if(CommonFunc.Instance().fileExists("popupData", 0) == false)
		{
			CommonFunc.Instance().debugLog("popupData");
			PopUpData popupData = new PopUpData();
			// The popup flag defaults to true.
			popupData.neglectPopFlag = true;
			xmlSerializer = new XmlSerializer(typeof(PopUpData));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/popupData", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, popupData);
			streamWriter.Close ();
		}
		xmlSerializer = new XmlSerializer(typeof(PopUpData));
		fs = new FileStream (dataPath + "/popupData", FileMode.Open, FileAccess.Read, FileShare.Read);
		gameData.m_popupData = xmlSerializer.Deserialize(fs) as PopUpData;
		fs.Close();
		
		if(CommonFunc.Instance().fileExists("bgmSeSetting", 0) == false)
		{
			CommonFunc.Instance().debugLog("bgmSeSetting");
			BgmSeSetting bgmSeSetting = new BgmSeSetting();
			// Background music and sound effects both default to on.
			bgmSeSetting.bgmFlag = true;
			bgmSeSetting.seFlag = true;
			xmlSerializer = new XmlSerializer(typeof(BgmSeSetting));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/bgmSeSetting", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, bgmSeSetting);
			streamWriter.Close ();
		}
		
		xmlSerializer = new XmlSerializer(typeof(BgmSeSetting));
		fs = new FileStream (dataPath + "/bgmSeSetting", FileMode.Open, FileAccess.Read, FileShare.Read);
		gameData.m_bgmSeSetting = xmlSerializer.Deserialize(fs) as BgmSeSetting;
		fs.Close();
		// The saved flags are applied to the sound player as soon as they are loaded.
		SingletonAudio<SoundPlayer>.instance.setVolumeBGM(gameData.m_bgmSeSetting.bgmFlag);
		SingletonAudio<SoundPlayer>.instance.setVolumeSE(gameData.m_bgmSeSetting.seFlag);
		
		if(CommonFunc.Instance().fileExists("farmAnimationSetting", 0) == false)
		{
			CommonFunc.Instance().debugLog("farmAnimationSetting");
			FarmAnimationSetting farmAnimationSetting = new FarmAnimationSetting();
			// The animation setting is an int and defaults to 1.
			farmAnimationSetting.animationFlag = 1;
			xmlSerializer = new XmlSerializer(typeof(FarmAnimationSetting));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/farmAnimationSetting", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, farmAnimationSetting);
			streamWriter.Close ();
		}
		xmlSerializer = new XmlSerializer(typeof(FarmAnimationSetting));
		fs = new FileStream (dataPath + "/farmAnimationSetting", FileMode.Open, FileAccess.Read, FileShare.Read);
		gameData.m_animationSetting = xmlSerializer.Deserialize(fs) as FarmAnimationSetting;
		fs.Close();
		
		if(CommonFunc.Instance().fileExists("pushNotificationSetting", 0) == false)
		{
			CommonFunc.Instance().debugLog("pushNotificationSetting");
			// A fresh list gets an entry for every kind at flag 1 from initPushNoticationSetting
			// and is then written out in the text format.
			List<PushNotificationSetting> pushNotificationSetting = new List<PushNotificationSetting>();
			initPushNoticationSetting(pushNotificationSetting);
			savePushNoticationSetting(pushNotificationSetting);
			
		}
		
		// The read replaces the list contents with the file's entries, init appends any kind the
		// file lacks with flag 1, and save writes the merged list back. For example, a file
		// holding only Present at flag 0 keeps Present at 0 and gains the other thirteen kinds at
		// 1.
		readPushNoticationSetting(gameData.m_pushNotificationSettings);
		initPushNoticationSetting(gameData.m_pushNotificationSettings);
		savePushNoticationSetting(gameData.m_pushNotificationSettings);
		
		if(CommonFunc.Instance().fileExists("telopSetting", 0) == false)
		{
			CommonFunc.Instance().debugLog("telopSetting");
			// The default is an empty list, which serializes to an XML document with no items.
			List<TelopSetting> telopSetting = new List<TelopSetting>();
			xmlSerializer = new XmlSerializer(typeof(List<TelopSetting>));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/telopSetting", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, telopSetting);
			streamWriter.Close ();
		}
		xmlSerializer = new XmlSerializer(typeof(List<TelopSetting>));
		fs = new FileStream (dataPath + "/telopSetting", FileMode.Open, FileAccess.Read, FileShare.Read);
		gameData.m_telopSettings = xmlSerializer.Deserialize(fs) as List<TelopSetting>;
		fs.Close();
		
		// This object is replaced by the deserialized one below and is kept only in this method,
		// not in gameData.
		AppVersionSetting appVersionSetting = new AppVersionSetting();
		
		
		
		if(CommonFunc.Instance().fileExists("appVersionSetting", 0) == false)
		{
			CommonFunc.Instance().debugLog("appVersionSetting");
			AppVersionSetting newAppVersionSetting = new AppVersionSetting();
			// A new install records the current version, so the deletion branch below does not run
			// on first launch.
			newAppVersionSetting.appversion = int.Parse ("15");
			xmlSerializer = new XmlSerializer(typeof(AppVersionSetting));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/appVersionSetting", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, newAppVersionSetting);
			streamWriter.Close ();
		}
		xmlSerializer = new XmlSerializer(typeof(AppVersionSetting));
		fs = new FileStream (dataPath + "/appVersionSetting", FileMode.Open, FileAccess.Read, FileShare.Read);
		appVersionSetting = xmlSerializer.Deserialize(fs) as AppVersionSetting;
		fs.Close();
		
		//< record app version at read app version
		if (appVersionSetting.appversion < int.Parse("15"))
		{
			//マスター削除
			CommonFunc.Instance().deleteMasterFile(true);
			CommonFunc.Instance().deleteConstFile(true);
			CommonFunc.Instance().debugLog("appVersionSetting");
			// Rewriting the version file makes the deletion happen once. A stored 14 triggers
			// deletion and becomes 15, so the next launch reads 15 and skips this branch.
			AppVersionSetting newAppVersionSetting = new AppVersionSetting();
			newAppVersionSetting.appversion = int.Parse ("15");
			xmlSerializer = new XmlSerializer(typeof(AppVersionSetting));
			StreamWriter streamWriter = new StreamWriter (dataPath + "/appVersionSetting", false, Encoding.UTF8);
			xmlSerializer.Serialize(streamWriter, newAppVersionSetting);
			streamWriter.Close ();
		}
	}
	
	/// <summary>
	/// This ensures that each of the fourteen kinds has an entry. Existing entries keep their
	/// flags, so calling it again changes nothing and user choices survive.
	/// </summary>
	public static  void initPushNoticationSetting(List<PushNotificationSetting> settings)
	{
		setPushNoticationSetting(settings, PushNotificationKind.Present);
		setPushNoticationSetting(settings, PushNotificationKind.Propose);
		setPushNoticationSetting(settings, PushNotificationKind.Proposal_Accept);
		setPushNoticationSetting(settings, PushNotificationKind.Divorce);
		setPushNoticationSetting(settings, PushNotificationKind.Friend_Propose);
		setPushNoticationSetting(settings, PushNotificationKind.Friend_Marriage);
		setPushNoticationSetting(settings, PushNotificationKind.Board_Write);
		setPushNoticationSetting(settings, PushNotificationKind.Couple_Chat_Write);
		setPushNoticationSetting(settings, PushNotificationKind.Profile_Avatar_Good);
		setPushNoticationSetting(settings, PushNotificationKind.Vote_Ranking_Yale);
		setPushNoticationSetting(settings, PushNotificationKind.Friend_Request);
		setPushNoticationSetting(settings, PushNotificationKind.Avacon_Entry);
		setPushNoticationSetting(settings, PushNotificationKind.Board_Reply_Owner);
		setPushNoticationSetting(settings, PushNotificationKind.Board_Reply_Target);
	}
	public static  void setPushNoticationSetting(List<PushNotificationSetting> settings, PushNotificationKind kind)
	{
		// This is a linear search on the integer kind that stops at the first match.
		int wIndex = -1;
		for(int i=0; i<settings.Count;i++)
		{
			if ((int)kind == settings[i].kind)
			{
				wIndex = i;
				break;
			}
		}
		// A new entry is appended enabled (flag 1) only when no entry for the kind exists.
		if ( wIndex == -1)
		{
			PushNotificationSetting newSetting = new PushNotificationSetting();
			newSetting.kind = (int)kind;
			newSetting.flag = 1;
			settings.Add(newSetting);
		}
	}
	/// <summary>
	/// This sets the first matching entry to 1 or 0, or appends a new entry if none matches. It
	/// changes only the list; savePushNoticationSetting must be called to persist it.
	/// </summary>
	public static void changePushNoticationSetting(List<PushNotificationSetting> settings, PushNotificationKind kind, bool flag)
	{
		int wIndex = -1;
		for(int i=0; i<settings.Count;i++)
		{
			if ((int)kind == settings[i].kind)
			{
				settings[i].flag = flag ? 1:0;
				wIndex = i;
				break;
			}
		}
		if ( wIndex == -1)
		{
			PushNotificationSetting newSetting = new PushNotificationSetting();
			newSetting.kind = (int)kind;
			newSetting.flag = flag ? 1:0;
			settings.Add(newSetting);
		}
	}
	public static  void readPushNoticationSetting(List<PushNotificationSetting> settings)
	{
		String dataPath = Application.persistentDataPath;
		
		string readData=String.Empty;
		List<int> tempIndex = new List<int>();        
		List<int> tempList = new List<int>();        
		// Clearing first makes the list mirror the file exactly instead of adding to old entries.
		settings.Clear();
		StreamReader sr = new StreamReader (dataPath + "/pushNotificationSetting", Encoding.UTF8);
		readData = sr.ReadToEnd();
		CommonFunc.Instance().debugLog("read:" + readData);
		// The expected text is pairs such as "3:1,5:0", which give two entries: kind 3 with flag 1
		// and kind 5 with flag 0. A piece without ':' makes temp[1] throw
		// IndexOutOfRangeException, and a non-numeric part makes int.Parse throw FormatException.
		string[] sArray = readData.Split(',');
		foreach (string i  in sArray)
		{
			string[] temp = i.Split(':');
			PushNotificationSetting setting = new PushNotificationSetting();
			setting.kind = int.Parse (temp[0].ToString());
			setting.flag = int.Parse (temp[1].ToString());
			settings.Add(setting);
		}
		// Each parsed entry is logged in the same "kind:flag," form that save writes.
		foreach(PushNotificationSetting settingWk in settings)
		{
			string str =  settingWk.kind + ":" + settingWk.flag + ",";
			CommonFunc.Instance().debugLog(str);
		}
		sr.Close ();
	}
	/// <summary>
	/// This joins the entries into the comma-separated text that readPushNoticationSetting parses
	/// and overwrites the file.
	/// </summary>
	public static  void savePushNoticationSetting(List<PushNotificationSetting> settings)
	{
		String dataPath = Application.persistentDataPath;
		string writeData=String.Empty;
		foreach(PushNotificationSetting setting in settings)
		{
			writeData += setting.kind + ":" + setting.flag + ",";
		}
		// This drops the trailing comma, so "3:1,5:0," becomes "3:1,5:0". Without it, the read
		// would split off an empty last piece and fail to parse it. The list must be non-empty,
		// which holds in settingFileData because init runs before each save.
		writeData =writeData.Remove(writeData.Length -1, 1);
		// Passing false as the append argument truncates the file, so no earlier entries remain.
		StreamWriter sr = new StreamWriter (dataPath + "/pushNotificationSetting", false, Encoding.UTF8);
		sr.Write (writeData);
		sr.Close ();
		
	}
	#endregion
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
