using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Общее хранилище игры: текущие данные, менеджеры, каталоги, сервисы сцены, таблицы и форматирование чисел.
/// </summary>
public class Singleton
{
	public enum Currency
	{
		[EnumDisplayTxt("₽")]
		RUB,
		[EnumDisplayTxt("Монет")]
		Gold
	}

	/// <summary>
	/// True until GameManager.Start has finished its first start in this process.
	/// </summary>
	public static bool IsFirstRunGame = true;

	private static Singleton instance;
	private static CultureInfo culture;

	public static Singleton Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Singleton();
			}
			return instance;
		}
	}

	// текущая игра и сервисы сцены
	public GameDataManager gameDataManager;
	public GameManager gameManager;
	public UIManager uiManager;
	public CamController camController;
	public Workshop workshop;
	public WorkshopState workshopState;

	// менеджеры
	public HRManager hrManager;
	public MachineManager machineManager;
	public MaterialManager materialManager;
	public OrderManager orderManager;
	public ResearchManager researchManager;
	public IsoWorld isoWorld;

	// каталоги
	public MachineItemRepository machineItemRepository;
	public MaterialItemRepository materialItemRepository;
	public OrderItemRepository orderItemRepository;
	public ResearchItemRepository researchItemRepository;
	public ProduceItemRepository produceItemRepository;
	public WorkshopItemRepository workshopItemRepository;
	public WorkerItemRepository workerItemRepository;
	public EngineerItemRepository engineerItemRepository;
	public RepairerItemRepository repairerItemRepository;

	/// <summary>
	/// All staff descriptions; EmplRepositoryIniter fills it in its Start, which may run before Init.
	/// </summary>
	public List<ItemDescription> emplAllList = new List<ItemDescription>();
	public Dictionary<string, Sprite> itemIconSpriteList;

	public bool camIsMoveble = true;
	public float DefaultZValue = 0f;
	// рублей за одну монету (как в ценах станков: 5000 ₽ = 10 монет)
	public float currencyRate = 500f;
	// цена одной дополнительной ячейки склада оборудования и склада материалов
	public float priceStoreMachineRUB = 5000f;
	public float priceStoreMachineGold = 10f;
	public float priceStoreMaterialRUB = 1000f;
	public float priceStoreMaterialGold = 2f;

	/// <summary>
	/// Experience needed to go from level N to N+1 at index N-1, up to level 100.
	/// </summary>
	public int[] expLvlValues = new int[] {
		25, 70, 130, 200, 280, 365, 465, 565, 675, 790,
		910, 1040, 1170, 1310, 1450, 1600, 1750, 1910, 2070, 2235,
		2405, 2580, 2760, 2940, 3125, 3315, 3505, 3705, 3905, 4110,
		4315, 4525, 4740, 4955, 5175, 5400, 5625, 5855, 6090, 6325,
		6565, 6805, 7050, 7295, 7545, 7800, 8055, 8315, 8575, 8840,
		9105, 9375, 9645, 9920, 10195, 10475, 10760, 11045, 11330, 11620,
		11910, 12205, 12500, 12800, 13100, 13405, 13710, 14020, 14330, 14640,
		14955, 15275, 15595, 15915, 16240, 16565, 16890, 17220, 17555, 17890,
		18225, 18565, 18905, 19245, 19590, 19940, 20285, 20640, 20990, 21345,
		21700, 22060, 22420, 22785, 23150, 23515, 23885, 24255, 24625, 25000
	};

	/// <summary>
	/// Creates the managers that no scene object creates; a later call keeps the ones already made.
	/// </summary>
	public void Init()
	{
		if (hrManager == null)
		{
			hrManager = new HRManager();
		}
		if (machineManager == null)
		{
			machineManager = new MachineManager();
		}
		if (materialManager == null)
		{
			materialManager = new MaterialManager();
		}
		if (orderManager == null)
		{
			orderManager = new OrderManager();
		}
		if (researchManager == null)
		{
			researchManager = new ResearchManager();
		}
		if (isoWorld == null)
		{
			isoWorld = new IsoWorld(IsoWorld.XDeg, IsoWorld.YDeg, 0);
		}
	}

	protected static CultureInfo Culture
	{
		get
		{
			if (culture == null)
			{
				culture = new CultureInfo(UIManager.RU_CULTURE);
			}
			return culture;
		}
	}

	/// <summary>
	/// Целое число с разделителем тысяч, например 1 234 567.
	/// </summary>
	public static string Int2Str(int _value)
	{
		return _value.ToString("N0", Culture);
	}

	/// <summary>
	/// Число, округлённое до целого, с разделителем тысяч.
	/// </summary>
	public static string Float2StrInt(float _value)
	{
		return ((long)Math.Round(_value)).ToString("N0", Culture);
	}

	public static string Int2PercentStr(int _value)
	{
		return Int2Str(_value) + "%";
	}

	/// <summary>
	/// Цвет из строки "RRGGBBAA", с символом # в начале или без него.
	/// </summary>
	public static Color ParseHexStringColor(string _hexColor)
	{
		string hex = _hexColor.TrimStart('#');
		return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f,
			Convert.ToInt32(hex.Substring(2, 2), 16) / 255f,
			Convert.ToInt32(hex.Substring(4, 2), 16) / 255f,
			Convert.ToInt32(hex.Substring(6, 2), 16) / 255f);
	}

	public static Vector2 GetSpriteSize(GameObject _gameObject)
	{
		return _gameObject.GetComponent<SpriteRenderer>().sprite.rect.size;
	}

	public static Vector2 GetRectTrasformSize(GameObject _gameObject)
	{
		return _gameObject.GetComponent<RectTransform>().rect.size;
	}
}
