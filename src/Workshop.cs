/*
 * Holds a workshop's grid size and its PathFinder, finds paths for employees, and puts the current
 * workshop's machines and employees into the scene. Init reads the current workshop state from
 * Singleton. Each machine is returned to its pre-move position if it has one, then spawned from
 * its description. Each employee has the transit flag cleared and is placed at his target. Free
 * machines are then matched with employees. SpawnMan either reuses a transit object, starts a walk
 * from the spawn position, or places the man directly.
 */
using UnityEngine;
using System.Collections;

// класс, управляющий цехом: поиск пути, спавн работников и станков

public class Workshop
{	
	/// <summary>
	/// Built with this workshop in the constructor; GetPath hands it the map again before each
	/// search.
	/// </summary>
	public 	PathFinder	pathFinder;
			
	private int 		lenX;
	private int 		lenY;
			
	public const int	LenXWorkshopDefault = 25;
	public const int	LenYWorkshopDefault = 21;
	
	/// <summary>
	/// With no sizes given the grid is 25 by 21.
	/// </summary>
	public Workshop(string _workshopId, int _lenX = LenXWorkshopDefault, int _lenY = LenYWorkshopDefault) 
	{	
		lenX = _lenX;
		lenY = _lenY;

		pathFinder = new PathFinder(this);
	}

	public int  GetLenX() {return lenX;}
	public int  GetLenY() {return lenY;}
	
	// поиск пути для сотрудника в цехе
	public ArrayList GetPath(Vector2 _begin, Vector2 _end)
	{
		// The map is set before every search, so each path uses the workshop as it is now.
		pathFinder.SetMap(this); 

		return pathFinder.GetPath(_begin, _end);
	}
	

	//Спавн работника в цех
	public void SpawnMan(ManState _manState, bool _inSpawnPos = false)
	{
        // A man with an empty scene object id is logged and not spawned.
        if (_manState.SceneObjectId == string.Empty)
        {
            Debug.LogError("Невозможно создать рабочего без идентификатора <Workshop.SpawnMan()>");
            return;
        }

		GameObject gameObject = null;
		// For a man in transit the existing scene object is reused. If none is found, the flag is
		// cleared and a new object is made.
		if (_manState.inTransit) 
		{
			gameObject = _manState.GetGameObject(false);
		}
		if (gameObject == null) 	
		{
			_manState.inTransit = false;
			// A man created on the spawn position hides the doors; WorkshopAnimator shows them
			// again after its timer.
			if (_manState.curIsoPos == ManController.SpawnPos())
			{
				WorkshopAnimator.Instance.HideDoors();
			}
			gameObject = Singleton.Instance.gameManager.InstantiateSceneObject(_manState.GetPrefab(), _manState);
		}
		ManController manController = gameObject.GetComponent<ManController>();
				
		// inTransit is still true here only when an existing object was found; that man gets a
		// path from his target to his target.
		if (_manState.inTransit) 
		{
			manController.SetPath(GetPath(_manState.targetIsoPos, _manState.targetIsoPos), false);
		}
		else if (_inSpawnPos)
		{
			Vector2 posSpawn = manController.GetSpawnPos();
			// отображаем с анимацией выхода из входной двери (step)
			ArrayList path = GetPath(posSpawn, _manState.targetIsoPos);
			manController.SetPositionIso(posSpawn); 
			if (_manState.targetIsoPos != posSpawn) 
			{
				manController.SetPath(path, false);
			}
		}
		else
		{
			// отображаем сразу в нужной позиции
			_manState.curIsoPos = _manState.targetIsoPos;
			manController.SetPositionIso(_manState.curIsoPos);
		}
	}
	
	public MachineController SpawnMachine(MachineDescription _machineDescription, MachineState _machineState) 	//Спавн станка в цех
	{
		// The description's gameObject is the prefab, and the controller gets the description and
		// the machine's stored position.
		GameObject gameObject = Singleton.Instance.gameManager.InstantiateSceneObject(_machineDescription.gameObject, _machineState);
		MachineController machineController = gameObject.GetComponent<MachineController>();
		machineController.machineDescription = _machineDescription;
		machineController.SetPositionIso(_machineState.curIsoPos);
		return machineController;
	}

	public Vector2 CalcSpawnPosMachine(MachineDescription _machineDescription) 
	{
		// The spawn position is the screen centre of the description's zero tile, computed by the
		// iso world.
		return Singleton.Instance.isoWorld.GetIsoScreenCenter(_machineDescription.zeroTilePos, true);
	}

	public void Init() 
	{
		MachineDescription mashineDescription;
		foreach(MachineState machineState in Singleton.Instance.workshopState.machinesInsideList)
		{
			// A non-zero posBeforeMove marks a move that was not finished. The machine is put back
			// there, the marker is reset to zero, and its tiles are recalculated.
			if (machineState.posBeforeMove != Vector2.zero)
			{
				machineState.curIsoPos = machineState.posBeforeMove;
				machineState.posBeforeMove = Vector2.zero;
				machineState.CalcMachineTiles();
			}

		    mashineDescription = machineState.MachineDescription;
		    if(mashineDescription != null)
		    {
				SpawnMachine(mashineDescription, machineState);
		    }
		    else
		    {
		        // A machine with no description is logged and skipped, so the loop goes on to the
		        // rest.
		        Debug.LogError("В хранилице объектов не найден станок <" + machineState.ItemId + ">");
		    }
		}

		foreach (ManState manState in Singleton.Instance.workshopState.workersInsideList)
		{
			// With transit cleared and no spawn-position flag, SpawnMan always creates a new
			// object and places the man at his target.
			manState.inTransit = false;
			SpawnMan(manState);
		}

		// This runs after all machines and men exist, so the matching sees the whole workshop.
		Singleton.Instance.machineManager.FindEmpls4FreeMachines();

	}
}
