/*
 * Base component for table loaders. StartLoadTable, run as a coroutine on this component,
 * downloads a sheet into _tableBuffer, asks the subclass to verify it, then builds and ships
 * server and client versions. Subclasses supply the URL, file name, upload command, check and
 * remake steps; the defaults return null, 0, false or the DOSE_NOT_NEED marker. The server leg
 * posts a command to a database endpoint and reports back through the shared _dbSuccess field, and
 * the client leg writes a Base64 file. Progress messages are appended to the main window's label.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Net;

public class AfTableLoader : MonoBehaviour 
{
	//==========================================================
	// interface funtions
	//==========================================================
	public IEnumerator StartLoadTable(UploadType uploadType, ServerType serverType, string clientPath)
	{
		// The download must finish before verification. If it fails, _tableBuffer keeps its
		// earlier value, which is null on first use.
		yield return StartCoroutine (DownloadTableFromURL ());

		bool success = false;
		if(VerifyTable())
		{
			bool serverSuccess = true;
			if((UploadType.Both == uploadType) || uploadType == UploadType.Server)
			{
				string remakeTable = RemakeTableForServer();
				if(remakeTable != DOSE_NOT_NEED)
				{
					serverSuccess = UploadTableToServer(remakeTable, serverType);
					if(serverSuccess)
					{
						// A coroutine cannot return a value, so UploadTableToDB reports through
						// _dbSuccess. Resetting it first keeps a result from an earlier run out of
						// this one.
						_dbSuccess = false;
						yield return StartCoroutine (UploadTableToDB (serverType));
						serverSuccess = _dbSuccess;
					}
				}
			}

			bool clientSuccess = true;
			// && binds tighter than ||. For Both, the client leg runs only after a server success;
			// for Client, it runs regardless. serverSuccess stays true when the server leg is
			// skipped.
			if(serverSuccess && (UploadType.Both == uploadType) || uploadType == UploadType.Client)
			{
				string remakeTable = RemakeTableForClient();
				if(remakeTable != DOSE_NOT_NEED)
				{
					clientSuccess = UploadTableToClient(remakeTable, clientPath);
				}
			}

			success = serverSuccess && clientSuccess;
		}

		if(success)
		{
			SetLable("Load Completed.");
		}
		else
		{
			SetLable("Load Failed.");
		}

		// Runs on both the success and the failure path, after the status message.
		GC.Collect ();
	}

	//==========================================================
	// override funtions
	//==========================================================
	// get table
	protected virtual string GetTableUrl() { return null; }
	protected virtual string GetTableFilename() { return null; }
	/// <summary>
	/// These numbers are what GetUploadCommand overrides return and what UploadTableToDB posts as
	/// the cmd field; renumbering an entry changes what is posted for it.
	/// </summary>
	protected enum UPLOAD_COMMAND
	{
		UserRank 				= 1,
		ItemPetExp  			= 2,
		World		  			= 3,
		Zone		  			= 4,
		ZoneEvent	  			= 5,
		Stage		  			= 6,
		Skill		  			= 7,
		Monster		  			= 8,
		Item		  			= 9,
		ItemEvolution			= 10,
		Pet			  			= 11,
		PetEvolution  			= 12,        
		StageBattle   			= 13,        	
		UserBase	  			= 14,
		EnhanceRate			  	= 15,
		Gacha			  		= 16,
		PointGacha	  			= 17,
		ShopJewel	  			= 18,
		LoginBonusAccum			= 19,
		LoginBonusCont			= 20,
		ShopJewelInfo			= 21,
		StageReward				= 22,
        StageBonusReward        = 23,
		Raid					= 24,
		RaidPeriod  			= 25,
		RaidReward  			= 26,
        RaidBase                = 27,
		Attachments 			= 28,
        ServerText              = 29,
        SkillExp				= 30,
        OneDayMission           = 31,
        MissionReward           = 32,
        AccumMission			= 33,
        AccumMissionAchieve		= 34,
        PetCommunityReward		= 35,
        EvolutionStone	        = 36,
        GachaRate               = 37,
        GachaEvent              = 38,
        EventPopup              = 39,
		EnhanceCoin				= 40,
		PreEvent              	= 41,
		RecommendRecv			= 42,
		RecommendSend			= 43,
        Friendly                = 44,
        RankReward              = 45,
        RankRewardBase          = 46,
		EnhanceMaterials		= 47,
		MultiMasterReward		= 48,
		LoginEvent				= 49,
		ComeBackUserReward		= 50,
    }
	/// <summary>
	/// 0 means no database step: UploadTableToDB then succeeds without sending any request.
	/// </summary>
	protected virtual int GetUploadCommand() { return 0; }

	// verify table
	protected virtual bool VerifyTable() { return false; }

	// remake table
	protected virtual string RemakeTableForServer() { return DOSE_NOT_NEED; }
	/// <summary>
	/// Returning DOSE_NOT_NEED from either remake skips that upload and leaves its leg counted as
	/// successful.
	/// </summary>
	protected virtual string RemakeTableForClient() { return DOSE_NOT_NEED; }
	
	//==========================================================
	// protected vars
	//==========================================================
	protected string _tableBuffer;

	//==========================================================
	// private vars				
	//==========================================================
	private bool _dbSuccess = false;

	//==========================================================
	// private functions
	//==========================================================
	// download table from url
	private IEnumerator DownloadTableFromURL()
	{
		// The using block disposes the WWW after the yield. An error only writes a status line and
		// leaves _tableBuffer untouched.
		using (WWW www = new WWW(GetTableUrl()))
		{
			SetLable("Downloading...");
			
			yield return www;
			
			if(www.error != null)
			{
				SetLable("Download Failed.");
			}
			else if(www.isDone)
			{
				_tableBuffer = www.text;
				SetLable("Download Completed.");
			}
		}
	}
	
	// upload remake table to server
	private bool UploadTableToServer(string remakeTable, ServerType serverType)
	{
		return true;
	}

	// upload remake table to db
	private const string DOSE_NOT_NEED = "DOSE_NOT_NEED";
	/// <summary>
	/// UploadTableToDB picks one of these by ServerType; a ServerType not listed in its switch
	/// leaves the URL null.
	/// </summary>
	private const string UPLOAD_DB_URL_DEV = "http://203.0.113.10/PrismDevTable/AfTableUploader.php";
	private const string UPLOAD_DB_URL_QA = "http://203.0.113.10/PrismQATable/AfTableUploader.php";
	private const string UPLOAD_DB_URL_RELEASE = "http://203.0.113.20/PrismTable/AfTableUploader.php";

	private IEnumerator UploadTableToDB(ServerType serverType)
	{
		// Posts only the cmd field, not the remade table. It succeeds only when the JSON reply has
		// result true; a network error or a false result leaves _dbSuccess at the false the caller
		// set.
		int cmd = GetUploadCommand();

		if(0 == cmd)
		{
			_dbSuccess = true;
		}
		else
		{
			string url = null;
			switch(serverType)
			{
			case ServerType.DevServer:
				url = UPLOAD_DB_URL_DEV;
				break;
			case ServerType.QAServer:
				url = UPLOAD_DB_URL_QA;
				break;
			case ServerType.ReleaseServer:
				url = UPLOAD_DB_URL_RELEASE;
				break;
			}

			WWWForm form = new WWWForm();
			form.AddField ("cmd", System.Convert.ToString(cmd));


			using (WWW www = new WWW(url, form))
			{
				yield return www;
				
				if(www.error != null)
				{
				}
				else if(www.isDone)
				{
					try{
	                    Jboy.JsonTree jTree = Jboy.JsonTree.ReadTree(www.text.Trim());
	                    Jboy.JsonObject jObj = jTree.AsObject;
	                    bool result = jObj["result"].AsBoolean;
	                    if (result) {
							_dbSuccess = true;
	                    }
	                    else {
	                        if (jObj.Contains("line")) {
	                            int line = (int)jObj["line"].AsNumber;
	                        }

							_dbSuccess = false;
	                    }
	                }
	                catch (WebException e) {
	                }
				}
			}
		}
	}

	// upload remake table to client
	private bool UploadTableToClient(string remakeTable, string clientPath)
	{
		SetLable("Uploading to Client...");

		// Each check reports on the label and returns false, which fails the whole load.
		if(string.IsNullOrEmpty(clientPath))
		{
			SetLable("Incorrect Client Path.");
			return false;
		}

		if(string.IsNullOrEmpty(GetTableFilename()))
		{
			SetLable("Incorrect Table Filename.");
			return false;
		}

		// File.CreateText creates or overwrites clientPath/filename and writes UTF-8; the content
		// is Base64 text of the shifted bytes.
		using (StreamWriter outfile = System.IO.File.CreateText(Path.Combine(clientPath, GetTableFilename())))
		{
			outfile.Write(ConvertStringToBase64(remakeTable, System.Text.Encoding.UTF8, true));
			outfile.Close();
		}
		
		return true;
	}

	// convert base64
	private string ConvertStringToBase64(string input, System.Text.Encoding encoding, bool crypto)
	{
		byte[] buffer = encoding.GetBytes(input);
		if(crypto)
		{
			// Adding 99 to a byte wraps modulo 256, so 200 becomes 43. ConvertBase64ToString
			// subtracts 99 with the same wrap to restore the bytes, so both sides must use the
			// same shift.
			for(int i = 0;i < buffer.Length;i++) { buffer[i] += 99; }
		}
		return System.Convert.ToBase64String(buffer);
	}
	
	private string ConvertBase64ToString(string input, System.Text.Encoding encoding, bool crypto)
	{
		byte[] buffer = System.Convert.FromBase64String(input);
		if(crypto)
		{
			for(int i = 0;i < buffer.Length;i++) { buffer[i] -= 99; }
		}
		return encoding.GetString(buffer);
	}

	// show text in main window
	protected void SetLable(string text)
	{
		// Looks the window up by name on every call. If no object named AfMainLogic exists, the
		// message is dropped; otherwise it is appended on a new line.
		GameObject mainLogic = GameObject.Find("AfMainLogic");
		if(mainLogic != null)
		{
			AfMainLogic logic = mainLogic.GetComponent<AfMainLogic>();
			logic._text.text += ("\n" + text);
		}
	}
}
