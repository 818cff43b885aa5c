/*
 * Loads the ad configuration from a plist-style XML file, either bundled as a TextAsset or
 * downloaded, copies its values into AdConstants, then creates the AdController prefab and moves
 * to the next scene. For the server path, GetServerXml races the download in checkInternetFile
 * against a timeout, and the waitForInternet flag makes loadXML run once with whichever result
 * comes first. loadXML walks the dict elements and hands those keyed LocalNotifications or
 * AdsPriority to the two store methods, which read values by fixed child positions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;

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
	/// <summary>
	/// Seconds the download may take before the bundled file is used instead.
	/// </summary>
	public int timeToWieghtForLoading = 5;


	void Awake()
	{
		DontDestroyOnLoad (this);
	}
	// Use this for initialization
	void Start () {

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
		waitForInternet = true;
		// A failed download calls back with false and loads nothing here, leaving the timeout
		// below to fall back.
		StartCoroutine(checkInternetFile( (bool isConnected) =>
		{
			if (isConnected == true && waitForInternet == true)
			{
				waitForInternet = false;
				loadXML (www.text);
			}
		})
		);

		// Example with the default 5: a reply at 2 s loads the server XML and clears the flag, so
		// nothing happens at 5 s; a reply at 7 s comes after the bundled file was loaded and is
		// ignored.
		yield return new WaitForSeconds(timeToWieghtForLoading);

		if (waitForInternet == true) //load default file if server do not work;
		{
			waitForInternet = false;
			loadXML(string.Empty);
		}
	}
	
	IEnumerator checkInternetFile(Action<bool> action){
		yield return www;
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
		// A null resolver stops XmlDocument from fetching external DTDs or entities named in the
		// downloaded text.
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
		// GetElementsByTagName also returns nested dict elements; each is classified by its first
		// child's text, and dicts with any other first key are skipped.
		XmlNodeList dictNodes = xmldoc.GetElementsByTagName("dict");
		for (int i = 0; i < dictNodes.Count; i++)
		{
			XmlNode dict = dictNodes[i];
			
			//This stores the labels of the Main Node and its inner text
			XmlNodeList dictContent =  dict.ChildNodes;
			if (dictContent[0].InnerText == "LocalNotifications")
			{
				StoreAdConstantsValues(dict.ChildNodes);
			}
			else if (dictContent[0].InnerText == "AdsPriority")
			{
				StoreSetupValues(dict.ChildNodes);
			}
		}


		// Created only after AdConstants is filled, so the controller's Awake reads the AdMob unit
		// id from this config; the next scene in build order loads afterwards.
		Instantiate(Resources.Load("AdController"));
		Application.LoadLevel (Application.loadedLevel+1);
	}


	void StoreAdConstantsValues(XmlNodeList dictContent )
	{
		for (int i = 0; i < dictContent.Count; i++)
		{
			XmlNode node = dictContent[i];
			//This stores the labels of the Main Node and its inner text
			if (node.InnerText == "Extras")
			{
				// Plist dicts alternate key and value nodes, so the value of Extras is the next
				// sibling with its values at odd positions 1 to 15 in fixed order; advancing i
				// also stops the loop from reading that value again.
				i++;
				node = dictContent[i];
				//This stores the labels of the Main Node and its inner text
				XmlNodeList extrasContent =  node.ChildNodes;
				// int.Parse throws on non-numeric text and nothing in this call chain catches it,
				// so the controller creation and scene load after the loop would not run.
				AdConstants.adAfterPlay = int.Parse (extrasContent[1].InnerText);
				AdConstants.moreGamesPreferenceItem = int.Parse (extrasContent[3].InnerText);
				AdConstants.crossPromotionPreferenceItem = int.Parse (extrasContent[5].InnerText);
				AdConstants.developerAccountLink = extrasContent[7].InnerText;
				AdConstants.promotedGameLink = extrasContent[9].InnerText;
				AdConstants.configFileUrl = extrasContent[11].InnerText;
				AdConstants.timeToDelayAds = int.Parse (extrasContent[13].InnerText);
				AdConstants.admobCrossPrmoAdUnitId = extrasContent[15].InnerText;
			} else if (node.InnerText == "storeAppID") {
			}
		}
	}
	void StoreSetupValues(XmlNodeList dictContent )
	{
		//Load keys and values from AdsPriority.
		for (int i = 0; i < dictContent.Count; i++) {
				XmlNode node = dictContent [i];
				// The AdsPriority key is matched and its value dict, the next sibling, is passed
				// on.
				if (node.InnerText == "AdsPriority") {
						i++;
						node = dictContent [i];
						//This stores the labels of the Main Node and its inner text
						XmlNodeList priorityContent = node.ChildNodes;
						interstitalSetupValues (i, priorityContent);
				}
		}
	}

	void interstitalSetupValues(int i ,XmlNodeList values)
	{
		// Keys are expected at even positions with each state's dict right after, so states must
		// appear in exactly this order; a key that doesn't match leaves that state's fields
		// unchanged. Slot values stay strings for AdManager to parse, and OnBecomeActive's extra
		// AdMob slot moves its count to position 9.
		if ( values[0].InnerText == "OnBecomeActive")
		{
			XmlNodeList stateContent = values[1].ChildNodes;
			// store adVaues for OnBecomeActive ads.
			AdConstants.fOnBecomeActiveBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnBecomeActiveCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnBecomeActiveAdmobCrossPromotion = 
				stateContent[5].InnerText;
			AdConstants.fOnBecomeActiveInterstitalVideo = 
				stateContent[7].InnerText;
			AdConstants.fOnBecomeActiveShowAfterCount = 
				float.Parse (stateContent[9].InnerText);
		}
		if ( values[2].InnerText == "OnCharacterSelection")
		{
		}
		if ( values[4].InnerText == "OnCoinShop")
		{
		}
		if ( values[6].InnerText == "OnGameover")
		{	
			XmlNodeList stateContent = values[7].ChildNodes;
			AdConstants.fOnGameoverBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnGameoverCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnGameoverInterstitalVideo = 
				stateContent[5].InnerText;
			AdConstants.fOnGameoverShowAfterCount = 
				float.Parse ( stateContent[7].InnerText);
		}
		if ( values[8].InnerText == "OnHalfSummaryMenu")
		{
			XmlNodeList stateContent = values[9].ChildNodes;
			AdConstants.fOnHalfSummaryMenuBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnHalfSummaryMenuCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnHalfSummaryMenuInterstitalVideo = 
				stateContent[5].InnerText;
			AdConstants.fOnHalfSummaryMenuShowAfterCount = 
				float.Parse ( stateContent[7].InnerText);
		}
		if ( values[10].InnerText == "OnMainMenu")
		{
			XmlNodeList stateContent = values[11].ChildNodes;
			AdConstants.fOnMainMenuBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnMainMenuCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnMainMenuInterstitalVideo = 
				stateContent[5].InnerText;
			AdConstants.fOnMainMenuShowAfterCount = 
				float.Parse (stateContent[7].InnerText);
		}
		if ( values[12].InnerText == "OnPauseMenu")
		{
			XmlNodeList stateContent = values[13].ChildNodes;
			AdConstants.fOnPauseBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnPauseCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnPauseInterstitalVideo = 
				stateContent[5].InnerText;
			AdConstants.fOnPauseShowAfterCount = 
				float.Parse (stateContent[7].InnerText);
		}
		if ( values[14].InnerText == "OnPlaying")
		{
			XmlNodeList stateContent = values[15].ChildNodes;
			AdConstants.fOnPlayingBanner = 
				stateContent[1].InnerText;
			AdConstants.fOnPlayingCrossPromotion = 
				stateContent[3].InnerText;
			AdConstants.fOnPlayingInterstitalVideo = 
				stateContent[5].InnerText;
			AdConstants.fOnPlayingShowAfterCount = 
				float.Parse ( stateContent[7].InnerText);
		}
	}
}
