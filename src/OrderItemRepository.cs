/*
 * Builds the catalogue of orders from text assets under Resources. The base class reads the main
 * orders file and hands each split line to CreateItemFromFileLine; then three further files attach
 * to each order the machines, materials and staff it needs. Element lines pass through
 * ReadOrderElements and then AddElement2Oder, which looks up the order here and the element in the
 * repository for its kind. An element with a quantity of zero or less, or one that can't be found,
 * hides its existing order instead of being added.
 */
using System;
using UnityEngine;
using System.IO;

public class OrderItemRepository : ItemRepository
{
	public const string REPOSITORY_FILE_NAME = "Orders";
	public const string ORDER_MACHINES_FILE_NAME = "OrderMachines";	//файл с составом машин согласно заказу
	public const string ORDER_MATERIALS_FILE_NAME = "OrderMaterials"; //файл с составом материалов согласно заказу
	public const string ORDER_EMPLS_FILE_NAME = "OrderEmpls"; //файл с составом персонала согласно заказу
    public const string REPOSITORY_PATH = "OrdersRepository/";

    public OrderItemRepository ()
	{
        // Orders must be loaded before the element files are read, because AddElement2Oder finds
        // each order with FindOrder and silently skips lines whose order isn't in the list yet.
        ReadFromFile();
        this.ReadOrderElements(REPOSITORY_PATH + ORDER_MACHINES_FILE_NAME, OrderElement.Machine);
        this.ReadOrderElements(REPOSITORY_PATH + ORDER_MATERIALS_FILE_NAME, OrderElement.Material);
        this.ReadOrderElements(REPOSITORY_PATH + ORDER_EMPLS_FILE_NAME, OrderElement.Empl);
	}

    protected void ReadOrderElements (string _fileName, OrderElement _orderElement)
	{
		string reposFileName = _fileName;

        try
		{
            // The name is passed without an extension, as Resources.Load expects; if the asset is
            // missing, txtAsset is null and the next line throws into the catch below.
            TextAsset txtAsset = Resources.Load<TextAsset> (reposFileName);
            StreamReader sr = new StreamReader(new MemoryStream(txtAsset.bytes));

			while (!sr.EndOfStream)
			{
				string lineOfFile = sr.ReadLine ();
                string[] arrOfValues = lineOfFile.Split(';');
				switch (_orderElement)
				{
                    case OrderElement.Machine:
                        this.AddMachine2Order (arrOfValues);
					break;

                    case OrderElement.Empl:
                        this.AddEmpl2Order (arrOfValues);
					break;

                    case OrderElement.Material:
                        this.AddMaterial2Order (arrOfValues);
					break;
				}
			}
		}
		catch 
		{
			// Any exception, including an index out of range from a short line, ends reading of
			// the whole file here; elements added from earlier lines stay attached.
			Debug.Log (string.Format ("Ошибка чтения файла {0}", reposFileName));
		}
	}

	protected ItemDescription FindElement (string _elementId, OrderElement _orderElement)
	{
		ItemDescription findItem = null;
		// Machines and materials come from the repositories held by Singleton.Instance and staff
		// from the static ManDescription.Find; the result stays null when nothing matches.
		switch (_orderElement)
		{
            case OrderElement.Machine:
                findItem = Singleton.Instance.machineItemRepository.Find (_elementId, true);
			break;

            case OrderElement.Material:
                findItem = Singleton.Instance.materialItemRepository.Find (_elementId, true);
			break;

            case OrderElement.Empl:
                findItem = ManDescription.Find (_elementId, true);
			break;
		}

		return findItem;
	}

	protected void AddOrderElement2List (OrderDescription _orderDescription, ItemDescription _itemDescription, int _qty, OrderElement _orderElement)
	{
		switch (_orderElement)
		{
		case OrderElement.Machine:
            _orderDescription.machineList.Add ((MachineDescription)_itemDescription, _qty);
			break;

		case OrderElement.Material:
			_orderDescription.materialList.Add ((MaterialDescription)_itemDescription, _qty);
			break;

		case OrderElement.Empl:
			_orderDescription.manList.Add ((ManDescription)_itemDescription, _qty);
			break;
		}
	}

