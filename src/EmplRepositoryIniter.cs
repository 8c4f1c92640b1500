using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Создает репозитории рабочих, инженеров и ремонтников из заданных в сцене объектов.
/// </summary>
public class EmplRepositoryIniter : MonoBehaviour {
	
	public GameObject worker0;
	public GameObject worker1;
	public GameObject worker2;
	public GameObject worker3;
	public GameObject engineer0;
	public GameObject engineer1;
	public GameObject engineer2;
	public GameObject engineer3;
	public GameObject repairer0;
	public GameObject repairer1;
	public GameObject repairer2;
	public GameObject repairer3;
	
	private void Start() {
		// Repositories must exist before their lists are copied below; this Start must run before
		// anything reading these repositories or the combined list.
		Singleton.Instance.workerItemRepository = new WorkerItemRepository(worker0, worker1, worker2, worker3);
		Singleton.Instance.engineerItemRepository = new EngineerItemRepository(engineer0, engineer1, engineer2, engineer3);
		Singleton.Instance.repairerItemRepository = new RepairerItemRepository(repairer0, repairer1, repairer2, repairer3);
		// теперь все рабочие, инженеры и чинильщики доступны в этом списке
		Singleton.Instance.emplAllList.AddRange(Singleton.Instance.workerItemRepository.itemList.ToArray());
		Singleton.Instance.emplAllList.AddRange(Singleton.Instance.engineerItemRepository.itemList.ToArray());
		Singleton.Instance.emplAllList.AddRange(Singleton.Instance.repairerItemRepository.itemList.ToArray());
	}
} // EmplRepositoryIniter Class
