/*
 * After each normal update, a repairer sitting at the iso origin with no path is checked. If it is
 * missing from the workshop's list of workers inside, or none of its attached machines is inside,
 * it is destroyed; otherwise it is placed at its spot by a machine that is inside.
 */
using System.Collections.Generic;
using UnityEngine;

public class RepairerController : ManController {

	protected override void Update() {
		base.Update();
		
		if ((this.ManState.curIsoPos == Vector2.zero) && (path.Count == 0)) {
            
			if ( ! Singleton.Instance.workshopState.workersInsideList.Exists(x => (x.SceneObjectId == ManState.SceneObjectId))) {
				DestroyErrorRepairer();
			} else {
				// ищем машину, в которую входят оба человека (если нет -- удаляем)
				List<MachineState> attachedMachines = ManState.FindAttachedMachine();
				bool machineWasFined = false;

				// Each matching machine repositions the repairer, so the last one in the list
				// wins.
				foreach (MachineState machineState in attachedMachines) {
					if (Singleton.Instance.workshopState.machinesInsideList.Exists(x => (x.SceneObjectId == machineState.SceneObjectId))) {
                        SetPositionIso(machineState.GetEmplPos(ManState.manType));                        
                        machineWasFined = true;
					}
				}

				if (!machineWasFined) {
					DestroyErrorRepairer();
				}
			}
		}
	}

	protected void DestroyErrorRepairer() {
		ManState.inTransit = false;
        Singleton.Instance.gameManager.DestroyGOScene(this.gameObject);
	}
}
