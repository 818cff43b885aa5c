using UnityEngine;
using System;
using System.Collections;
using System.Xml;

/// <summary>
/// Loads the ad plan from a remote plist, or from the bundled copy, into AdConstants. It then
/// spawns AdController and moves to the next scene.
/// </summary>
public class AdloadPlistData : MonoBehaviour {

	private string url = string.Empty;
	private bool isServerFileAvailable = false;
	public TextAsset androidXmlDataFile;
	public TextAsset iosXmlDataFile;
	public string iosLinkXML;
	public string androidLinkXML; 
	public bool isLocalXML = false;
	private WWW www;
	private bool waitForInternet = false;
	public int timeToWieghtForLoading = 5;


	void Awake()
	{
		DontDestroyOnLoad (this);
	}
	// Use this for initialization
	void Start () {

		// An empty string makes loadXML use the bundled file.
		if (isLocalXML)
		{
				loadXML(string.Empty);
		}
		else
		{
			www = new WWW(androidLinkXML); // For android.
			StartCoroutine(GetServerXml());
		}
	}

	IEnumerator GetServerXml() {
		// This is a one-shot flag. Whichever finishes first, the download or the timeout, clears
		// it, so loadXML runs only once.
		waitForInternet = true;
		StartCoroutine(checkInternetFile( (bool isConnected) =>
		{
			if (isConnected == true && waitForInternet == true)
			{
				waitForInternet = false;
				loadXML (www.text);
			}
		})
		);

		// Example: with a value of 5, a download that finishes after 5 s is ignored and the
		// bundled file is loaded instead.
		yield return new WaitForSeconds(timeToWieghtForLoading);

		if (waitForInternet == true) //load default file if server do not work;
		{
			waitForInternet = false;
			loadXML(string.Empty);
		}
	}
	
	IEnumerator checkInternetFile(Action<bool> action){
		yield return www;
		// An error reports false and leaves the flag set, so the timeout falls back to the bundled
		// file.
		if ( www.error != null) {
			action (false);
		} else {
			action(true);
		}
	}
	
	void loadXML( String text )
	{
		//This is the main node 
		XmlDocument xmldoc = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		// A server reply with empty text, or one that isn't XML, also falls back to the bundled file.
		if (text.Equals(string.Empty))
		{
			xmldoc.LoadXml(androidXmlDataFile.text);
		} else 
		{
			try {
				xmldoc.LoadXml(text);
			} catch (XmlException) {
				xmldoc.LoadXml(androidXmlDataFile.text);
			}
		}
		XmlNodeList rootnode = xmldoc.GetElementsByTagName("dict");
		for (int i = 0; i < rootnode.Count; i++)
		{
			XmlNode levelsinfo = rootnode[i];
			
			//This stores the labels of the Main Node and its inner text
			XmlNodeList levelcontent =  levelsinfo.ChildNodes;
			// Each dict is identified by the text of its first child.
			if (levelcontent[0].InnerText == "LocalNotifications")
			{
				StoreAdConstantsValues(levelsinfo.ChildNodes);
			}
			else if (levelcontent[0].InnerText == "AdsPriority")
			{
				StoreSetupValues(levelsinfo.ChildNodes);
			}
		}


		// The next build index is loaded, so this scene must not be the last in the build.
		Instantiate(Resources.Load("AdController"));
		Application.LoadLevel (Application.loadedLevel+1);
	}


