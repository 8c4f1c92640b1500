/// <summary>
/// Adds nothing to ManController; MachineController reads worker states through its inherited
/// ActionState.
/// </summary>
public class WorkerController : ManController
{

}