	protected void AddElement2Oder (string _orderId, string _elementId, int _qty, OrderElement _orderElement)
	{
		string orderId = _orderId;
		string elementId = _elementId;
		int qty = _qty;

		OrderDescription orderDescription = this.FindOrder (orderId);
		ItemDescription itemDescription = this.FindElement (elementId, _orderElement);

		// A positive quantity is added only when both the order and the element were found; a
		// quantity of zero or less is never added, and it hides the order if that order exists.
		if (qty > 0)
		{
			if (orderDescription != null)
			{
				if (itemDescription != null)
				{
					this.AddOrderElement2List (orderDescription, itemDescription, qty, _orderElement);
				}
				else
				{
					//Элемент заказа не найден, скрываем заказ
					orderDescription.visible = false;
				}
			}
		}
		else
		{
			string.Format ("Для заказа {0}, {1} {2}, указано количество 0", orderId, _orderElement.ToDescription(), elementId);
			if (orderDescription != null)
			{
				orderDescription.visible = false;
			}
		}
	}

    protected void AddMachine2Order (string[] _values)
	{
        // Machine lines use column 0 for the order, column 3 for the machine and column 4 for the
        // quantity; columns 1 and 2 are not read.
        string orderId = Id2OrderId(StrValue (_values[0]));
        string machineId = StrValue(_values[3]);
        int qty = IntValue(_values[4]);

        this.AddElement2Oder (orderId, machineId, qty, OrderElement.Machine);
	}

	protected void AddEmpl2Order (string[] _values)
	{
        string orderId = Id2OrderId(StrValue(_values[0]));
        string emplId = StrValue(_values[1]);
        int lvl = IntValue(_values[2]);
        int qty = IntValue(_values[3]);

        // The level is appended to the staff id as Int2Str(lvl - 1), so a level 1 entry looks up
        // its id followed by Int2Str(0).
        emplId += Singleton.Int2Str(lvl - 1); //Для равнорабочих добавляем уровень

        this.AddElement2Oder (orderId, emplId, qty, OrderElement.Empl);
	}

	protected void AddMaterial2Order (string[] _values)
	{
        string orderId = Id2OrderId(StrValue(_values[0]));
        string materialId = StrValue(_values[1]);
        int qty = IntValue(_values[2]);

        this.AddElement2Oder (orderId, materialId, qty, OrderElement.Material);
	}

    public override string GetReposFileName()
    {
        return REPOSITORY_PATH + REPOSITORY_FILE_NAME;
    }

    public static string Id2OrderId (string _id)
	{
		// Prefixes raw ids so they match the keys of created orders, e.g. "12" becomes
		// "OrderId_12".
		return string.Format ("OrderId_{0}", _id);
	}

    public override void CreateItemFromFileLine(string[] _values)
    {
        // Lines need at least ten columns; the eleventh, isSpecOffer, is optional and keeps its
        // default when absent. produceId goes through Id2ProduceId so it matches the ids built by
        // ProduceItemRepository.
        OrderDescription item = new OrderDescription(Id2OrderId(StrValue(_values[0])));
        item.playerLvl = IntValue(_values[1]);
        item.custName = StrValue(_values[2]);
        item.description = StrValue(_values[3]);
        item.expUp = IntValue(_values[4]);
        item.profitRUB = FloatValue(_values[5]);
        item.profitGold = FloatValue(_values[6]);
        item.qtyOrdered = FloatValue(_values[7]);
        item.produceId = ProduceItemRepository.Id2ProduceId(StrValue(_values[8]));
        item.oneOff = BoolValue(_values[9]);
        if (_values.Length >= 11)
        {
            item.isSpecOffer = BoolValue(_values[10]);
        }

        this.itemList.Add(item);
    }

    public OrderDescription FindOrder(string _orderId, bool _showError = true)
    {
        return (OrderDescription)this.Find(_orderId, _showError);
    }

	public enum OrderElement
	{
        [EnumDisplayTxt ("Станок")] Machine,
        [EnumDisplayTxt("Персонал")] Empl,
		[EnumDisplayTxt ("Материал")] Material,
	}
}
