/*
 * Holds the whole saved game state and writes it to a main file plus two backup copies in separate
 * folders. The state covers workshops, stores, orders, research factors, salary flags, message
 * queues and sub-managers. Load reads the backup and the main file, keeps whichever has the later
 * saveDateTime, and copies its public fields into this instance. If the main file cannot be used,
 * Load falls back to the backup object and then to the second backup. OnDeserialized resets fields
 * newer than the stored currentVersion, and Load ends by raising currentVersion and rewriting both
 * backups.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System;
using System.IO;


[System.Serializable]
public class GameDataManager: AbstractDataSaveManager
{
	public const int VERSION_1 = 1; // SpecOfferManager
	public const int VERSION_2 = 2; // FeedbackLater
	public const int VERSION_3 = 3; // EveryDayRewardState
	public const int VERSION_4 = 4; // isFirstRun
	public const int VERSION_5 = 5; // HR salary
	public const int VERSION_6 = 6; // saveDateTime
	public const int VERSION_7 = 7; // rewardedAdvertDayCounter
	public const int VERSION_8 = 8; // details DonateWindow
	public const int VERSION_9 = 9; // init buttons etc...
	
	public List<WorkshopState> workshopList = new List<WorkshopState>();
	
	
	public List<ManState> workersOutsideList = new List<ManState>();
	
	public List<MaterialStoreCellState> materialStoreList = new List<MaterialStoreCellState>();
	public List<MachineStoreCellState> machineStoreList =  new List<MachineStoreCellState>();
	
	public List<OrderActiveState> orderActiveList = new List<OrderActiveState>();
	public List<string> orderDoneList = new List<string>(); // OrderDescription.ID
	
	public List<PlayersTargetState> playersTargetList = new List<PlayersTargetState>();
	
	public const string DATAFILENAME = "GameDataManager";
	
	public const string DEFAULT_WORKSHOP_NAME = "Основной цех";
	public const string DEFAULT_WORKSHOP_ID = "1";
	public const int DEFAULT_STORE_TILE_COUNT_MATERIALS = 1;
	public const int DEFAULT_STORE_TILE_COUNT_MACHINES = 1;
	public const float PRODUCTION_RESEARCH_SPEED_FACTOR = 0f;
	
	/// <summary>
	/// Starts as the id of the workshop that InitDefault creates.
	/// </summary>
	public string curWorkshopId = DEFAULT_WORKSHOP_ID;
	
	public List<ResearchState> researchList = new List<ResearchState>();
	public int researchStoreFactor = 1;
	public float researchDefectFactor = 0f;
	public float productionResearchSpeedFactor = 0f;
	public float researchDegradationFactor = 1f;
	public float repairResearchSpreedFactor = 0f;
	
	public List<MachineDescription.KindOfMachine> availableKindsOfMachine = new List<MachineDescription.KindOfMachine>();
	
	public System.DateTime lastUpdateTick = System.DateTime.Now;
	public int doneOrderCounter = 0;
	public PlayerState playerState = new PlayerState();
	
	public bool workerSalaryIsPayd = false;
	public bool engineerSalaryIsPayd = false;
	public bool repairerSalaryIsPayd = false;
	
	public List<string> messageQueue = new List<string>();
	public List<OrderDoneState> orderDoneMessageQueue = new List<OrderDoneState>();
	public Dictionary<PlayersTargetState, PlayersTargetState.MessageType> playersTargetMessageQueue = new Dictionary<PlayersTargetState, PlayersTargetState.MessageType>();
	
	public bool paySalaryAllIsDone = false;
	
	public bool educationIsActive = true;
	
	public PlayersTargetHintManager hintManager = new PlayersTargetHintManager();
	
	public SpecOfferManager specOfferManager = new SpecOfferManager(DEFAULT_WORKSHOP_ID);
	
	public DateTime feedbackLater = DateTime.MinValue;
	
	public EveryDayRewardState everyDayRewardState = new EveryDayRewardState();
	
	/// <summary>
	/// Data layout version stored with the save. -1 marks an instance never stamped;
	/// InitCurrentVersion raises it after Load.
	/// </summary>
	public int currentVersion = -1;
	
	public bool isFirstRun = true;
	
	/// <summary>
	/// Set from HRManager when the object is constructed; OnDeserialized does the same for saves
	/// older than VERSION_5.
	/// </summary>
	public DateTime lastSalaryPaymentDateTime = HRManager.GetCurretSalaryPaymentDateTime();
	
	/// <summary>
	/// Stamped by Save, SaveBkp and SaveDubleBkp. Load compares it to choose between the main and
	/// backup files.
	/// </summary>
	public DateTime saveDateTime = DateTime.Now;
	
	public int rewardedAdvertDayCounter = 0;
	public int rewardedAdvertDayCounterRub = 0;
	public int rewardedAdvertDayCounterGold = 0;
	
	public bool botButtonsInfoShown = false;
	public bool repairButtonInfoShown = false;
	public bool fullDegradationMachineInfoShown = false;
	
	
	
	/// <summary>
	/// Seeds each store list with its default count of empty cells, one each with the current
	/// constants. The Count checks pass on every construction because the lists are freshly
	/// initialised.
	/// </summary>
	public GameDataManager () 
	{
		if (materialStoreList.Count == 0)
		{
			for (int i=1; i <= DEFAULT_STORE_TILE_COUNT_MATERIALS; i++)
			{
				MaterialStoreCellState cellState = EnlargerDescriptionMaterial.EmptyStoreCellState();
				materialStoreList.Add(cellState);
			}
		}
		if (machineStoreList.Count == 0)
		{
			for (int i=1; i <= DEFAULT_STORE_TILE_COUNT_MACHINES; i++)
			{
				MachineStoreCellState cellState = EnlargerDescriptionMachine.EmptyStoreCellState();
				machineStoreList.Add(cellState);
			}
		}
	}
	
	public override string DataFileName()
	{
		return DATAFILENAME;
	}
	
	/// <summary>
	/// Counts the shared instance's workshops, not this one's. With two workshops it returns
	/// Singleton.Int2Str(3).
	/// </summary>
	public string GetNextWorkshopId()
	{
		return Singleton.Int2Str(Singleton.Instance.gameDataManager.workshopList.Count + 1);
	}
	
	/// <summary>
	/// Only fills empty collections, so calling it after Load keeps saved workshops and machine
	/// kinds.
	/// </summary>
	public void InitDefault()
	{
		if (workshopList.Count == 0)
		{
			workshopList.Add(new WorkshopState(DEFAULT_WORKSHOP_ID, 
				WorkshopDescription.Type.DefaultWorkshop));
		}
		if (availableKindsOfMachine.Count == 0)
		{
			availableKindsOfMachine.Add(MachineDescription.KindOfMachine.Turning);
			availableKindsOfMachine.Add(MachineDescription.KindOfMachine.Milling);
			availableKindsOfMachine.Add(MachineDescription.KindOfMachine.FlatGrinding);
			availableKindsOfMachine.Add(MachineDescription.KindOfMachine.Drilling);
			availableKindsOfMachine.Add(MachineDescription.KindOfMachine.RoundGrinding);
		}
	}
	
	/// <summary>
	/// Sorts the shared instance's list by materialType in descending order: the comparer returns 1
	/// when _a is smaller, so types 1, 3, 2 end up 3, 2, 1. List.Sort is not stable, so cells of
	/// equal type may swap.
	/// </summary>
	public void ResortMaterialStoreList()
	{
		Singleton.Instance.gameDataManager.materialStoreList.Sort(delegate (MaterialStoreCellState _a, MaterialStoreCellState _b)
		{
			if (_a.materialType == _b.materialType)
			{
				return 0;
			}
			else if (_a.materialType < _b.materialType)
			{
				return 1; 
			}
			else
			{
				return -1; 
			}
		});
	}
	
	/// <summary>
	/// Same descending order as ResortMaterialStoreList, keyed on typeOfMachine.
	/// </summary>
	public void ResortMachineStoreList()
	{
		Singleton.Instance.gameDataManager.machineStoreList.Sort(delegate (MachineStoreCellState _a, MachineStoreCellState _b)
		{
			if (_a.typeOfMachine == _b.typeOfMachine)
			{
				return 0;
			}
			else if (_a.typeOfMachine < _b.typeOfMachine)
			{
				return 1; 
			}
			else
			{
				return -1; 
			}
		});
	}
	
	public override void Load()
	{
		FileStream file = null;
		// With no main file nothing is read, but the inTransit reset, version stamp and both
		// backup writes below still run.
		if (File.Exists(FullDataFileName())) 
		{
			// hasBkp stays true only when the backup file exists and deserializes. Any failure
			// there is swallowed so the main file can still be tried.
			bool hasBkp = true;
			object odBkp = null;
			try
			{
				if (File.Exists(FullDataFileNameBkp()))
				{
					BinaryFormatter bfBkp = AbstractDataSaveManager.ConstructBinaryFormatter();
					file = File.Open(FullDataFileNameBkp(), FileMode.Open);
					odBkp = bfBkp.Deserialize(file);
					file.Close();
				}
				else
				{
					hasBkp = false;
				}
			}
			catch
			{
				try
				{
					if (file != null)
					{
						file.Close();
					}
					
				}
				catch{}
				hasBkp = false;
			}
			
			try
			{
				BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
				
				file = File.Open(FullDataFileName(), FileMode.Open);
				object od = bf.Deserialize(file);
				
				// Both casts expect GameDataManager objects. A failed cast or a null result throws
				// into the catch below, which then tries the backup object.
				if (hasBkp)
				{
					GameDataManager gmMain = ((GameDataManager)od);
					GameDataManager gmBkp = ((GameDataManager)odBkp);
					// The backup wins only when it is strictly newer; equal timestamps keep the
					// main file.
					if (gmBkp.saveDateTime > gmMain.saveDateTime)
					{
						od = odBkp;
					}
				}
				
				if (od != null)
				{
					FieldInfo[] odFields = od.GetType().GetFields();
					foreach (FieldInfo odField in odFields)
					{
						if (!odField.IsLiteral && this.ThisHasField(odField))					
						{
							odField.SetValue(this, odField.GetValue(od));
						}
					}
				}
				file.Close();
			}
			catch
			{
				try
				{
					if (file != null)
					{
						file.Close();
					}
				}
				catch
				{
				}
				
				// Fallback order is the already deserialized backup object, then the second backup
				// file. LoadFromDubleBkp shows the data-loss dialog when that file is missing or
				// unreadable.
				if (hasBkp)
				{
					try
					{
						if (odBkp != null)
						{
							FieldInfo[] odFieldsBkp = odBkp.GetType().GetFields();
							foreach (FieldInfo odField in odFieldsBkp)
							{
								if (!odField.IsLiteral && this.ThisHasField(odField))
								{
									odField.SetValue(this, odField.GetValue(odBkp));
								}
							}
						}
					}
					catch
					{
						LoadFromDubleBkp();
					}
				}
				else
				{
					LoadFromDubleBkp();
				}
			}
		}
		
		// Workers that were travelling when the game was saved are set back to not in transit.
		foreach (ManState man in workersOutsideList.FindAll(x => x.inTransit))
		{
			man.inTransit = false;
		}
		
		InitCurrentVersion();
		
		// Rewrites both backups from the state just loaded, which also restamps saveDateTime.
		SaveBkp();
		SaveDubleBkp();
	}
	
	/// <summary>
	/// Deletes only files directly inside the save directory. The backup subfolders are cleared by
	/// DeleteSavesBkp and DeleteSavesDubleBkp.
	/// </summary>
	public void DeleteSaves()
	{
		DirectoryInfo dirInfo = new DirectoryInfo(GetSaveDirectory());
		
		foreach(FileInfo fileInfo in dirInfo.GetFiles())
		{
			if (File.Exists(fileInfo.FullName))
			{
				File.Delete(fileInfo.FullName);
			}		
		}
	}
	
	/// <summary>
	/// Runs inside Deserialize, before Load copies fields, and resets each field added after the
	/// stored currentVersion. A save stamped 6 gets its version 7, 8 and 9 fields reset; one
	/// stamped 9 is untouched.
	/// </summary>
	[OnDeserialized()]
	public void OnDeserialized (StreamingContext _context) 
	{
		if (currentVersion < VERSION_1)
		{
			specOfferManager = new SpecOfferManager(DEFAULT_WORKSHOP_ID);
		}
		if (currentVersion < VERSION_2)
		{
			feedbackLater = System.DateTime.MinValue;
		}
		if (currentVersion < VERSION_3)
		{
			everyDayRewardState = new EveryDayRewardState();
		}
		if (currentVersion < VERSION_4)
		{
			isFirstRun = true;
		}
		if (currentVersion < VERSION_5)
		{
			lastSalaryPaymentDateTime = HRManager.GetCurretSalaryPaymentDateTime();
		}
		if (currentVersion < VERSION_6)
		{
			saveDateTime = DateTime.Now;
		}
		if (currentVersion < VERSION_7)
		{
			rewardedAdvertDayCounter = 0;
		}
		if (currentVersion < VERSION_8)
		{
			rewardedAdvertDayCounterRub = 0;
			rewardedAdvertDayCounterGold = 0;
		}
		if (currentVersion < VERSION_9)
		{
			botButtonsInfoShown = false;
			repairButtonInfoShown = false;
			fullDegradationMachineInfoShown = false;
		}
	}
	
	public int CurrentVersion()
	{
		return VERSION_9;
	}
	
	/// <summary>
	/// Only raises the version and never lowers it.
	/// </summary>
	public void InitCurrentVersion()
	{
		if (currentVersion < CurrentVersion())
		{
			currentVersion = CurrentVersion();
		}
	}
	
	/// <summary>
	/// GameManager.canSave is cleared for the duration of the write. saveDateTime is set before
	/// serializing so the stamp is in the written file.
	/// </summary>
	public override void Save()
	{
		Debug.LogWarning("+++++++++++++++++save++++++++++++ " + DateTime.Now + " " + DateTime.Now.Millisecond);
		
		GameManager.canSave = false;
		saveDateTime = DateTime.Now;
		base.Save();
		GameManager.canSave = true;
		
		Debug.LogWarning("+++++++++++++++++save++++++++++++ " + DateTime.Now + " " + DateTime.Now.Millisecond);
	}
	
	public string FolderBkp()
	{
		string str = GetSaveDirectory() + "/" + "BkpSave";
		return str;
	}
	
	public string FullDataFileNameBkp()
	{
		string str = FolderBkp();
		str += "/";
		str += this.GetType().Name;
		str += "_" + GAME_VERSION;
		str += DATA_FILETYPE;
		return str;
	}
	
	/// <summary>
	/// Writes the same serialized state into the BkpSave folder, creating it if needed. On any
	/// failure the partly written backup file is deleted, so Load then finds no backup rather than
	/// a broken one.
	/// </summary>
	public void SaveBkp()
	{
		FileStream file = null;
		try 
		{
			Debug.LogWarning("==============savebkp============== " + DateTime.Now + " " + DateTime.Now.Millisecond);
			
			if (!Directory.Exists(FolderBkp()))
			{
				Directory.CreateDirectory(FolderBkp());
			}
			saveDateTime = DateTime.Now;
			BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
			file = File.Open(FullDataFileNameBkp(), FileMode.Create, FileAccess.Write);
			bf.Serialize(file, this);
			file.Close();
			
			Debug.LogWarning("==============savebkp============== " + DateTime.Now + " " + DateTime.Now.Millisecond);
		
		}
		catch
		{
			try
			{
				Debug.LogError("GameDataMaager.SaveBkp() error");
				if (file != null)
				{
					file.Close();
				}
				if (File.Exists(FullDataFileNameBkp())) 
				{
					File.Delete(FullDataFileNameBkp());
				}
			}
			catch
			{
			}
		}
	}
	
	/// <summary>
	/// Errors are logged and otherwise ignored.
	/// </summary>
	public void DeleteSavesBkp()
	{
		try
		{
			if (Directory.Exists(FolderBkp()))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(FolderBkp());
				
				foreach(FileInfo fileInfo in dirInfo.GetFiles())
				{
					if (File.Exists(fileInfo.FullName))
					{
						File.Delete(fileInfo.FullName);
					}		
				}
			}
		}
		catch
		{
			Debug.LogError("GameDataMaager.DeleteSavesDubleBkp() error");
		}
	}
	
	public string FolderDubleBkp()
	{
		string str = GetSaveDirectory() + "/" + "DubleBkpSave";
		return str;
	}
	
	public string FullDataFileNameDubleBkp()
	{
		string str = FolderDubleBkp();
		str += "/";
		str += this.GetType().Name;
		str += "_" + GAME_VERSION;
		str += DATA_FILETYPE;
		return str;
	}
	
	/// <summary>
	/// Same procedure as SaveBkp, aimed at the DubleBkpSave folder, which is the last fallback in
	/// Load.
	/// </summary>
	public void SaveDubleBkp()
	{
		FileStream file = null;
		try 
		{
			
			Debug.LogWarning("==============saveDublebkp============== " + DateTime.Now + " " + DateTime.Now.Millisecond);
			
			if (!Directory.Exists(FolderDubleBkp()))
			{
				Directory.CreateDirectory(FolderDubleBkp());
			}
			saveDateTime = DateTime.Now;
			BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
			file = File.Open(FullDataFileNameDubleBkp(), FileMode.Create, FileAccess.Write);
			bf.Serialize(file, this);
			file.Close();
			
			Debug.LogWarning("==============saveDublebkp============== " + DateTime.Now + " " + DateTime.Now.Millisecond);
		
		}
		catch
		{
			try
			{
				Debug.LogError("GameDataMaager.SaveDubleBkp() error");
				if (file != null)
				{
					file.Close();
				}
				if (File.Exists(FullDataFileNameDubleBkp())) 
				{
					File.Delete(FullDataFileNameDubleBkp());
				}
			}
			catch
			{
			}
		}
	}
	
	public void DeleteSavesDubleBkp()
	{
		try
		{
			if (Directory.Exists(FolderDubleBkp()))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(FolderDubleBkp());
				
				foreach(FileInfo fileInfo in dirInfo.GetFiles())
				{
					if (File.Exists(fileInfo.FullName))
					{
						File.Delete(fileInfo.FullName);
					}		
				}
			}
		}
		catch
		{
			Debug.LogError("GameDataMaager.DeleteSavesDubleBkp() error");
		}
	}
	
	/// <summary>
	/// Copies matching public fields from the second backup as Load does, without comparing
	/// timestamps. On a missing or unreadable file it shows the data-loss dialog and keeps any
	/// fields already copied.
	/// </summary>
	public void LoadFromDubleBkp()
	{
		FileStream file = null;
		try
		{
			if (File.Exists(FullDataFileNameDubleBkp())) 
			{
				BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
				
				file = File.Open(FullDataFileNameDubleBkp(), FileMode.Open);
				object od = bf.Deserialize(file);
		
				if (od != null)
				{
					FieldInfo[] odFields = od.GetType().GetFields();
					foreach (FieldInfo odField in odFields)
					{
						if (!odField.IsLiteral && this.ThisHasField(odField))					
						{
							odField.SetValue(this, odField.GetValue(od));
						}
					}
				}
				file.Close();
			}
			else
			{
				InfoActionDialogController.Instance().ShowDialog("Файл сохранений игры поврежден! Прогресс потерян.");
			}
		}
		catch
		{
			try
			{
				InfoActionDialogController.Instance().ShowDialog("Файл сохранений игры поврежден! Прогресс потерян.");
				Debug.LogError("GameDataMaager.LoadFromDubleBkp() error");
				if (file != null)
				{
					file.Close();
				}
			}
			catch
			{
			}
		}
	}
}
