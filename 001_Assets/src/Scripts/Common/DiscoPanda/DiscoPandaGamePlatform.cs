/*
 * Holds the game's server-supplied settings and player data as static fields on a subclass of
 * LCPlatform, with lookups over them. Four tables (messages, chain scores, perfect bonuses and
 * fever perfect scores) are written to "<type>.bytes" files under SystemCore.GetAssetPath() by
 * SaveDLC and read back by LoadDLC, which must keep the same field order per record. Message
 * lookups turn an enum into an id by adding a fixed base of 100, 200 or 300. GenerateKey builds a
 * SHA-1 key from server time, a random number, a salt and the user id. The panda helpers keep a
 * PlayerPrefs flag per panda so the unlock popup is chosen from pandas whose mission unlock has
 * not yet been recorded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.IO;
using System.Text;
using System;
using System.Security.Cryptography;
using UnityEngine;

using WELROFEN;

//클라이언트와 서버의 MAJOR버전이 동일해야 플레이가 가능
//MINOR버전은 서버쪽과 맞지 않아도 플레이가 가능하지만 일부 기능을 사용할 수 없으므로 되도록 맞추는 것을 권장
public class DiscoPandaGamePlatform : LCPlatform {
  	public static string CLIENT_VERSION_FOR_DEV = "20140619";
	public static float CLIENT_VERSION = 1.0f;
	public static float CLIENT_VERSION_FROM_SERVER = 0f;
	
	public static bool serverOnMaintenanace = false;

    // 디버그 모드를 제어하는 플래그
	public static bool developMode = true;
    // RG Plugin Test Mode : 상용 서버에 붙지만 select major code를 11로 해준다.
    public static bool RGTestMode = true;
	/// <summary>
	/// Salt placed in the SHA-1 input of GenerateKey, between the random number and the user id;
	/// changing it changes every generated key.
	/// </summary>
	public static string hiK = "<KEY_SALT>";
	public static SERVERTYPE serverType = SERVERTYPE.BETA;

	public static List<PETINFO> petList = new List<PETINFO>();			//유저가 착용/미착용 상관 없이 모든 펫
	public static List<PETINFO> usedPetInfo = new List<PETINFO>();			//보유 펫 중 igen버전이 0이 아닌 펫
	public static List<PETINFO> petUnlockInfo = new List<PETINFO>();	//토글가능 펫 - 착용중, 미착용상관 없이 펫 정보
	public static List<MULTIITEMINFO> multiItemList = new List<MULTIITEMINFO>();

	/// <summary>
	/// Filled by LoadDLC(MessageDATA), written by SaveDLC, and searched by id in the Obnenix
	/// message lookups.
	/// </summary>
	public static List<MESSAGEDATA> messageData = new List<MESSAGEDATA>();
	/// <summary>
	/// Read by GetChainBasicScore; filled and saved through the ChainScoreDATA case of LoadDLC and
	/// SaveDLC.
	/// </summary>
	public static List<CHAINSCOREINFO> chainScoreData = new List<CHAINSCOREINFO>();
	public static List<PERFECTBONUSINFO> perfectBonusData = new List<PERFECTBONUSINFO>();
	public static List<FEVERPERFECTSCOREINFO> feverPerfectScoreData = new List<FEVERPERFECTSCOREINFO>();
	public static List<INGAMECONTIDITIONINFO> inGameConditionInfoList = new List<INGAMECONTIDITIONINFO>();
    public static List<REVIEWREWARDRECORD> reviewRewardRecord = new List<REVIEWREWARDRECORD>();
    public static List<RECHARGESETTINGINFO> rechargeSettingInfoList = new List<RECHARGESETTINGINFO>();
    public static List<COOKIEOVENINFO> cookieOvenInfoList = new List<COOKIEOVENINFO>();

    public static REWARDINFO reviewRewardInfo = new REWARDINFO();
    public static HIDDENSHOPINFO hiddenShopInfo = new HIDDENSHOPINFO();

	public static GAMBLEINFO PetGambleInfo = new GAMBLEINFO();
	public static GAMBLEINFO PetGambleInfo2 = new GAMBLEINFO();
	public static GAMBLERESULT gambleResult = new GAMBLERESULT();
	public static GAMBLEPANDARESULT gamblePandaResult = new GAMBLEPANDARESULT ();
	public static DateTime lastGambleDate;
    public static WEEKGAMBLETYPE weekGambleType = new WEEKGAMBLETYPE();
    public static WEEKGAMBLETYPE weekGambleClanType = new WEEKGAMBLETYPE();
    public static CLANRANKREWARD weekClanRankReward = new CLANRANKREWARD();

    public static PANDAINFO curruentPandaInfo = new PANDAINFO ();
    public static List<PANDAINFO> PandaList = new List<PANDAINFO> ();
	public static List<CONTINUEGAMBLEDATA> continueGambleData = new List<CONTINUEGAMBLEDATA>();
	public static List<LOADFRESCAEVENTINFO> loadFrescaEventList = new List<LOADFRESCAEVENTINFO>();
	
	public static Dictionary<string, List<PETGAMBELSETINFO>> petGambleCollectionInfo = new Dictionary<string, List<PETGAMBELSETINFO>>();
	public static Dictionary<int, string> downloadedSettings = new Dictionary<int, string>();
	public static Dictionary<int, float> startUpLevelDebuff = new Dictionary<int, float>();
	
	public static List<PROMOTIONINFO> promotionList = new List<PROMOTIONINFO>();


	public static GAMBLEINFO PandaGambleInfo = new GAMBLEINFO();
	public static GAMBLEINFO PandaGambleInfo2 = new GAMBLEINFO();
	
	public static int DailyInviteLimit = 0; //친구 초대 일일 한도
	public static int NumInviteToday = 0;	//현재 까지 한 일일 친구초대
	
	public static float FeverMode_GageIncreaseAmount = 0f;
	public static float FeverMode_GageDecreaseSpeed = 0f;
	public static float NomalMode_GageIncreaseAmount = 0f;
	public static float NomalMode_GageDecreaseSpeed = 0f;
	public static float FeverGage_TotalAmount = 0f;

	public static float NomalMode_PerfectGageIncreaseAmount = 0f;
	public static float FeverMode_PerfectGageIncreaseAmount = 0f;

	public static float FeverMode_Mini_GageIncreaseAmount = 0f;
	public static float FeverMode_Mini_GageDecreaseSpeed = 0f;
	public static float NomalMode_Mini_GageIncreaseAmount = 0f;
	public static float NomalMode_Mini_GageDecreaseSpeed = 0f;
	public static float FeverGage_Mini_TotalAmount = 0f;

	public static float NomalMode_Mini_PerfectGageIncreaseAmount = 0f;
	public static float FeverMode_Mini_PerfectGageIncreaseAmount = 0f;

	public static OPERATOR NomalMode_PerfectOperator = OPERATOR.None; 
	public static float NomalMode_PerfectScoreBonus = 0f;

	public static OPERATOR FeverMode_PerfectOperator = OPERATOR.None;
	public static float FeverMode_PerfectScoreBonus = 0f;

	public static OPERATOR PerfectCombo_Operator = OPERATOR.None;
	public static float PerfectCombo_ScoreBonus = 0f;

	public static int nudgeRewardCoin = 0;
	public static int nudgeRewardCash = 0;
	public static int nudgeRewardEnergy = 0;

	public static int pandaIDForMovieAfterPurchase = -1;
	
	/// <summary>
	/// The setter stores the given value plus LCPlatform.currentServerUnixTime, so the value passed
	/// in acts as an offset from server time and the getter returns an absolute Unix time; setting
	/// 3600 when server time is 1,000,000 stores 1,003,600.
	/// </summary>
	public static double weekRankTime
	{
		get{
			return _weekRankTime;
		}
		set{
			//클라이언트와 서버의 시간 차이가 발생하므로 UTC시간과 동기화를 시키도록 한다.
			_weekRankTime = value + LCPlatform.currentServerUnixTime;
		}
	}

	/// <summary>
	/// Same offset rule as weekRankTime, kept in its own backing field for the clan ranking.
	/// </summary>
	public static double weekClanRankTime
	{
		get{
			return _weekClanRankTime;
		}
		set{
			//클라이언트와 서버의 시간 차이가 발생하므로 UTC시간과 동기화를 시키도록 한다.
			_weekClanRankTime = value + LCPlatform.currentServerUnixTime;
		}
	}
	
	private static double _weekRankTime;
	private static double _weekClanRankTime;
	private static DateTime _weekRankDateTime;


	/// <summary>
	/// The getter converts _weekRankTime through RestAPI.ConvertFromUnixTimestamp, so this date
	/// follows whatever weekRankTime was last set to.
	/// </summary>
	public static DateTime weekRankDateTime
	{
		get{
			return RestAPI.ConvertFromUnixTimestamp(_weekRankTime);
		}
		
		set{
			_weekRankDateTime = value;
		}
	}
	
    void Start()
    {
    }
 
	/// <summary>
	/// Linear scan in which the first entry with a matching chain count wins; with no match, or
	/// before the table is loaded, it returns 0. With an entry {numOfChain 5, basicScore 120},
	/// passing 5 returns 120.
	/// </summary>
	public static int GetChainBasicScore(int numOfChain)
	{
		
		foreach (CHAINSCOREINFO chainInfo in chainScoreData)
		{
			if (chainInfo.numOfChain == numOfChain)
			{
				return chainInfo.basicScore;	
			}
		}

		return 0;
	}

    //카카오 스토리 관련
    public static string GetObnenixStoryMessageData(KAKAOSTORYMESSAGETYPE type)
    {
        // Story messages use id 300 plus the enum ordinal and return only text1 of the first
        // message with that id, or null when none matches.
        int idx = 300 + (int)type;

        foreach (MESSAGEDATA _messageData in messageData)
        {
            if (_messageData.id == idx)
            {
                return _messageData.text1;
            }
        }
        return null;
    }
    /// <summary>
    /// Social messages use id 200 plus the enum ordinal, and index picks text1, text2 or text3; for
    /// ordinal 4 and index 2 it returns text2 of message 204. An index outside 1 to 3 keeps
    /// scanning and ends with null.
    /// </summary>
    public static string GetObnenixMessageData(SOCIALMESSAGETYPE type, int index)
    {
        

        int idx = 200 + (int)type;

        foreach (MESSAGEDATA _messageData in messageData)
        {
            if (_messageData.id == idx)
            {
                if (index == 1)
                    return _messageData.text1;
                else if (index == 2)
                    return _messageData.text2;
                else if (index == 3)
                    return _messageData.text3;
                
            }

        }
        return null;
    }

	public static string GetPushMessageData (LOCALPUSHTYPE type)
	{
		//idx 는 서버와 스프래드시트를 가져오는데 필요한 고유번호.
		//현재 푸쉬 메세지, 카카오톡 메세지는 100 + enum index, 200 + enum index 로 고유번호가 생성된다.

		int idx = 100 + (int)type;

		// Unlike the other two lookups, push text comes from the locale text manager rather than
		// from messageData.
		return IXNEBEX.LocaleTextManager.GetPushMessage (idx, 1);
	}
	
    /// <summary>
    /// Records are written back to back with no count or header, and BinaryWriter writes strings
    /// length-prefixed; LoadDLC relies on exactly this field order. FileMode.Create truncates any
    /// existing file, and a type without a case below leaves an empty file.
    /// </summary>
    public static void SaveDLC(DLCTYPE type)
    {
		string path = string.Format("{0}/{1}.bytes", SystemCore.GetAssetPath(), type.ToString());        
        
        BinaryWriter writer  = new BinaryWriter(File.Open(path, FileMode.Create));


        switch (type)
        {
            case DLCTYPE.MessageDATA:
                {  
					foreach(MESSAGEDATA message in messageData)
					{
						writer.Write(message.id);
						writer.Write(message.title);
						writer.Write(message.text1);
						writer.Write(message.text2);
						writer.Write(message.text3);
					}
				}
                break;
            case DLCTYPE.ChainScoreDATA:
                {
					foreach(CHAINSCOREINFO chainScore in chainScoreData)
					{
						writer.Write(chainScore.numOfChain);
						writer.Write(chainScore.basicScore);
					}
				}
                break;
            case DLCTYPE.perfectBonusDATA:
                {
					foreach(PERFECTBONUSINFO bonusData in perfectBonusData)
					{
						writer.Write(bonusData.numOfPerfect);
						writer.Write(bonusData.bonusScore);
					}
                }
                break;
            case DLCTYPE.FeverPerfectScoreDATA:
                {
					foreach (FEVERPERFECTSCOREINFO perfectScoreInfo in feverPerfectScoreData)
					{
						writer.Write(perfectScoreInfo.id);
						writer.Write(perfectScoreInfo.perfectScore);
					}
                }
                break;
            
        }
        writer.Close();
    }

    /// <summary>
    /// Builds the same path as SaveDLC and LoadDLC and only reports whether the file exists.
    /// </summary>
    public static bool CheckDLCFile(DLCTYPE type)
    {
		string fileName = string.Format("{0}.bytes", type.ToString());
		string path = string.Format("{0}/{1}", SystemCore.GetAssetPath(), fileName);

		if (!LCFileManager.FileExists(path))
		{
			return false;
		}
		else
		{
			return true;
		}
    }

	/// <summary>
	/// The matching list is cleared before the file check, so a missing file leaves that table
	/// empty and returns false. Whenever the file exists the result is true, even if it is empty or
	/// some records fail to read.
	/// </summary>
	public static bool LoadDLC(DLCTYPE type)
	{
		if (type == DLCTYPE.MessageDATA)
		{
			messageData.Clear();
		}
		else if (type == DLCTYPE.ChainScoreDATA)
		{
			chainScoreData.Clear();
		}
		else if (type == DLCTYPE.perfectBonusDATA)
		{
			perfectBonusData.Clear();
		}
		else if (type == DLCTYPE.FeverPerfectScoreDATA)
		{
			feverPerfectScoreData.Clear();
		}


		string fileName = string.Format("{0}.bytes", type.ToString());
		string path = string.Format("{0}/{1}", SystemCore.GetAssetPath(), fileName);
		
		if (!LCFileManager.FileExists(path))
		{
			return false;
		}
		else
		{
			// The whole file is read into memory, and records are parsed from the buffer.
			byte[] data = LCFileManager.FileOpenRead(path);
            MemoryStream memoryStream = new MemoryStream(data);

            BinaryReader br = new BinaryReader(memoryStream);

            int byteCount = memoryStream.ReadByte(); // the first byte: br.Read() decodes a char, and .NET throws where a byte starts a multi-byte one

            // ReadByte returns -1 only for an empty file; then nothing is parsed but true is still
            // returned.
            if (byteCount != -1)
            {
                // ReadByte advanced the position by one, so the stream is rewound before the first
                // record is read.
                br.BaseStream.Seek(0, SeekOrigin.Begin);

                // Each pass reads one whole record of the requested type until every byte is
                // consumed.
                while (memoryStream.Length - memoryStream.Position != 0)
                {
                    try
                    {
                        if (type == DLCTYPE.MessageDATA)
                        {
                            MESSAGEDATA tempMessage = new MESSAGEDATA();
                            tempMessage.id = br.ReadInt32();
                            tempMessage.title = br.ReadString();
                            tempMessage.text1 = br.ReadString();
                            tempMessage.text2 = br.ReadString();
                            tempMessage.text3 = br.ReadString();
                            messageData.Add(tempMessage);
                        }
                        else if (type == DLCTYPE.ChainScoreDATA)
                        {
                            CHAINSCOREINFO tempInfo = new CHAINSCOREINFO();
                            tempInfo.numOfChain = br.ReadInt32();
                            tempInfo.basicScore = br.ReadInt32();
                            chainScoreData.Add(tempInfo);
                        }
                        else if (type == DLCTYPE.perfectBonusDATA)
                        {
                            PERFECTBONUSINFO tempInfo = new PERFECTBONUSINFO();
                            tempInfo.numOfPerfect = br.ReadInt32();
                            tempInfo.bonusScore = br.ReadInt32();
                            perfectBonusData.Add(tempInfo);
                        }
                        else if (type == DLCTYPE.FeverPerfectScoreDATA)
                        {
                            FEVERPERFECTSCOREINFO tempInfo = new FEVERPERFECTSCOREINFO();
                            tempInfo.id = br.ReadInt32();
                            tempInfo.perfectScore = br.ReadInt32();
                            feverPerfectScoreData.Add(tempInfo);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            // Closing the reader also closes the memory stream under it.
            br.Close();

            return true;
		}
	}

    /// <summary>
    /// Returns three strings: the lowercase hex SHA-1 key, the random number and the server time
    /// used. The last two go back to the caller because they cannot be recovered from the hash.
    /// </summary>
    public static string[] GenerateKey()
    {
        string[] returnValue = new string[3];

        double tttt = currentServerUnixTime;
		
        // The same otps entry is used within each 10-second window, and the index stays in 0 to
        // 3778; a time of 1,400,000,000 gives 140,000,000 % 3779 = 3166.
        int ttttIndex = (int)((tttt / 10) % 3779);
        byte[] randomBytes = new byte[4];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(randomBytes);
        }
        // The random part ranges from 1 to 99999; raw bytes giving 100000 yield 100000 % 99999 + 1
        // = 2.
        string rand = ((int)(BitConverter.ToUInt32(randomBytes, 0) % 99999) + 1).ToString();
        string otp = DiscoPandaGamePlatformOtp.otps[ttttIndex];
        // Concatenation order is otp, random number, salt, then user id; reordering changes the
        // hash.
        string keyString = otp + rand + hiK + LCSocialPlatform.myUserInfo.userId;

        SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
        ASCIIEncoding enc = new ASCIIEncoding();
        // ASCIIEncoding replaces non-ASCII characters with '?', so such user ids hash as if they
        // contained question marks.
        byte[] enBuffer = enc.GetBytes(keyString);

        System.Security.Cryptography.SHA1CryptoServiceProvider sha1_prov = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        // BitConverter.ToString gives dash-separated uppercase pairs; removing the dashes leaves
        // 40 hex characters, which are lowercased below.
        string K = System.BitConverter.ToString(sha1_prov.ComputeHash(enBuffer)).Replace("-", string.Empty);

        returnValue[0] = K.ToLower();
        returnValue[1] = rand;
        returnValue[2] = tttt.ToString();

        return returnValue;
    }

    // 박스에 팬더 붙여주기.
    public static void SetPandaUnlockModal(GameObject pandaUnlockModalPrefab)
    {

        // The candidate list is computed twice, once for this null test and again below.
        if (CheckThereArePandaUnlocked() != null)
        {
            //UI에서 별이로 시작하게 될 경우 가장 높은 팬더 ID의 팝업을 출력이 된다.
            List<PANDAINFO> pInfoList = CheckThereArePandaUnlocked();
            // Keeps the largest numeric id whose PandaChecker entry is not flagged; for ids "3",
            // "7" and "5" it picks 7. If none qualifies, num stays 0 and id 0 is looked up.
            int num = 0;
            for (int i = 0; i < pInfoList.Count; i++)
            {
                // Panda ids are stored as strings; int.Parse throws FormatException on a
                // non-numeric id.
                int intNum = int.Parse(pInfoList[i].id);
                if (num <= intNum)
                {
                    if (!PandaChecker.GetPandainfoFromID(intNum).isAlreadyMissionUnlock)
                    {
                        num = intNum;
                    }
                }
            }
            PANDAINFO tPandaInfo = PandaChecker.GetPandainfoFromID(num);
            GameObject pandaUnlockModal = Instantiate(pandaUnlockModalPrefab) as GameObject;
            // This method does not write the MissionUnlockCheck flag itself, so the chosen panda
            // stays a candidate on later calls.
            pandaUnlockModal.GetComponent<PandaUnlockModal>().SetPanda(tPandaInfo);
            
            Debug.Log("Panda Unlock Pop up");
        }
    }

    // 팬더의 언락 여부를 체크해서 이미 만들어진(혹은 만들어진) 팬더에 값을 주입해준다.
    public static void CheckPandaMissionUnlockedPreviously()
    {
        // Overwrites every panda's flag: 1 when its mission is unlocked or its level is at least
        // 1, else 0. Right after this call CheckThereArePandaUnlocked finds nothing.
        List<PANDAINFO> PandaInfo;
        PandaInfo = PandaChecker.GetPandaInfoList();
        foreach (PANDAINFO p in PandaInfo)
        {
            if (p.isMissionUnlocked() || p.level >= 1)
            {
                p.isAlreadyMissionUnlock = true;
                PlayerPrefs.SetInt(p.id + "MissionUnlockCheck", 1);
            }
            else
            {
                p.isAlreadyMissionUnlock = false;
                PlayerPrefs.SetInt(p.id + "MissionUnlockCheck", 0);
            }
            Debug.Log(p.name + p.isAlreadyMissionUnlock);
            // PlayerPrefs are saved once per panda inside the loop, not once at the end.
            PlayerPrefs.Save();
        }
    }

    static void SendCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
    {
        // Only logs the outcome; TryAgain does nothing and any result other than Success is logged
        // as a failure.
        switch (returnType)
        {
            case LCRestAPIResultType.TryAgain:
                break;
            case LCRestAPIResultType.Success:
                Debug.Log("DPG.Server.Request.Panda.GetPandaMissionAlreadyUnlock Success");
                break;
            default:
                Debug.Log("DPG.Server.Request.Panda.GetPandaMissionAlreadyUnlock Faild");
                break;
        }
    }

    /// <summary>
    /// The key is the panda id plus "MissionUnlockCheck", for example "12MissionUnlockCheck", and
    /// PlayerPrefs.GetInt returns 0 for a missing key. Each panda's isAlreadyMissionUnlock is reset
    /// from its flag as a side effect, and the method returns null instead of an empty list when no
    /// panda qualifies.
    /// </summary>
    public static List<PANDAINFO> CheckThereArePandaUnlocked()
    {
        List<PANDAINFO> PandaInfo = new List<PANDAINFO>();
        List<PANDAINFO> returnPandaInfo = new List<PANDAINFO>();
        PandaInfo = PandaChecker.GetPandaInfoList();
        foreach (PANDAINFO p in PandaInfo)
        {
            if (PlayerPrefs.GetInt(p.id + "MissionUnlockCheck") == 1)
            {
                p.isAlreadyMissionUnlock = true;
            }
            else
            {
                p.isAlreadyMissionUnlock = false;
            }
            if (p.isMissionUnlocked() && !p.isAlreadyMissionUnlock)
            {
                returnPandaInfo.Add(p);
            }
        }
        if (returnPandaInfo.Count == 0)
        {
            return null;
        }
        return returnPandaInfo;
    }
}
