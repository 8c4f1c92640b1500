using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Базовый класс для любого репозитория
/// </summary>
public class ItemRepository {

	/// <summary>
	/// Список элементов
	/// </summary>
	public List<ItemDescription> itemList = new List<ItemDescription>();

	public const char CSV_DELIMITER = ';';

	/// <summary>
	/// Чтение из файла всех записей
	/// </summary>
	protected void ReadFromFile () {
		string reposFileName = GetReposFileName();
		try {
			// A missing resource gives null, and the resulting exception is caught below.
			TextAsset repository = Resources.Load<TextAsset>(reposFileName);
			StreamReader sr = new StreamReader(new MemoryStream(repository.bytes));
			while (!sr.EndOfStream) {
				var line = sr.ReadLine();
				// Fields are split on ';' with no handling of quoted delimiters; quotes are
				// stripped later per value.
				string[] values = line.Split(CSV_DELIMITER);
				CreateItemFromFileLine(values);
			}
		}
		catch {
			Debug.LogError(string.Format("Ошибка чтения файла {0}", reposFileName));
		}
	}

	/// <summary>
	/// Возвращает наименование репозитория (файла)
	/// </summary>
	/// <returns>наименование репозитория (файла)</returns>
	public virtual string GetReposFileName() {
		// Subclasses that read files must override this; the base name is empty.
		return string.Empty;
	}

	/// <summary>
	/// Преобразует значение типа string в строку, используемую игрой
	/// </summary>
	/// <returns>преобразованная строка</returns>
	/// <param name="_value">значиние, требующее преобразования</param>
	public string StrValue(String _value) {
		return _value.Replace ("\"", string.Empty);
	}

	/// <summary>
	/// Преобразует значение типа string во float, используемый игрой
	/// </summary>
	/// <returns>преобразованная строка</returns>
	/// <param name="_value">значиние, требующее преобразования</param>
	public float FloatValue(String _value) {
		// The files use a dot as the decimal separator, whatever the device locale.
		return float.Parse (_value.Replace ("\"", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Преобразует значение типа string в int, используемый игрой
	/// </summary>
	public int IntValue(String _value) {
		return int.Parse (_value.Replace ("\"", string.Empty));
	}

	/// <summary>
	/// Преобразует значение типа string в boo, используемый игрой
	/// </summary>
	public bool BoolValue(String _value) {
		// Any positive integer is true; zero and negative values are false, and non-numeric text
		// throws.
		return IntValue (_value) > 0;
	}

	/// <summary>
	/// Создает объект описания элемента на базе строки, загруженной из файла
	/// </summary>
	/// <param name="_values">значения полей описания элемента</param>
	public virtual void CreateItemFromFileLine(String[] _values) {

	}

	public ItemDescription Find(string _itemId, bool _showError = true) {
		// Returns the first match by id, or null when none matches.
		ItemDescription item = itemList.Find (x => x.ItemId == _itemId);

		if (_showError && item == null) {
			Debug.LogError(string.Format("Item {0} was not found", _itemId));
		}
		return item;
	}

} // ItemRepository Class
