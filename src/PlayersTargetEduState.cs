/*
 * Shared base for tutorial steps. Each subclass is an Education-kind target that is hidden from
 * the target list. It has zero profit and zero level, empty description and completion texts, and
 * a fixed caption on the continue button.
 */
using System;
using Assets.Scripts.UI._2D;
using UnityEngine;

[Serializable]
public abstract class PlayersTargetEduState : PlayersTargetState {

	protected PlayersTargetEduState( string _itemId ): base( _itemId ) {
		kind = TargetKind.Education;
	}

	public override bool ShowInList() {
		return false;
	}

	public override int ProfitValue() {
		return 0;
	}

	public override int PlayersLvl() {
		return 0;
	}

	public override string DescriptionTxt() {
		return String.Empty;
	}

	public static void DoneEducation() {

		// Completes every unfinished Education-kind target without a message and redraws each one
		// so its hints are cleared, then turns the tutorial flag off.
		foreach ( PlayersTargetState target in Singleton.Instance.gameDataManager.playersTargetList.FindAll( t => 
			t.Kind == TargetKind.Education &&
			t.Status != TargetStatus.Done
		) ) {
			target.SetDone( false, true );
			target.InitView();
		}	

		Singleton.Instance.gameDataManager.educationIsActive = false;
	}

	public override string CompleteTxt() {
		return String.Empty;
	}

	public override string OkButtonText() {
		return "Продолжить";
	}
}
