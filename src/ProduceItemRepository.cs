/*
 * Loads produce descriptions from a text asset under ProduceDescription.RESOURCES_PATH_PRODUCE,
 * one ProduceDescription per line, each keyed by an id built with Id2ProduceId.
 */
using UnityEngine;

public class ProduceItemRepository : ItemRepository
{
    public const string REPOSITORY_FILE_NAME = "ProduceRepository";
    public ProduceItemRepository()
	{
        //Read file from resources
        this.ReadFromFile();
    }

	public static string Id2ProduceId (string _id)
	{
		return string.Format ("ProduceId_{0}", _id);
	}

    public override string GetReposFileName()
    {
        return ProduceDescription.RESOURCES_PATH_PRODUCE + REPOSITORY_FILE_NAME;
    }

    public override void CreateItemFromFileLine(string[] _values)
    {
        // Quotes are stripped before the prefix is added, so a quoted first column of 7 yields
        // ProduceId_7.
        ProduceDescription item = new ProduceDescription(Id2ProduceId(_values[0].Replace("\"", string.Empty)));
        for (int i = 1; i < _values.Length; i++)
        {
            // Fields are set by column index, so a short line leaves later fields at their
            // defaults, and columns past the sixth are ignored.
            switch (i)
            {
                case 1:
                    // The stored time is half the file value, e.g. 30 becomes 15.
                    item.TimeOnCreate = (FloatValue(_values[i]) / 2.0f) ;
                    break;
                case 2:
                    // FloatValue reads a dot as the decimal separator, whatever the device locale.
                    item.weight = FloatValue(_values[i]);
                    break;
                case 3:
                    item.trashWeight = FloatValue(_values[i]);
                    break;
                case 4:
                    item.expPerOne = FloatValue(_values[i]);
                    break;
                case 5:
                    item.description = _values[i].Replace("\"", string.Empty);
                    break;
            }
        }

        this.itemList.Add(item);
    }
}
