/// <summary>
/// Staff list tab: the bottom button that pays all salaries is enabled only while someone has a
/// salary debt.
/// </summary>
public class WindowContentScrollVEmplListController : WindowTabContentScrollV
{
	public override bool BotButtonEnable()
	{
		return BotButtonsController.PayAllSalaryButtonIsActive();
	}
}