	void StoreAdConstantsValues(XmlNodeList levelcontent )
	{
		for (int i = 0; i < levelcontent.Count; i++)
		{
			XmlNode levelsinfo = levelcontent[i];
			//This stores the labels of the Main Node and its inner text
			if (levelsinfo.InnerText == "Extras")
			{
				// Plist dict children alternate key then value, so the value follows its key.
				// Values sit at odd indices 1 to 15 in fixed order, and reordering the file shifts
				// every field.
				i++;
				levelsinfo = levelcontent[i];
				//This stores the labels of the Main Node and its inner text
				XmlNodeList levelcontentChild =  levelsinfo.ChildNodes;
				AdConstants.adAfterPlay = int.Parse (levelcontentChild[1].InnerText);
				AdConstants.moreGamesPreferenceItem = int.Parse (levelcontentChild[3].InnerText);
				AdConstants.crossPromotionPreferenceItem = int.Parse (levelcontentChild[5].InnerText);
				AdConstants.developerAccountLink = levelcontentChild[7].InnerText;
				AdConstants.promotedGameLink = levelcontentChild[9].InnerText;
				AdConstants.configFileUrl = levelcontentChild[11].InnerText;
				AdConstants.timeToDelayAds = int.Parse (levelcontentChild[13].InnerText);
				AdConstants.admobCrossPrmoAdUnitId = levelcontentChild[15].InnerText;
			} else if (levelsinfo.InnerText == "storeAppID") {
			}
		}
	}
	void StoreSetupValues(XmlNodeList levelcontent )
	{
		//Load keys and values from AdsPriority.
		for (int i = 0; i < levelcontent.Count; i++) {
				XmlNode levelsinfo = levelcontent [i];
				if (levelsinfo.InnerText == "AdsPriority") {
						i++;
						levelsinfo = levelcontent [i];
						//This stores the labels of the Main Node and its inner text
						XmlNodeList levelcontentChild = levelsinfo.ChildNodes;
						interstitalSetupValues (i, levelcontentChild);
				}
		}
	}

	void interstitalSetupValues(int i ,XmlNodeList values)
	{
		// Sections are read by fixed index, keys even and values odd. A section found at another
		// position is not stored.
		if ( values[0].InnerText == "OnBecomeActive")
		{
			XmlNodeList levelcontent = values[1].ChildNodes;
			// store adVaues for OnBecomeActive ads.
			AdConstants.fOnBecomeActiveBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnBecomeActiveCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnBecomeActiveAdmobCrossPromotion = 
				levelcontent[5].InnerText;
			AdConstants.fOnBecomeActiveInterstitalVideo = 
				levelcontent[7].InnerText;
			AdConstants.fOnBecomeActiveShowAfterCount = 
				float.Parse (levelcontent[9].InnerText);
		}
		if ( values[2].InnerText == "OnCharacterSelection")
		{
		}
		if ( values[4].InnerText == "OnCoinShop")
		{
		}
		if ( values[6].InnerText == "OnGameover")
		{	
			XmlNodeList levelcontent = values[7].ChildNodes;
			AdConstants.fOnGameoverBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnGameoverCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnGameoverInterstitalVideo = 
				levelcontent[5].InnerText;
			AdConstants.fOnGameoverShowAfterCount = 
				float.Parse ( levelcontent[7].InnerText);
		}
		if ( values[8].InnerText == "OnHalfSummaryMenu")
		{
			XmlNodeList levelcontent = values[9].ChildNodes;
			AdConstants.fOnHalfSummaryMenuBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnHalfSummaryMenuCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnHalfSummaryMenuInterstitalVideo = 
				levelcontent[5].InnerText;
			AdConstants.fOnHalfSummaryMenuShowAfterCount = 
				float.Parse ( levelcontent[7].InnerText);
		}
		if ( values[10].InnerText == "OnMainMenu")
		{
			XmlNodeList levelcontent = values[11].ChildNodes;
			AdConstants.fOnMainMenuBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnMainMenuCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnMainMenuInterstitalVideo = 
				levelcontent[5].InnerText;
			AdConstants.fOnMainMenuShowAfterCount = 
				float.Parse (levelcontent[7].InnerText);
		}
		if ( values[12].InnerText == "OnPauseMenu")
		{
			XmlNodeList levelcontent = values[13].ChildNodes;
			AdConstants.fOnPauseBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnPauseCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnPauseInterstitalVideo = 
				levelcontent[5].InnerText;
			AdConstants.fOnPauseShowAfterCount = 
				float.Parse (levelcontent[7].InnerText);
		}
		if ( values[14].InnerText == "OnPlaying")
		{
			XmlNodeList levelcontent = values[15].ChildNodes;
			AdConstants.fOnPlayingBanner = 
				levelcontent[1].InnerText;
			AdConstants.fOnPlayingCrossPromotion = 
				levelcontent[3].InnerText;
			AdConstants.fOnPlayingInterstitalVideo = 
				levelcontent[5].InnerText;
			AdConstants.fOnPlayingShowAfterCount = 
				float.Parse ( levelcontent[7].InnerText);
		}
	}
}
