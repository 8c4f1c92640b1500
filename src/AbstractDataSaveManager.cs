/*
 * Persists a subclass instance as one binary file under Unity's persistent data path and restores
 * it by copying fields. Save serializes the whole object with a BinaryFormatter that has
 * surrogates for Vector2 and Vector3. Load deserializes the file into a separate object and copies
 * each public non-const field whose name and type also exist here, so callers keep the same
 * instance. The static reflection helpers use the same name, type and const match to copy fields
 * between any two objects.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Permissions;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public abstract class AbstractDataSaveManager
{
	public const string PREFSKEY_GAME_VERSION = "PREFSKEY_GAME_VERSION";
	public const string GAME_VERSION = "_0001";
	
	public const string DATA_FILETYPE = ".dat";
	
	public AbstractDataSaveManager(){}
	
	public abstract string DataFileName();
	
	public static string GetSaveDirectory ()
	{
		string str = Application.persistentDataPath;
		return str;
	}
	
	/// <summary>
	/// The name comes from the runtime type, not from DataFileName. For GameDataManager it is
	/// &lt;persistentDataPath&gt;/GameDataManager__0001.dat, with two underscores because
	/// GAME_VERSION already starts with one.
	/// </summary>
	public string FullDataFileName()
	{
		string str = GetSaveDirectory() + "/" + this.GetType().Name;
		str += "_" + GAME_VERSION;
		str += DATA_FILETYPE;
		return str;
	}
	
	/// <summary>
	/// Name, field type and const-ness must all match, and only public fields are searched. A field
	/// whose type differs counts as absent and is not copied.
	/// </summary>
	protected bool ThisHasField(FieldInfo _fi)
	{
		bool result = false;
		FieldInfo[] fis = this.GetType().GetFields();
		foreach (FieldInfo fi in fis)
		{
			if (fi.IsLiteral==_fi.IsLiteral && 
			    fi.Name==_fi.Name && 
			    fi.FieldType==_fi.FieldType)
			{
				result = true;
				break;
			}
		}
		return result;		
	}
	
	/// <summary>
	/// Each call builds a new formatter. Save and Load both use it, so Vector2 and Vector3 values
	/// are written and read by the same surrogate classes.
	/// </summary>
	public static BinaryFormatter ConstructBinaryFormatter()
	{
		BinaryFormatter bf = new BinaryFormatter();
		SurrogateSelector ss = new SurrogateSelector();
		SerializationExtendsVector2 surrogateVector2 = new SerializationExtendsVector2();
		ss.AddSurrogate(typeof(Vector2), new StreamingContext(StreamingContextStates.All),surrogateVector2);
		SerializationExtendsVector3 surrogateVector3 = new SerializationExtendsVector3();
		ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All),surrogateVector3);
		bf.SurrogateSelector = ss;
		return bf;
	}
	
	public virtual void Save()
	{
		BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
				
		using (FileStream file = File.Open(FullDataFileName(), FileMode.Create, FileAccess.Write))
		{
			bf.Serialize(file, this);
		}
	}
	
	public virtual void Load()
	{
		if (File.Exists(FullDataFileName())) 
		{
			FileStream file = null;
			try
			{
				BinaryFormatter bf = AbstractDataSaveManager.ConstructBinaryFormatter();
				
				file = File.Open(FullDataFileName(), FileMode.Open);
				// Deserialize yields a new object, and only its matching fields are copied into
				// this. Fields absent from the file keep this instance's current values.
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
			catch
			{
				// Any read or copy failure closes the stream and shows the dialog. This instance
				// keeps whatever fields were copied before the failure.
				if (file != null)
				{
					file.Close();
				}
				InfoActionDialogController.Instance().ShowDialog("Файл сохранений игры поврежден! Прогресс потерян.");
			}
		}
	}
	
	public void CopyToBuf(object _objectTo)
	{
		// Refreshes this instance from disk first when the file exists, so the target receives the
		// stored values.
		Load();
		Buf2BufObject(this, _objectTo);
	}
	
	public static bool ObjectHasField(FieldInfo _fi, object _object)
	{
		bool result = false;
		FieldInfo[] fis = _object.GetType().GetFields();
		foreach (FieldInfo fi in fis)
		{
			if (fi.IsLiteral==_fi.IsLiteral && 
			    fi.Name==_fi.Name && 
			    fi.FieldType==_fi.FieldType)
			{
				result = true;
				break;
			}
		}
		return result;		
	}
	
	public static FieldInfo FindObjectFieldByName(FieldInfo _fi, object _object)
	{
		FieldInfo result = null;
		FieldInfo[] fis = _object.GetType().GetFields();
		foreach (FieldInfo fi in fis)
		{
			if (fi.IsLiteral==_fi.IsLiteral && 
			    fi.Name==_fi.Name && 
			    fi.FieldType==_fi.FieldType)
			{
				result = fi;
				break;
			}
		}
		return result;		
	}
	
	/// <summary>
	/// Walks the target's public non-const fields and assigns each from the source field with the
	/// same name, type and const-ness. Unmatched target fields are left alone, and a null on either
	/// side does nothing.
	/// </summary>
	public static void Buf2BufObject(object _objectFrom, object _objectTo)
	{
		if (_objectFrom != null && _objectTo != null)
		{
			FieldInfo[] odFields = _objectTo.GetType().GetFields();
			foreach (FieldInfo odField in odFields)
			{
				if (!odField.IsLiteral)					
				{
					FieldInfo fiFrom = FindObjectFieldByName(odField, _objectFrom);
					if (fiFrom != null)
					{
						odField.SetValue(_objectTo, fiFrom.GetValue(_objectFrom));
					}
				}
			}
		}
	}
}
