/*
 * A reward item in a machine's scene that plays its show and hide animations through Animator
 * triggers. Init finds the MachineController among the parent's ancestors. Hide deactivates the
 * object and has that machine reset its reward, so Init must run before Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardController : ChildSceneItem {
	public const string ONCLICK_TRIGGER_NAME = "OnClick";
	public const string ONSTART_TRIGGER_NAME = "OnStart";

	public AudioSource audioSource;

	protected Animator animator;
	/// <summary>
	/// Looks up the Animator on first use, so the triggers work even before Start runs.
	/// </summary>
	protected Animator Animator {
		get {
			if (!animator) {
				animator = GetComponent<Animator> ();
			}
			return animator;
		}
	}

	protected MachineController machineController;

	public override void Init(GameObject _parent, Vector2 _pivot, Vector3 _posOffset) {
		base.Init (_parent, _pivot, _posOffset);

		machineController = parent.GetComponentInParent<MachineController> ();
		if (!machineController)
			Debug.LogError ("RewardController.Init() не найден MachineController в родителе");
	}

	public void PlaySound() {
		if (SettingManager.Instance.PlayOtherSounds)
			audioSource.Play ();
	}

	public void RunHideAnimation() {
		Animator.SetTrigger(ONCLICK_TRIGGER_NAME);
	}

	public void RunRewardAnimation() {
		gameObject.SetActive (true);
		Animator.SetTrigger(ONSTART_TRIGGER_NAME);
	}

	void Start () {
		animator = GetComponent<Animator> ();
	}

	protected override bool IsSprite() {
		return true;
	}


	public void Hide() {
		gameObject.SetActive (false);
		machineController.ResetReward ();
	}
}
