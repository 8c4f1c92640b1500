/*
 * When Start runs, hands the machine GameObjects held in the public fields to a new
 * MachineItemRepository and stores it, together with five other freshly built repositories, on
 * Singleton.Instance.
 */
using UnityEngine;

public class MachineRepositoryIniter : MonoBehaviour {

    /// <summary>
    /// Assigned in the Unity Inspector; any field left unassigned is passed on as null to the
    /// matching MachineDescription.
    /// </summary>
    public GameObject Machine_CT16k20;
    public GameObject Machine_STM_V;
    public GameObject Machine_CT16k25;
    public GameObject Machine_STM_H;
    public GameObject Machine_SMECPL1600;
    public GameObject Machine_CT6180;
    public GameObject Machine_PSH7140;
    public GameObject Machine_STD30;
    public GameObject Machine_KSH1432;
    public GameObject Machine_STD40;
    public GameObject Machine_SMECPL25;
    public GameObject Machine_STM_T;
    public GameObject Machine_VTM3L;
    public GameObject Machine_CT61100;
    public GameObject Machine_SMECPL45;
    public GameObject Machine_VTM9L;
    public GameObject Machine_STD50;
    public GameObject Machine_CT61160;
    public GameObject Machine_KTM25;
    public GameObject Machine_VTM15L;
    public GameObject Machine_SMECPL80;
    public GameObject Machine_TK611C;
    public GameObject Machine_LG67;
    public GameObject Machine_LCV500;
    public GameObject Machine_V300;
    public GameObject Machine_V700;
    public GameObject Machine_LM50;
    public GameObject Machine_KP30;
    public GameObject Machine_LP350;

    // Use this for initialization
    void Start () {
        // Arguments follow MachineItemRepository's parameter order exactly; all are GameObject, so
        // a swapped pair would compile and attach the wrong object. The machine repository is
        // built before the other five.
        Singleton.Instance.machineItemRepository = new MachineItemRepository(Machine_CT16k20, Machine_STM_V, Machine_CT16k25, Machine_STM_H, Machine_SMECPL1600,
                                                                             Machine_CT6180, Machine_PSH7140, Machine_STD30, Machine_KSH1432, Machine_STD40,
                                                                             Machine_SMECPL25, Machine_STM_T, Machine_VTM3L, Machine_CT61100, Machine_SMECPL45,
                                                                             Machine_VTM9L, Machine_STD50, Machine_CT61160, Machine_KTM25, Machine_VTM15L,
                                                                             Machine_SMECPL80, Machine_TK611C, Machine_LG67, Machine_LCV500, Machine_V300, Machine_V700, Machine_LM50, Machine_KP30, Machine_LP350);
        // Each Start replaces whatever repository Singleton.Instance held before; code that reads
        // these fields before this Start runs sees the earlier value.
        Singleton.Instance.materialItemRepository = new MaterialItemRepository();
        Singleton.Instance.orderItemRepository = new OrderItemRepository();
        Singleton.Instance.researchItemRepository = new ResearchItemRepository();
        Singleton.Instance.produceItemRepository = new ProduceItemRepository();
        Singleton.Instance.workshopItemRepository = new WorkshopItemRepository();
    }
}
